//Application wide notes in database
using Dravovel.Db;

namespace Dravovel.Models
{
    public class ProductionPlanNumber : BaseEntity
    {
        public int LastNumber { get; set; }
    }
}
