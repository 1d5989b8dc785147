using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Dravovel.Models;
using Dravovel.Supplementary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace Dravovel.MenuGrids
{
	public partial class PrintLabels : Window
	{
	}
}
