/*
 * A named, indexed label belonging to a ProductCategory and tied to a ProductProperty;
 * ReadyProductLabel entries connect it with ProductInstance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Dravovel.Db;

namespace Dravovel.Models
{
    public partial class ProductLabel : BaseEntity
    {
        public string Name { get; set; }
        public int Index { get; set; }
        public ProductProperty Property { get; set; }
        public ProductCategory Category { get; set; }
        public ICollection<ReadyProductLabel> ReadyProductLabels { get; set; }
    }
}
