using Microsoft.EntityFrameworkCore;
using System.Collections.ObjectModel;
using System.Windows.Media;
using Dravovel.Models;
using Dravovel.Supplementary;
using System.Windows;
using System.Windows.Controls;

namespace Dravovel.MenuGrids
{
	public partial class ProductionList : Window
	{
	}
}
