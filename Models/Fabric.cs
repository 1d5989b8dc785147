using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Dravovel.Db;
using Dravovel.Supplementary;

namespace Dravovel.Models
{
    /// <summary>
    /// Textile fabric
    /// </summary>
    public partial class Fabric : BaseEntity, IFilterable
    {
        /// <summary>
        /// Fabric name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Flag indicating whether fabric is deleted.
        /// </summary>
        public bool? Deleted { get; set; }
        /// <summary>
        /// References the <see cref="FabricCategory" /> to which the fabric belongs.
        /// </summary>
        public FabricCategory Category { get; set; }
        /// <summary>
        /// Not virtual, so it loads only when included explicitly.
        /// </summary>
        public ICollection<OrderedProduct> OrderedProducts { get; set; }
    }
}
