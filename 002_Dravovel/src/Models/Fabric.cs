using System.Collections.Generic;
using Dravovel.Db;
using Dravovel.Supplementary;

namespace Dravovel.Models
{
    public class Fabric : BaseEntity, IFilterable
    {
        public string Name { get; set; }
        public bool? Deleted { get; set; }
        public FabricCategory Category { get; set; }
        public ICollection<OrderedProduct> OrderedProducts { get; set; }
    }
}
