using Dravovel.Db;

namespace Dravovel.Models
{
    public class OrderedFabric : BaseEntity
    {
        public OrderedProduct OrderedProduct { get; set; }
        public Fabric Fabric { get; set; }
        public int Index { get; set; }
    }
}
