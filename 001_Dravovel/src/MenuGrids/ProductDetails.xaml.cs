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
		/// <summary>
		/// One product part row, holding its chosen material and a list of quantities.
		/// </summary>
		public class PartEntry
		{
			public string Name { get; set; }
			public string ShortName { get; set; }
			public Material SelectedMaterial { get; set; }
			public List<decimal> Quantities { get; set; }
		}

		/// <summary>
		/// State for the product details window: the product, types, materials, parts and sizes;
		/// SizeVisibility controls whether size selection is shown.
		/// </summary>
		public class ViewModel : BaseViewModel
		{
			public Product Product
			{
				get => Get<Product>();
				set => Set(value);
			}

			public ObservableCollection<ProductType> ProductTypes { get; set; }
			public List<Material> Materials { get; set; }
			public ObservableCollection<ProductPart> ProductParts { get; set; }
			public ObservableCollection<ProductSize> AvailableSizes { get; set; }
			public ProductType SelectedProductType
			{
				get => Get<ProductType>();
				set => Set(value);
			}
			public bool SizeVisibility
			{
				get => Get<bool>();
				set => Set(value);
			}
			public ProductSize SelectedProductSize
			{
				get => Get<ProductSize>();
				set => Set(value);
			}
			/// <summary>
			/// Quantity lists keyed by an int id.
			/// </summary>
			public Dictionary<int, ObservableCollection<decimal>> Quantities { get; set; }

			public ObservableCollection<PartEntry> PartEntries { get; set; } = new();

			public ObservableCollection<CheckComboEntry> cce { get; set; } = new();
		}

		public ViewModel Vm;
	}
}
