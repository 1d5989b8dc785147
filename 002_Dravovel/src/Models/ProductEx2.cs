using System.Collections.Generic;
using Dravovel.Db;
using System.ComponentModel.DataAnnotations;

namespace Dravovel.Models
{
    public class ProductEx2 : BaseEntity
    {
        [Required, StringLength(150)]
        public string Name { get; set; }
        public BaseProduct BaseProduct { get; set; }
        public decimal? Price { get; set; }
        public ProductCategory ProductCategory { get; set; }

        public ICollection<ProductProperty> ProductProperties { get; set; }
        public ICollection<PriceRecord> PriceRecords { get; set; }
    }
}
