/*
 * Plain holder of two values, TypeProp and OpenProp, without BaseEntity.
 */
namespace Dravovel.Models
{
    public class Doublebed2
    {
        public FranciaagyProp1 TypeProp { get; set; }
        public FranciaagyProp2 OpenProp { get; set; }
    }
}
