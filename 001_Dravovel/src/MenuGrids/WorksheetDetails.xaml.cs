using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Dravovel.Db;
using Dravovel.Models;
using Dravovel.Supplementary;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Interaction logic for WorksheetDetails.xaml
    /// </summary>
    public partial class WorksheetDetails : Window
    {
        /// <summary>
        /// Ready is 0 here, while WorksheetStatus and OrderedProductStatus put Ready at 2. Do not
        /// convert between them by casting.
        /// </summary>
        public enum WorksheetEntryStatus
        {
            Ready,
            InProgress,
            NotStarted
        }

        /// <summary>
        /// One row of the worksheet detail view. A null Status means no status is set.
        /// </summary>
        public class WorksheetDetailEntry : BaseViewModel
        {
            public string Order { get; set; }
            public string Name { get; set; }
            public string Props { get; set; }
            /// <summary>
            /// These are WPF elements, so they must be created and used on the UI thread.
            /// </summary>
            public TextBlock PropsContent { get; set; }
            public TextBlock NameContent { get; set; }
            public string Customer { get; set; }
            public string Fabric { get; set; }
            /// <summary>
            /// Held as text, not as a number or a status.
            /// </summary>
            public string Produced { get; set; }
            public bool IsSelected { get; set; } = false;
            public WorksheetEntryStatus? Status { get; set; }
            public WorksheetProductEntry WorksheetProductEntry { get; set; }
        }
        public class ViewModel : BaseViewModel
        {
            public ObservableCollection<WorksheetDetailEntry> WorksheetDetailEntries { get; set; } = new();
            public string LabelText { get; set; }
            public bool IsSelected { get; set; } = false;
            public Worksheet Worksheet { get; set; }
        }
        public ViewModel Vm { get; set; } = new();
    }
}
