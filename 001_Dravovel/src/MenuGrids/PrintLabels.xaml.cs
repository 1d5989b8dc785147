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
		public class ViewModel : BaseViewModel
		{
			public DockPanel Products { get; set; }
			public ScrollViewer Viewer { get; set; }
			public List<ProductRows> Rows { get; set; }
			public ObservableCollection<ImageSource> Images { get; set; }
		}

		/// <summary>
		/// Reads and writes the window DataContext, so any other type assigned there makes the
		/// getter throw.
		/// </summary>
		public ViewModel Vm
		{
			get => (ViewModel)DataContext;
			set => DataContext = value;
		}

		public BackgroundConverter BgConverter { get; set; }

		/// <summary>
		/// One label grid row; the current checkbox states are kept next to their original states,
		/// so changes can be told apart.
		/// </summary>
		public class DgRow : BaseViewModel
		{
			public int Index { get; set; }
			public bool? All { get; set; }
			public bool?[] CheckBoxes { get; set; }
			public bool?[] OriginalCheckBoxes { get; set; }
			public int[] ReadyProductLabelIds { get; set; }
			public DataGrid DataGrid { get; set; }
			public DgRow MySelf { get; set; }
			public WorksheetProductEntry Product { get; set; }
			public Dictionary<int, ProductLabel> Labels { get; set; }
		}

		public class ProductRows : BaseViewModel
		{
			public Worksheet Worksheet { get; set; }
			public OrderedProduct OrderedProduct { get; set; }
			public ObservableCollection<DgRow> Rows { get; set; }
		}

		public class BackgroundConverter : IValueConverter
		{
			/// <summary>
			/// Tints a row by the product deadline. Past deadlines get the strongest tint;
			/// deadlines today or tomorrow get half of it. For example a white window colour
			/// (255,255,255) becomes (255,247,239) when overdue and (255,251,247) when due soon.
			/// Rows without a deadline or product keep the plain window colour.
			/// </summary>
			public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
			{
				var mainColor = SystemColors.WindowBrush.Color;
				if (value is WorksheetProductEntry product)
				{
					if (product.DeadlineDate != null)
					{
						// Compares with today's date at midnight, so a deadline of today is not
						// counted as overdue.
						if (product.DeadlineDate < DateTime.Now.Date)
							return new SolidColorBrush(Color.FromRgb(mainColor.R, (byte)(mainColor.G - 8), (byte)(mainColor.B - 16)));
						else if (product.DeadlineDate < DateTime.Now.Date.AddDays(2))
							return new SolidColorBrush(Color.FromRgb(mainColor.R, (byte)(mainColor.G - 4), (byte)(mainColor.B - 8)));
						else
							return new SolidColorBrush(mainColor);
					}
				}

				return new SolidColorBrush(mainColor);
			}

			/// <summary>
			/// Only used one way; any value written back becomes false.
			/// </summary>
			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
			{
				return false;
			}
		}
	}
}
