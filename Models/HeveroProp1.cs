/*
 * HeveroProp1 has three implicit values: Balos 0, Jobbos 1, LabvegrolNyilo 2.
 */
namespace Dravovel.Models
{
    public enum HeveroProp1
    {
        Balos,


        Jobbos,



        LabvegrolNyilo
    }
}
