/*
 * FranciaagyProp1 has three implicit values: Fix 0, Racsos 1, Takaros 2.
 */
namespace Dravovel.Models
{
    public enum FranciaagyProp1
    {
        Fix,


        Racsos,



        Takaros
    }
}
