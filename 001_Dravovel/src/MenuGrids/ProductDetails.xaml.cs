using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.EntityFrameworkCore;
using Dravovel.Models;
using Dravovel.Supplementary;
using System.Windows;
using System.Windows.Controls;

namespace Dravovel.MenuGrids
{
	public partial class ProductDetails : Window
	{
	}
}
