using Dravovel.Db;

namespace Dravovel.Models
{
    public partial class FabricCategoryItem : BaseEntity
    {
    }
}
