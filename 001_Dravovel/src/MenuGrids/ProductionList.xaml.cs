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
		/// <summary>
		/// One production row; the worksheet and its status are kept beside the display strings
		/// built from them.
		/// </summary>
		public class ProductionListEntry : BaseViewModel
		{
			/// <summary>
			/// Nullable, so a row can show an undecided checkbox state.
			/// </summary>
			public bool? IsSelected
			{
				get => Get<bool?>();
				set => Set(value);
			}
			public string WorksheetNumber
			{
				get => Get<string>();
				set => Set(value);
			}
			public string Status
			{
				get => Get<string>();
				set => Set(value);
			}
			public Worksheet Worksheet { get; set; }
			public WorksheetStatus WorksheetStatus { get; set; }
		}

		public class ViewModel : BaseViewModel
		{
			public ObservableCollection<ProductionListEntry> ProductionListItems { get; set; }
			public ImageSource Image { get; set; }
		}

		/// <summary>
		/// Backed by DataContext, so bindings see whatever ViewModel is assigned here.
		/// </summary>
		public ViewModel Vm
		{
			get => (ViewModel)DataContext; set => DataContext = value;
		}
	}
}
