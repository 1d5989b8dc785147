/*
 * A named product size, where Size is required and at most 32 characters, linked to many products
 * and product part sizes.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Dravovel.Db;

namespace Dravovel.Models
{
    public class ProductSize : BaseEntity
    {
        [Required, StringLength(32)]
        public string Size { get; set; }
        public string FullSize { get; set; }

        public virtual ICollection<Product> Products { get; set; }
        public virtual ICollection<ProductPartSize> ProductPartSizes { get; set; }
    }
}
