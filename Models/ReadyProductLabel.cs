/*
 * Entity for one label on a produced item. It records whether the label was printed and scanned,
 * holds nullable scan and manual timestamps and QR text, and links to the ordered product, product
 * instance and label definition.
 */
using System;
using Dravovel.Db;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dravovel.Models
{
    //_macrodevice/multisys
    public class ReadyProductLabel : BaseEntity
    {
        public bool IsScanned { get; set; }
        public bool IsPrinted { get; set; }
        public DateTime? ScanTimestamp { get; set; }
        public DateTime? ManualTimestamp { get; set; }
        public string QrText { get; set; }
        public OrderedProduct OrderedProduct { get; set; }
        public ProductInstance ProductInstance { get; set; }
        public ProductLabel ProductLabel { get; set; }
    }
}
