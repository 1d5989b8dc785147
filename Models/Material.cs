/*
 * A material with a category, gross and net price, quantity, VAT and a ReadyMade flag;
 * ProductPart.Material refers to it, forming ProductParts.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Dravovel.Db;

namespace Dravovel.Models
{
    public partial class Material : BaseEntity
    {
        public int NumId { get; set; }
        [Required, StringLength(128)]
        public string Name { get; set; }
        public short Unit { get; set; } = 0;
        public MaterialCategory MaterialCategory { get; set; }
        public decimal Price { get; set; }
        /// <summary>
        /// Price and NetPrice are separate fields; nothing here derives one from the other, so both
        /// must be set.
        /// </summary>
        public decimal NetPrice { get; set; }

        public int SortOrder { get; set; } = 0;
        public int Quantity { get; set; } = 0;
        public int Vat { get; set; } = 0;

        public bool ReadyMade { get; set; } = false;
        public virtual ICollection<ProductPart> ProductParts { get; set; }
    }
}
