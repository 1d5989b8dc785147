/*
 * HeveroProp2 has four implicit values, FejvegEsHattamla 0 through FejvegEsHattamlaNelkul 3.
 */
namespace Dravovel.Models
{
    public enum HeveroProp2
    {
        FejvegEsHattamla,


        CsakFejveg,



        CsakHattamla,



        FejvegEsHattamlaNelkul
    }
}
