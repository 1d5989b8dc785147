using Dravovel.Db;

namespace Dravovel.Models
{
    public partial class OrderedProductPart : BaseEntity
    {
    }
}
