/*
 * A named product built on a BaseProduct, with a category, its properties and the dated
 * PriceRecords pointing back through PriceRecord.ProductEx.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Dravovel.Db;

namespace Dravovel.Models
{
    public partial class ProductEx2 : BaseEntity
    {
        [Required, StringLength(150)]
        public string Name { get; set; }
        public BaseProduct BaseProduct { get; set; }
        /// <summary>
        /// Nullable, so null means no stored price, distinct from 0.
        /// </summary>
        public decimal? Price { get; set; }
        public ProductCategory ProductCategory { get; set; }
        public ICollection<ProductProperty> ProductProperties { get; set; }
        public ICollection<PriceRecord> PriceRecords { get; set; }
    }
}
