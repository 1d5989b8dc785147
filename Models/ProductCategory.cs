/*
 * Named product category carrying property groups and labels; ProductLabel points back through
 * Category, and Product and ProductEx2 reference categories.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Dravovel.Db;

namespace Dravovel.Models
{    
    public partial class ProductCategory : BaseEntity
    {
        [StringLength(150), Required]
        public string Name { get; set; }
        public virtual ICollection<ProductPropertyGroup> Properties { get; set; }
        public virtual ICollection<ProductLabel> Labels { get; set; }
    }
}
