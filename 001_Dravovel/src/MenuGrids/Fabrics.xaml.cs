using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using System.Xml.Serialization;
using Dravovel.Db;
using Dravovel.Models;
using Dravovel.Modules;
using Dravovel.Supplementary;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Web;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Interaction logic for Fabrics.xaml
    /// </summary>
    public partial class Fabrics : Window
    {
        public ViewModel Vm { get;set; }

        /// <summary>
        /// Pairs one category with its fabrics. Fabrics may be null when they have not been loaded.
        /// </summary>
        public class FabricCategoryEntry:BaseViewModel
        {
            public FabricCategory Category { get; set; }
            public ObservableCollection<Fabric>? Fabrics { get; set; }
            
        }

        /// <summary>
        /// Categories is nullable, so bindings must allow for an empty or not yet filled window.
        /// </summary>
        public class ViewModel : BaseViewModel
        {
            public ObservableCollection<FabricCategoryEntry>? Categories { get; set; }
            
        }
    }
    
}
