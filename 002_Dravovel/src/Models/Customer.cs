using System;
using System.Collections.Generic;
using Dravovel.Db;
using System.ComponentModel.DataAnnotations;

namespace Dravovel.Models
{
    public partial class Customer : BaseEntity
    {


        public Customer()
        {
        }
    }
}
