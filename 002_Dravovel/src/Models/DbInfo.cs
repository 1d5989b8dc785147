//Application wide notes in database
using System;
using Dravovel.Db;

namespace Dravovel.Models
{
    public class DbInfo : BaseEntity
    {
        //Version should be same as the app
        public short Version { get; set; }

        //Pricing convention is used to display prices on orders.
        //This date identifier what version to use.
        public DateTime LastPricingRun { get; set; }
    }
}
