using System.Collections.Generic;
using Dravovel.Db;

namespace Dravovel.Models
{
    //macrodevice/multisys
    public partial class ProductInstance : BaseEntity
    {
    }
}
