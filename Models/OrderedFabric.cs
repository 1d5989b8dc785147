using System;
using Dravovel.Db;

namespace Dravovel.Models
{
    /// <summary>
    /// Fabric chosen for an ordered product, placed by Index within that item.
    /// </summary>
    public partial class OrderedFabric : BaseEntity
    {
        public OrderedProduct OrderedProduct { get; set; }
        public Fabric Fabric { get; set; }
        /// <summary>
        /// Index 1-es col of DRAVOVEL production plan
        /// </summary>
        public int Index { get; set; }
    }
}
