using System;
using Dravovel.Db;

namespace Dravovel.Models
{
    public partial class PriceRecord : BaseEntity
    {
    }
}
