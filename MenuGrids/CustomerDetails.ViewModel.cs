/*
 * Holds the state of the customer details window in a nested view model: two visibility flags, the
 * customer and an observable collection of its stores, exposed through the public Vm field.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Runtime.CompilerServices;
using Dravovel.Models;
using Dravovel.Supplementary;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Interaction logic for CustomerDetails.xaml
    /// </summary>
    public partial class CustomerDetails : Window
    {
        public ViewModel Vm;

        public class ViewModel 
        {
            public bool IsDeleteVisible { get; set; }
            public bool IsBackVisible { get; set; }
            public Customer Customer { get; set; }
            /// <summary>
            /// Adding or removing items raises collection notifications, but assigning a new
            /// collection here does not, because ViewModel implements no property change
            /// notification.
            /// </summary>
            public ObservableCollection<CustomerStore> CustomerStores { get; set; }
        }
    }

}
