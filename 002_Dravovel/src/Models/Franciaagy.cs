using Dravovel;

namespace Dravovel.Models
{
    /// <summary>
    /// Implicit values, so Fix is 0 and the default. Reordering changes each member's number.
    /// </summary>
    public enum FranciaagyProp1 { Fix, Racsos, Takaros }
    public enum FranciaagyProp2 { Pillango,Labveg,Lada }
}
