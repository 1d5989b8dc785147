using System;
using System.Collections.Generic;
using Dravovel.Db;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dravovel.Models
{
    public class Order : BaseEntity
    {
        [Required, StringLength(20)]
        public string OrderNumber { get; set; }
        [StringLength(20)]
        public string CustomerNumber { get; set; }
        [StringLength(300)]
        public string BillingAddress { get; set; }
        [StringLength(300)]
        public string ShippingAddress { get; set; }
        public DateTime Date { get; set; }
        public decimal? TotalPrice { get; set; }
        [StringLength(300)]
        public string Comment { get; set; }
        public Customer Customer { get; set; }
        public virtual ICollection<OrderedProduct> Products { get; set; }
        [NotMapped]
        private bool? _IsSelected;

        public bool? IsSelected
        {
            get { return _IsSelected; }
            set 
            {
                _IsSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
    }
}
