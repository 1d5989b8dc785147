/*
 * Adds to Order a nullable selection flag that is not stored in the database.
 */
using System;
using System.Collections.Generic;
using Dravovel.Db;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dravovel.Models
{
    public partial class Order : BaseEntity
    {
        private bool? _IsSelected;

        [NotMapped]
        public bool? IsSelected
        {
            get { return _IsSelected; }
            set 
            {
                _IsSelected = value;
                // The change notification fires on every set, even when the value is unchanged.
                OnPropertyChanged("IsSelected");
            }
        }
    }
}
