//Application wide notes in database
using System;
using Dravovel.Db;

namespace Dravovel.Models
{
    public partial class DbInfo : BaseEntity
    {
        //Version should be same as the app

        //Pricing convention is used to display prices on orders.
        //This date identifier what version to use.
    }
}
