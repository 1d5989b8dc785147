//Application wide notes in database
using Dravovel.Db;

namespace Dravovel.Models
{
    public class OrderNumber : BaseEntity
    {
        //Year and last used number in order number
        public int Year { get; set; }
        public int LastId { get; set; }
    }
}
