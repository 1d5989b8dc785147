using System;
using System.Collections.Generic;
using Dravovel.Db;
using System.ComponentModel.DataAnnotations;

namespace Dravovel.Models
{
    public class Customer : BaseEntity
    {
        public int NumId { get; set; }
        [Required]
        [StringLength(128)]
        public string Name { get; set; }
        [StringLength(32)]
        public string ShortName { get; set; }
        [StringLength(20)]
        public string Phone { get; set; }
        [Required]
        [StringLength(64)]
        public string Email { get; set; }
        [Required]
        [StringLength(128)]
        public string BillingAddress { get; set; }
        [StringLength(128)]
        public string ShippingAddress { get; set; }
        [StringLength(128)]
        public string CompanyIdentifier { get; set; }    //Cégjegyzékszám
        [Required]
        public string TaxNumber { get; set; }   //Adószám
        public Decimal Discount { get; set; }       //Kedvezmény
        [StringLength(128)]
        public string BankAccount { get; set; }     //Bankszámlaszám
        [StringLength(50)]
        public string DispatchPlace { get; set; }     //Feladás helye
        [StringLength(50)]
        public string FulfillmentPlace { get; set; }  //Teljesítés helye
        [StringLength(50)]
        public string OriginCountry { get; set; }     //Származási ország
        public long InvoiceId { get; set; }     //SzámlázóHu API azonosító
        [Required]
        public int FulfillmentDays { get; set; }    //Átadási idő
        public Decimal DeliveryPercent { get; set; }        //Fuvardíj (%)

        public virtual ICollection<Order> Orders { get; set; }
        public virtual ICollection<CustomerStore> Stores { get; set; }

        public Customer()
        {
        }
    }
}
