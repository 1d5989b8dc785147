using System.Collections.Generic;
using Dravovel.Db;
using System.ComponentModel.DataAnnotations;

namespace Dravovel.Models
{
    public class OrderedProduct : BaseEntity
    {
        [StringLength(150)]
        public string Name { get; set; }
        public int? Quantity { get; set; }
        public int? QuantityInProduction { get; set; }      //Number of pcs. in production
        public int? QuantityReady { get; set; }             //The number of ready pcs. in stock
        public OrderedProductStatus Status { get; set; }    //Ordered/InProduction/ReadyInStock/Shipped
        public decimal? Price { get; set; }                 //Az egységár. Rendeléssel összekapcsolt, nem függ az ár rögzítésétől, és módosítható.
        [StringLength(150)]
        public string Comment { get; set; }
        public Order Order { get; set; }
        public ProductEx2 Product { get; set; }
        public ICollection<OrderedFabric> OrderedFabrics { get; set; }
        public ICollection<Worksheet> Worksheets { get; set; }
        public ICollection<ProductInstance> ProductInstances { get; set; }

    }
}
