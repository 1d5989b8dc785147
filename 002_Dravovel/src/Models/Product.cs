using System.Collections.Generic;
using Dravovel.Db;
using System.ComponentModel.DataAnnotations;

namespace Dravovel.Models
{
    public class Product : BaseEntity
    {
        public int NumId { get; set; }
        [Required, StringLength(150)]
        public string Name { get; set; }
        public ProdType ProdType { get; set; }
        public ProductType Type { get; set; }
        public int Prop1 { get; set; }
        public int Prop2 { get; set; }
        public int Prop3 { get; set; }

        public ICollection<ProductSize> ProductSizes { get; set; }
        public ICollection<ProductPart> ProductParts { get; set; }
        public ICollection<OrderedProduct> OrderedProducts { get; set; }
        public PriceRecord PriceRecord { get; set; }
    }
}
