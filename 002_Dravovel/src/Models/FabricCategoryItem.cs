using Dravovel.Db;

namespace Dravovel.Models
{
    public class FabricCategoryItem : BaseEntity
    {
        public FabricCategory Category { get; set; }
        public BaseProduct BaseProduct { get; set; }
        public string Name { get; set; }
    }
}
