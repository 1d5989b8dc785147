using Dravovel.Db;

namespace Dravovel.Models
{
    public partial class ProductPartSize : BaseEntity
    {
    }
}
