/*
 * One ordered product's line on a worksheet, with the total quantity, the amount in production,
 * and an optional count of finished items.
 */
using System.ComponentModel.DataAnnotations;
using Dravovel.Db;

namespace Dravovel.Models
{
    public class WorksheetProductEntry : BaseEntity
    {
        public Worksheet Worksheet { get; set; }
        public OrderedProduct Product { get; set; }

        
        public int Quantity { get; set; }
        public int QuantityInProduction{ get; set; }
        public int? QuantityReady { get; set; }
    }
}
