using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Dravovel.Models;
using Dravovel.Supplementary;
using System.Windows;
using System.Windows.Controls;
using Dravovel.MenuGrids;

namespace Dravovel.MenuGrids
{
	public partial class OpenOrders : Window
	{
	}
}
