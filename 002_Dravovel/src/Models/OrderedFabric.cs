using Dravovel.Db;

namespace Dravovel.Models
{
    public partial class OrderedFabric : BaseEntity
    {
    }
}
