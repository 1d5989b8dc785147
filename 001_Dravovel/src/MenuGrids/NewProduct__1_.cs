using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dravovel.Db;
using Dravovel.Models;
using Dravovel.Supplementary;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using Expression = System.Linq.Expressions.Expression;
using System.Resources;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Interaction logic for NewProduct.xaml
    /// </summary>
    public partial class NewProduct : Window
    {
    }
}
