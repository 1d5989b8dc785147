using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.EntityFrameworkCore;
using Dravovel.Db;
using Dravovel.Models;
using Dravovel.Supplementary;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Interaction logic for ProductPricing.xaml
    /// </summary>
    public partial class ProductPricing : Window
    {
        /// <summary>
        /// Public field, not a property. Code outside the window reaches the view model through it.
        /// </summary>
        public ViewModel Vm = new ViewModel();

        public class ViewModel : BaseViewModel
        {
            public ObservableCollection<PricingEntry> PricingEntries { get; set; } = new();
            /// <summary>
            /// Set once when the view model is built. A window left open past midnight keeps the
            /// earlier day.
            /// </summary>
            public DateTime ChangeDate { get; set; } = Tomorrow;
            public DateTime? StartDate { get; set; } = null;
            public bool IsPricingEnabled { get; set; } = false;
            /// <summary>
            /// Both amounts are held as text and start at "0".
            /// </summary>
            public string RisePercent { get; set; } = "0";
            public string RiseFixed { get; set; } = "0";
            /// <summary>
            /// IsRadio starts true and IsRadio2 false, so the first option is chosen at start.
            /// </summary>
            public bool IsRadio { get; set; } = true;
            public bool IsRadio2 { get; set; } = false;
        }

        public class PricingEntry : BaseEntity
        {
            public ProductCategory ProductType { get; set; }
            public bool IsSelected { get; set; } = false;
            public string Type { get; set; }
            public string GroupName { get; set; }

            public PricingEntry()
            {
                
            }
        }

        /// <summary>
        /// Worked out on every read. At 23:59 on any day it gives 00:00 of the next day.
        /// </summary>
        public static DateTime Tomorrow
        {
            get
            {
                return DateTime.Today.AddDays(1);
            }
        }
    }
}
