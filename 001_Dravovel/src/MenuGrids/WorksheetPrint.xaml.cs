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
    }
}
