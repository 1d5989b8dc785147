using System;
using System.Collections.Generic;
using Dravovel.Db;

namespace Dravovel.Models
{
    //macrodevice/multisys
    /// <summary>
    /// One physical piece of an ordered product; Index numbers the pieces within that item.
    /// </summary>
    public partial class ProductInstance : BaseEntity
    {
        public int Index { get; set; }
        /// <summary>
        /// Reference to the enclosing <see cref="OrderedProduct" />.
        /// </summary>
        public OrderedProduct OrderedProduct { get; set; }

        public OrderedProductStatus Status { get; set; }

        /// <summary>
        /// Collection despite the singular name; one instance may have several labels.
        /// </summary>
        public ICollection<ReadyProductLabel> ProductLabel { get; set; }
    }
}
