/*
 * Customer master record: contact, billing, tax and delivery data, with text lengths and required
 * fields declared through data annotations, plus the orders and stores that point back to it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dravovel.Db;

namespace Dravovel.Models
{
    public partial class Customer : BaseEntity
    {
        public int NumId { get; set; }

        [StringLength(128), Required]
        public string Name { get; set; }
        
        [StringLength(32)]
        public string ShortName { get; set; }
        [StringLength(20)]
        public string Phone { get; set; }
        [StringLength(64), Required]
        public string Email { get; set; }
        [StringLength(128), Required]
        public string BillingAddress { get; set; }
        [StringLength(128)]
        public string ShippingAddress { get; set; }
        [StringLength(128)]
        public string CompanyIdentifier { get; set; }
        /// <summary>
        /// TaxNumber is required but has no StringLength, unlike most other text fields here, so no
        /// annotation bounds its length.
        /// </summary>
        [Required]
        public string TaxNumber { get; set; }
        /// <summary>
        /// Discount and DeliveryPercent carry no range attribute, so negative or very large values
        /// pass validation.
        /// </summary>
        public decimal Discount { get; set; }
        [StringLength(128)]
        public string BankAccount { get; set; }
        [StringLength(50)]
        public string DispatchPlace { get; set; }
        [StringLength(50)]
        public string FulfillmentPlace { get; set; }
        [StringLength(50)]
        public string OriginCountry { get; set; }
        public long InvoiceId { get; set; }
        /// <summary>
        /// Required on a non-nullable int never rejects anything, because the value is never null;
        /// a FulfillmentDays of 0 passes.
        /// </summary>
        [Required]
        public int FulfillmentDays { get; set; }

        public decimal DeliveryPercent { get; set; }

        public virtual ICollection<Order> Orders { get; set; }
        /// <summary>
        /// Each CustomerStore links back through its own Customer property.
        /// </summary>
        public virtual ICollection<CustomerStore> Stores { get; set; }
    }
}
