using Microsoft.EntityFrameworkCore;
using QuestPDF.Infrastructure;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Dravovel.Models;
using Dravovel.Supplementary;

namespace Dravovel.MenuGrids
{
	public partial class NewProductEx : Window
	{
		public class GroupItem
		{
			public string Label { get; set; }
			public object Data { get; set; }
		}

		/// <summary>
		/// State for the new product window: product types, property groups, fabric number choices
		/// and the per-category fabric lists.
		/// </summary>
		public class ViewModel : BaseViewModel
		{
			public ObservableCollection<ExtendedComboEntry> ProductTypes { get; set; }
			public ObservableCollection<GroupItem> Groups { get; set; }
			public ObservableCollection<int> FabricNumbers { get; set; }
			public Dictionary<int, ObservableCollection<CheckComboEntry>> List { get; set; }
			public object SelectedProductTypeEx
			{
				get => Get<object>();
				set => Set(value);
			}
			public string ProductName
			{
				get => Get<string>();
				set => Set(value);
			}
			public string SelectPropertyLabel
			{
				get => Get<string>();
				set => Set(value);
			}
			public int FabricCount
			{
				get => Get<int>();
				set => Set(value);
			}
			public string PropLabelText
			{
				get => Get<string>();
				set => Set(value);
			}
			public class FabricCategoryEntry : BaseViewModel
			{
				public string Label { get; set; }
				public string Name { get; set; }
			}
			public ObservableCollection<FabricCategoryEntry> FabricCategoryItems { get; set; } = new();
			public ViewModel()
			{
				// Builds one checkbox list per fabric category, keyed by category Id, with every
				// item unchecked; a category with no items still gets an empty list.
				var list = new Dictionary<int, ObservableCollection<CheckComboEntry>>();
				using var dataContext = new JalvoviaContext();
				// Categories are ordered by Id so the lists are built in a stable order; items are
				// loaded eagerly because the context is disposed when the constructor returns.
				var fabricCategories = dataContext.FabricCategories
					.Include(e => e.FabricCategoryItems)
					.OrderBy(e => e.Id)
					.ToList();
				foreach (var category in fabricCategories)
				{
					var entries = new ObservableCollection<CheckComboEntry>();
					foreach (var item in category.FabricCategoryItems)
					{
						var entry = new CheckComboEntry() { IsChecked = false, Text = item.Name };
						entries.Add(entry);
					}

					list[category.Id] = entries;
				}

				List = list;
				FabricNumbers = new();
				// Offers fabric counts 1 to 10 while the count itself starts at 0, so no count is
				// chosen until the user picks one.
				for (int i = 1; i <= 10; ++i)
					FabricNumbers.Add(i);
				FabricCount = 0;
				Groups = new();
			}
		}

		public ViewModel Vm { get; set; }
		public CurrentContent CurrentContent { get; set; }
	}
}
