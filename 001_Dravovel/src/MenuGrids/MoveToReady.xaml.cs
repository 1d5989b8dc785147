using System;
using System.Collections.ObjectModel;
using System.Windows;
using Dravovel.Db;
using Dravovel.Models;
using Dravovel.Supplementary;
using System.Windows.Controls;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Interaction logic for MoveToReady.xaml
    /// </summary>
    public partial class MoveToReady : Window
    {
        public ViewModel Vm { get; set; }


        /// <summary>
        /// Holds one worksheet detail with its ordered product rows. IsValid and Status are kept
        /// beside the detail.
        /// </summary>
        public class SetReadyEntry:BaseViewModel
        {
            public WorksheetDetails.WorksheetDetailEntry Detail { get; set; }
           
            public WorksheetDetails.WorksheetEntryStatus? Status { get; set; }
            public bool IsValid { get; set; }
            public ObservableCollection<ProductRow> Rows { get; set; }
        }

        /// <summary>
        /// The row holds a TextBlock element rather than text, so a row can only be shown in one
        /// place in the visual tree. The nullable check flags allow a third, undetermined state.
        /// </summary>
        public class ProductRow : BaseViewModel
        {
            public TextBlock IndexedProduct { get; set; }
            public bool? IsEnabled { get; set; }
            public bool? IsChecked { get; set; }
            public int Index { get; set; }
            public OrderedProduct Product { get; set; }
            public OrderedProductStatus Status { get; set; }
        }
        /// <summary>
        /// Keeps the scroll viewer and panel so that code can reach those controls directly.
        /// </summary>
        public class ViewModel : BaseViewModel
        {
            public ScrollViewer Viewer { get; set; }
            public DockPanel Panel { get; set; }
            public ObservableCollection<SetReadyEntry> SetReadyEntries { get; set; }
        }

    }
}
