using Dravovel.Db;

namespace Dravovel.Models
{
    public class ProductPartSize : BaseEntity
    {
        public ProductPart ProductPart { get; set; }
        public ProductSize ProductSize { get; set; }
        public decimal Quantity { get; set; }       //Ez írható át minden egyes újrafuttatásnál
    }
}
