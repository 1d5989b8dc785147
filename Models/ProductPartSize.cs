using Dravovel.Db;

namespace Dravovel.Models
{
    /// <summary>
    /// Quantity of a part used in one product size; it is decimal, so fractional amounts are
    /// allowed.
    /// </summary>
    public partial class ProductPartSize : BaseEntity
    {
        public ProductPart ProductPart { get; set; }
        public ProductSize ProductSize { get; set; }
        /// <summary>
        /// Quantity of the product part using in the product. 
        /// </summary>
        public decimal Quantity { get; set; }
    }
}
