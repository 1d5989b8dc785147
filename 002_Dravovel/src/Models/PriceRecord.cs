using System;
using Dravovel.Db;

namespace Dravovel.Models
{
    public class PriceRecord : BaseEntity
    {
        public decimal Price { get; set; }
        public DateTime ValidFrom { get; set; }
        public ProductEx2 ProductEx { get; set; }
        public int? ProductId { get; set; }         // Ez a Product kivezetéséhez kell
        public Product Product { get; set; }        // Ez is a Product kivezetéséhez kell
        public int? FabricPriority { get; set; }    //Priortás csak a BaseProduct árhoz dukál
        public FabricCategory FabricCategory { get; set; }  //csak a BaseProduct árhoz dukál 
    }
}
