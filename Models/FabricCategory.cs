/*
 * Named grouping of fabrics; each Fabric links back through Category, and PriceRecord and
 * FabricCategoryItem also reference a category.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dravovel.Db;

namespace Dravovel.Models
{
    public partial class FabricCategory : BaseEntity
    {
        public string Name { get; set; }

        /// <summary>
        /// Értéke csökkenő árkategóriák esetén nagyobb
        /// </summary>
        public int Priority { get; set; }
        
        public virtual ICollection<Fabric> Fabrics { get; set; }
    }
}
