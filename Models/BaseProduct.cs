using System.Collections.Generic;
using Dravovel.Supplementary;

namespace Dravovel.Models
{
    //Base Product Category of Product Entity
    public class BaseProduct : Db.BaseEntity
    {
        //hide from normal view
        public bool IsDeleted { get; set; }
        
        /// <summary>
        /// Sub-products built on this base product; virtual, so a derived proxy can override the
        /// getter.
        /// </summary>
        public virtual ICollection<ProductEx2> SubProducts { get; set; }

        //Number of fabrics selected for the product
        public int FabricCount { get; set; }

        //Fabric categories (input for fabric selection on order adding)
        public virtual ICollection<FabricCategoryItem> FabricCategoryItems { get; set; }
    }
}
