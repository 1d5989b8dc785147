/*
 * Entity that groups product properties and carries a priority and two flags. It links to its
 * properties and to product categories. Of its settable members, only AffectsPrice raises a change
 * notification when set.
 */
using System.Collections.Generic;
using Dravovel.Db;

namespace Dravovel.Models
{
    public class ProductPropertyGroup : BaseEntity
    {
        public string Name { get; set; }
        public int Priority { get; set; }
        public bool AffectsNorm { get; set; }
        private bool _AffectsPrice;

        public bool AffectsPrice 
        {
            get { return _AffectsPrice; }
            set { _AffectsPrice = value;
                OnPropertyChanged("AffectsPrice");
            }
        }

        public virtual ICollection<ProductProperty> ProductProperties { get; set; }
        public virtual ICollection<ProductCategory> Types { get; set; }
    }
}
