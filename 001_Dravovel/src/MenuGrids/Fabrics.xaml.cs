using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using System.Xml.Serialization;
using Dravovel.Db;
using Dravovel.Models;
using Dravovel.Supplementary;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Interaction logic for Fabrics.xaml
    /// </summary>
    public partial class Fabrics : Window
    {
    }
    
}
