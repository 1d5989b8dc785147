/*
 * A customer order holding its own billing and shipping address text, date, optional total and
 * comment, with OrderedProduct items pointing back through OrderedProduct.Order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Dravovel.Db;

namespace Dravovel.Models
{
    public partial class Order : BaseEntity
    {
        /// <summary>
        /// Calculated order number.
        /// PATTERN: F + Customer short name + Date/Count
        /// E.g. FDravovel21/0004
        /// </summary>
        [StringLength(20), Required]
        public string OrderNumber { get; set; }
        [StringLength(20)]
        public string CustomerNumber { get; set; }
        /// <summary>
        /// These address fields allow 300 characters while Customer's allow 128, so any Customer
        /// address value fits.
        /// </summary>
        [StringLength(300)]
        public string BillingAddress { get; set; }
        [StringLength(300)]
        public string ShippingAddress { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// Nullable, so an order may have no total yet; null is distinct from 0.
        /// </summary>
        public decimal? TotalPrice { get; set; }
        [StringLength(300)]
        public string Comment { get; set; }
        public Customer Customer { get; set; }
        /// <summary>
        /// Order items.
        /// </summary>
        public virtual ICollection<OrderedProduct> Products { get; set; }
    }
}
