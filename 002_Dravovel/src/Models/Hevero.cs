namespace Dravovel.Models
{
    /// <summary>
    /// Implicit values from 0. HeveroProp2 spans 0 to 3, and FejvegEsHattamla is its default.
    /// </summary>
    public enum HeveroProp1 { Balos, Jobbos, LabvegrolNyilo }
    public enum HeveroProp2 { FejvegEsHattamla, CsakFejveg,CsakHattamla,FejvegEsHattamlaNelkul}
}
