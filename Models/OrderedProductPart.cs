using Dravovel.Db;

namespace Dravovel.Models
{
    /// <summary>
    /// Ties a product part to the material actually chosen for an order.
    /// </summary>
    public partial class OrderedProductPart : BaseEntity
    {
        /// <summary>
        /// Material selected for the ordered product.
        /// </summary>
        public Material SelectedMaterial { get; set; }
        public ProductPart ProductPart { get; set; }
    }
}
