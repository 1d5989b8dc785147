/*
 * One price valid from a date, tied to a ProductEx2, to a Product via ProductId, and to a fabric
 * category and priority.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Dravovel.Db;

namespace Dravovel.Models
{
    public partial class PriceRecord : BaseEntity
    {
        public decimal Price { get; set; }
        public DateTime ValidFrom { get; set; }
        public ProductEx2 ProductEx { get; set; }
        /// <summary>
        /// Nullable, so a record need not name a Product.
        /// </summary>
        public int? ProductId { get; set; }
        public Product Product { get; set; }
        public int? FabricPriority { get; set; }
        public FabricCategory FabricCategory { get; set; }
    }
}
