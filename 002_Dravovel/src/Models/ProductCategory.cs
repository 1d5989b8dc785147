using System.Collections.Generic;
using Dravovel.Db;
using System.ComponentModel.DataAnnotations;

namespace Dravovel.Models
{
    public class ProductCategory : BaseEntity
    {
        [Required]
        [StringLength(150)]
        public string Name { get; set; }
        public virtual ICollection<ProductPropertyGroup> Properties { get; set; }
        public virtual ICollection<ProductLabel> Labels { get; set; }
    }
}
