using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Dravovel.Db;
using Dravovel.Models;
using Dravovel.Supplementary;
using System.Windows.Media.Media3D;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Interaction logic for NewOrder.xaml
    /// </summary>
    public partial class NewOrder : Window
    {
    }
}
