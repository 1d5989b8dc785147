using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Dravovel.Db;

namespace Dravovel.Models
{
    /// <summary>
    /// Rendelés tétel
    /// </summary>
    public partial class OrderedProduct : BaseEntity
    {
        /// <summary>
        /// Name of the ordered product
        /// </summary>
        [StringLength(150)]
        public string Name { get; set; }

        /// <summary>
        /// Ordered quantity
        /// </summary>
        public int? Quantity { get; set; }

        /// <summary>
        /// Statisztika: 1-es munkalap adatai alapján 4-es lap beépített mennyisége
        /// </summary>
        public int? QuantityInProduction { get; set; }
        /// <summary>
        /// Statisztika: 5-ös munkalap adatai alapján beépített, tárolt darabszám
        /// </summary>
        public int? QuantityReady { get; set; }
        /// <summary>
        /// Status is per item; ProductInstance also carries its own status per piece.
        /// </summary>
        public OrderedProductStatus Status { get; set; }
        /// <summary>
        /// Nullable price, so an unpriced item is told apart from a zero price.
        /// </summary>
        public decimal? Price { get; set; }
        [StringLength(150)]
        public string Comment { get; set; }

        /// <summary>
        /// Reference to the enclosing <see cref="Order" />.
        /// </summary>
        public Order Order { get; set; }
        /// <summary>
        /// Cached product to speedup price calculation
        /// </summary>
        public ProductEx2 Product { get; set; }

        /// <summary>
        /// Not virtual, so these must be included explicitly when queried.
        /// </summary>
        public ICollection<OrderedFabric> OrderedFabrics { get; set; }
        public ICollection<Worksheet> Worksheets { get; set; }
        public ICollection<ProductInstance> ProductInstances { get; set; }
    }
}
