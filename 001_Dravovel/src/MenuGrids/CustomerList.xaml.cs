using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using Dravovel.Db;
using Dravovel.Models;
using Dravovel.Supplementary;
using System.Runtime.CompilerServices;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Interaction logic for CustomerList.xaml
    /// </summary>
    public partial class CustomerList : Window
    {
    }

}
