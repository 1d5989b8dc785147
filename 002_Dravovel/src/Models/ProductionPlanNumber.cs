//Application wide notes in database
using Dravovel.Db;

namespace Dravovel.Models
{
    public partial class ProductionPlanNumber : BaseEntity
    {
    }
}
