using Dravovel.Db;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dravovel.Models
{
    public class CustomerStore : BaseEntity
    {
        public int NumId { get; set; }
        [StringLength(128)]
        public string Name { get; set; }
        [StringLength(128)]
        public string DeliveryAddress { get; set; }
        public Customer Customer { get; set; }
        public int SortOrder { get; set; }     //Csak belső sorrend információ
    }
}
