//Application wide notes in database
using Dravovel.Db;

namespace Dravovel.Models
{
    /// <summary>
    /// Per-year counter; LastId holds the last number issued in that Year.
    /// </summary>
    public partial class OrderNumber : BaseEntity
    {
        //Year and last used number in order number
        public int Year { get; set; }
        public int LastId { get; set; }
    }
}
