/*
 * Declares the data shapes behind the product list window: display entries pairing a product with
 * category, name, type, price, properties and variants, variant rows, editable price and property
 * cells, rows grouping those cells, and the window's view model of categories, entries, fabric
 * categories, selected type and search text.
 */
using Microsoft.EntityFrameworkCore;
using QuestPDF.Fluent;
using QuestPDF.Infrastructure;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Dravovel.Models;
using Dravovel.Supplementary;
using System.Windows;
using System.Windows.Controls;

namespace Dravovel.MenuGrids
{
	public partial class ProductList : Window
	{
		public class ProductEntry
		{
			public ProductEx2 Product { get; set; }
			public ProductCategory Category { get; set; }
			public string Name { get; set; }
			public string Type { get; set; }
			public decimal? Price { get; set; }
			public ObservableCollection<ProductProperty> ProductProperties { get; set; }
			public ObservableCollection<Variant> Variants { get; set; }
		}

		public class Variant
		{
			public ProductEx2 Product { get; set; }
			public List<ProductProperty> Properties { get; set; }
			public string Text { get; set; }
			/// <summary>
			/// Held as text, unlike the nullable decimal Price on ProductEntry.
			/// </summary>
			public string Price { get; set; }
		}

		/// <summary>
		/// InnerPrice and InnerProperty store their values through the base class's Get and Set,
		/// unlike ProductEntry and Variant.
		/// </summary>
		public class InnerPrice : BaseViewModel
		{
			public decimal PriceValue
			{
				get => Get<decimal>();
				set => Set(value);
			}
			public int PriceRecordId
			{
				get => Get<int>();
				set => Set(value);
			}
			public int FabricPriority
			{
				get => Get<int>();
				set => Set(value);
			}
			public int ProductExId
			{ 
				get => Get<int>();
				set => Set(value); 
			}
		}

		public class InnerProperty : BaseViewModel
		{
			public string Value
			{
				get => Get<string>();
				set => Set(value);
			}
			public int PropertyGroupId
			{
				get => Get<int>();
				set => Set(value);
			}
			public int PropertyId
			{
				get => Get<int>();
				set => Set(value);
			}
		}

		/// <summary>
		/// Pairs one list of property cells with one list of price cells, as plain lists rather
		/// than observable collections.
		/// </summary>
		public class InnerRow
		{
			public List<InnerProperty> propValues { get; set; }
			public List<InnerPrice> priceValues { get; set; }
		}

		public ViewModel Vm;

		public class ViewModel : BaseViewModel
		{
			/// <summary>
			/// The three collections are plain auto-properties; only SelectedType and ProductSearch
			/// go through Set.
			/// </summary>
			public ObservableCollection<ProductCategory> Types { get; set; }
			public ObservableCollection<ProductEntry> Products { get; set; }
			public ObservableCollection<FabricCategory> FabricCategories { get; set; }
			public ProductCategory SelectedType
			{
				get => Get<ProductCategory>();
				set => Set(value);
			}

			public string ProductSearch
			{
				get => Get<string>();
				set => Set(value);
			}
		}
	}
}
