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

    }
}
