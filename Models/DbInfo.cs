//Application wide notes in database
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
        //Version should be same as the app
        public short Version { get; set; }

        //Pricing convention is used to display prices on orders.
        //This date identifier what version to use.
        public DateTime LastPricingRun { get; set; }
    }
}
