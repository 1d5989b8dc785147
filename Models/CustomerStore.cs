/*
 * A named delivery location of a customer, linked back through Customer to Customer.Stores, with a
 * SortOrder number.
 */
using System.ComponentModel.DataAnnotations;
using Dravovel.Db;

namespace Dravovel.Models
{
    public partial class CustomerStore : BaseEntity
    {
        public int NumId { get; set; }
        [StringLength(128)]
        public string Name { get; set; }
        [StringLength(128)]
        public string DeliveryAddress { get; set; }
        public Customer Customer { get; set; }

        public int SortOrder { get; set; }
    }
}
