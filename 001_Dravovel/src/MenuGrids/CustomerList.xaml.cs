using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using Dravovel.Db;
using Dravovel.Models;
using Dravovel.Modules;
using Dravovel.Supplementary;
using System.Runtime.CompilerServices;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Interaction logic for CustomerList.xaml
    /// </summary>
    public partial class CustomerList : Window
    {
        public ViewModel Vm { get; set; }
        /// <summary>
        /// CustomerSearch holds the filter text, and CustomersList is nullable until it is filled.
        /// </summary>
        public class ViewModel : BaseViewModel
        {
            public ObservableCollection<Customer>? CustomersList { get; set; }
            public string? CustomerSearch { get; set; }

        }
    }

}
