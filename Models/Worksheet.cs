using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Dravovel.Db;

namespace Dravovel.Models
{
    /// <summary>
    /// A worksheet with a number of up to 16 characters, a status (non-Ready ones are offered for
    /// selection), ordered products and per-product quantity entries.
    /// </summary>
    public class Worksheet : BaseEntity
    {
        [StringLength(16)]
        public string WorkSheetNumber { get; set; }

        public ICollection<OrderedProduct> OrderedProducts { get; set; }
        public WorksheetStatus WorksheetStatus { get; set; }

        public ICollection<WorksheetProductEntry> WorksheetProducts { get; set; }
    }
}
