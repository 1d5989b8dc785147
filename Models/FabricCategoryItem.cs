/*
 * Links a fabric category to a base product under a name of its own.
 */
using Dravovel.Db;

namespace Dravovel.Models
{
    public partial class FabricCategoryItem : BaseEntity
    {
        public FabricCategory Category { get; set; }
        public BaseProduct BaseProduct { get; set; }
        public string Name { get; set; }
    }
}
