/*
 * Defines the order window's view state: a nested view model holding the order list, selected
 * order, nullable selection flag and search text.
 */
using Microsoft.EntityFrameworkCore;
using System.Collections.ObjectModel;
using Dravovel.Models;
using Dravovel.Supplementary;
using System.Windows;
using System.Windows.Controls;
using Dravovel.MenuGrids;

namespace Dravovel.MenuGrids
{
	public partial class Orders : Window
	{
		public ViewModel Vm;

		public class ViewModel : BaseViewModel
		{
			/// <summary>
			/// Plain auto-property; the other members go through the base class's Get and Set.
			/// </summary>
			public ObservableCollection<Order> Orders { get; set; }
			public Order SelectedOrder
			{
				get => Get<Order>();
				set => Set(value);
			}
			public bool? IsAnySelected
			{
				get => Get<bool?>();
				set => Set(value);
			}
			public string OrderSearch
			{
				get => Get<string>();
				set => Set(value);
			}
		}
	}
}
