using System.Collections.Generic;
using Dravovel.Db;

namespace Dravovel.Models
{
    public class ProductLabel : BaseEntity
    {
        public string Name { get; set; }
        public int Index { get; set; }
        public ProductProperty Property { get; set; }
        public ProductCategory Category { get; set; }
        public ICollection<ReadyProductLabel> ReadyProductLabels { get; set; }
    }
}
