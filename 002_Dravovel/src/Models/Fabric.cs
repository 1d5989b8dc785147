using System.Collections.Generic;
using Dravovel.Db;
using Dravovel.Supplementary;

namespace Dravovel.Models
{
    public partial class Fabric : BaseEntity, IFilterable
    {
    }
}
