//Application wide notes in database
using Dravovel.Db;

namespace Dravovel.Models
{
    /// <summary>
    /// Single counter; LastNumber is the last production plan number issued.
    /// </summary>
    public partial class ProductionPlanNumber : BaseEntity
    {
        public int LastNumber { get; set; }
    }
}
