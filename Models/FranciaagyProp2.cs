/*
 * FranciaagyProp2 has three implicit values: Pillango 0, Labveg 1, Lada 2.
 */
namespace Dravovel.Models
{
    public enum FranciaagyProp2
    {
        Pillango,


        Labveg,



        Lada
    }
}
