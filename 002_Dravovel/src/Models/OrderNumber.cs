//Application wide notes in database
using Dravovel.Db;

namespace Dravovel.Models
{
    public partial class OrderNumber : BaseEntity
    {
        //Year and last used number in order number
    }
}
