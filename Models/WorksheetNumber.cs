/*
 * A per-year-and-month counter holding the last worksheet sequence number issued.
 */
using Dravovel.Db;

namespace Dravovel.Models
{
    public class WorksheetNumber : BaseEntity
    {
        public int Year { get; set; }

        public int Month { get; set; }

        public int Number { get; set; }
    }
}
