using System.Collections.Generic;
using Dravovel.Db;

namespace Dravovel.Models
{
    public class FabricCategory: BaseEntity
    {
        public string Name { get; set; }
        public int Priority { get; set; }
        public virtual ICollection<Fabric> Fabrics { get; set; }
    }
}
