using System.Collections.Generic;
using Dravovel.Db;

namespace Dravovel.Models
{
    //macrodevice/multisys
    public class ProductInstance : BaseEntity
    {
        public int Index { get; set; }
        public OrderedProduct OrderedProduct { get; set; }
        public OrderedProductStatus Status { get; set; }
        public ICollection<ReadyProductLabel> ProductLabel { get; set; }
    }
}
