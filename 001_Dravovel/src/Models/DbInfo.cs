using System;
using System.ComponentModel.DataAnnotations.Schema;
using Dravovel.Db;

namespace Dravovel.Models
{
    /// <summary>
    /// Database metadata row holding a schema version and the time of the last pricing run.
    /// </summary>
    public partial class DbInfo : BaseEntity
    {
        public short Version { get; set; }

        public DateTime LastPricingRun { get; set; }
    }
}
