using System.Collections.Generic;
using Dravovel.Db;

namespace Dravovel.Models
{
    public partial class FabricCategory: BaseEntity
    {
    }
}
