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
		/// <summary>
		/// One open order item row; the quantity fields are nullable, so a missing value stays
		/// distinct from zero.
		/// </summary>
		public class OpenOrderEntry : BaseViewModel
		{
			public bool IsSelected
			{
				get => Get<bool>();
					set => Set(value);
			}
			public string Name
			{
				get => Get<string>();
				set => Set(value);
			}
			public int? Quantity
			{
				get => Get<int?>();
				set => Set(value);
			}

			public int? QuantityInProduction
			{
				get => Get<int?>();
				set => Set(value);
			}

			/// <summary>
			/// Non-nullable, so it reads 0 until set, unlike the neighbouring nullable quantity
			/// fields.
			/// </summary>
			public int QuantityToProduction
			{
				get => Get<int>();
				set => Set(value);
			}

			public int? MaxQuantityToProduction
			{
				get => Get<int?>();
				set => Set(value);
			}

			public decimal? Price
			{
				get => Get<decimal?>();
				set => Set(value);
			}
			public string Fabric
			{
				get => Get<string>();
				set => Set(value);
			}
			public string Comment
			{
				get => Get<string>();
				set => Set(value);
			}
			public string Customer
			{
				get => Get<string>();
				set => Set(value);
			}
			public string Store
			{
				get => Get<string>();
				set => Set(value);
			}
			public string Date
			{
				get => Get<string>();
				set => Set(value);
			}
			public List<ProductProperty> ProductProperties
			{
				get => Get<List<ProductProperty>>();
				set => Set(value);
			}
			/// <summary>
			/// Keeps the underlying ordered product alongside the display fields copied from it.
			/// </summary>
			public OrderedProduct OrderedProduct { get; set; }
		}

		/// <summary>
		/// State for the open orders window: the item rows, customers and stores, plus product data
		/// for the product list.
		/// </summary>
		public class ViewModel : BaseViewModel
		{
			public bool IsSelected
			{
				get => Get<bool>();
				set => Set(value);
			}
			public ObservableCollection<OpenOrderEntry> OpenOrders { get; set; }
			public ObservableCollection<Customer> Customers { get; set; }
			public ObservableCollection<CustomerStore> Stores { get; set; }

			public List<ProductEx2> Products { get; set; }

			public ObservableCollection<NewOrder.ProductItem> ProductList { get; set; }
		}

		/// <summary>
		/// Reads and writes the window DataContext, so casting fails if something other than a
		/// ViewModel is assigned there.
		/// </summary>
		public ViewModel Vm
		{
			get => (ViewModel)DataContext;
			set => DataContext = value;
		}
	}
}
