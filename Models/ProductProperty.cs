/*
 * Entity for a named product property that belongs to a ProductPropertyGroup and links to
 * ProductEx2 items and ProductLabel records.
 */
using System.Collections.Generic;
using Dravovel.Db;

namespace Dravovel.Models
{
    public class ProductProperty : BaseEntity
    {
        public string Name { get; set; }
        public ProductPropertyGroup Group { get; set; }
        public ICollection<ProductEx2> ProductExs { get; set; }
        public ICollection<ProductLabel> Labels { get; set; }
    }
}
