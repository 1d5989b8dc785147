using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Dravovel.Supplementary;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Interaction logic for WorksheetPrint.xaml
    /// </summary>
    public partial class WorksheetPrint : Window
    {
        public ViewModel Vm { get; set; } = new();

        public class ViewModel : BaseViewModel
        {
            /// <summary>
            /// The image shown in the print window. It stays null until assigned.
            /// </summary>
            public ImageSource Image { get; set; }
        }
    }
}
