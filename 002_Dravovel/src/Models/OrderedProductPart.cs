using Dravovel.Db;

namespace Dravovel.Models
{
    public class OrderedProductPart : BaseEntity
    {
        public Material SelectedMaterial { get; set; }
        public ProductPart ProductPart { get; set; }
    }
}
