using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Dravovel.Db;

namespace Dravovel.Models
{
    /// <summary>
    /// Termék modell
    /// </summary>
    public partial class Product : BaseEntity
    {
        /// <summary>
        /// Numeric identifier kept beside the BaseEntity key.
        /// </summary>
        public int NumId { get; set; }

        /// <summary>
        /// Termék neve
        /// </summary>
        [StringLength(150), Required]
        public string Name { get; set; }
        public ProdType ProdType { get; set; }

        /// <summary>
        /// Termék típusa alapján alátámasztó adatok. <see cref="ProductType" />
        /// </summary>
        public ProductType Type { get; set; }
        /// <summary>
        /// The product type chosen when the product was made.
        /// </summary>
        public ProductCategory ProductCategory { get; set; }
        /// <summary>
        /// Property 1, length
        /// </summary>
        public int Prop1 { get; set; }
        /// <summary>
        /// Property 2
        /// </summary>
        public int Prop2 { get; set; }
        /// <summary>
        /// Property 3
        /// </summary>
        public int Prop3 { get; set; }
        /// <summary>
        /// Termék méretek
        /// </summary>
        public ICollection<ProductSize> ProductSizes { get; set; }
        /// <summary>
        /// Termék alkotóelemek
        /// </summary>
        public ICollection<ProductPart> ProductParts { get; set; }
        /// <summary>
        /// Rendelésre gyártott termékek.
        /// A rendelésbe bekerült termék adatainak az eltölléséhez kellenek ezek a propertyk, hogy
        /// későbbi módosítások ne befolyásolják a már rögzített rendelést.
        /// </summary>
        public ICollection<OrderedProduct> OrderedProducts { get; set; }
        /// <summary>
        /// Product price information
        /// </summary>
        public PriceRecord PriceRecord { get; set; }
    }
}
