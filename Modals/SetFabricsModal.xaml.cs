/*
 * A WPF dialog in which the user picks one fabric for each slot of a product item and sees a
 * default price for the chosen fabrics. The constructor loads non-deleted fabrics and all fabric
 * categories in one database action and builds one FabricEntry per slot, prefilled from the
 * previous selection where there is one. Choosing a category narrows the list for that slot.
 * Choosing a fabric looks up a price record by the highest category priority among the selected
 * fabrics and stores it in preprice. The caller reads GetResult after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Dravovel.Db;
using Dravovel.Models;
using static Dravovel.MenuGrids.NewOrder;
namespace Dravovel.Modals
{
	public partial class SetFabricsModal : Window
	{

		public ViewModel Vm { get; set; } = null;

		public SetFabricsModal(int fabricCount, List<Fabric> oldlist, ProductItem item)
		{
			productItem = item;
			InitializeComponent();

			// Category items label the slots by position. Slots past the end of this list are
			// numbered instead: with two category items and four slots, the labels are the two
			// names, then "3" and "4".
			var fabcatlist = item.Product?.BaseProduct?.FabricCategoryItems?.ToList() ?? new List<FabricCategoryItem>();
			Supplementary.Helpers.DbAction(db =>
			 {

				 var newVm = new ViewModel()
				 {
					 ProductLabel = item.Name + " " + item.CategoryName + " (" + item.Properties + ")",
					 FabricList = new ObservableCollection<FabricEntry>(),
					 Fabrics = new ObservableCollection<Fabric>(db.Fabrics.Where(f => f.Deleted != true).ToList()),
					 FabricCategories = new ObservableCollection<FabricCategory>(db.FabricCategories.ToList())
				 };
				 Vm = newVm;
				 for (int i = 0; i < fabricCount; i++)
				 {
					 FabricEntry newItem;
					 // A slot is prefilled only if the old list reaches it. With fabricCount 3 and
					 // one old fabric, slot 0 gets its category and fabric, and slots 1 and 2
					 // start empty with a placeholder category Id of -1.
					 if (oldlist.Count > i)
					 {

						 newItem = new FabricEntry
						 {
							 Number = fabcatlist.Count > i ? fabcatlist[i].Name : (i + 1).ToString(),
							 SelectedCategory = Vm.FabricCategories.FirstOrDefault(x => oldlist[i] != null && x.Id == oldlist[i].Category.Id),
							 SelectedFabric = Vm.Fabrics.FirstOrDefault(x => oldlist[i] != null && x.Id == oldlist[i].Id),
							 FabricView = new ListCollectionView(Vm.Fabrics)
						 };
					 }
					 else
					 {

						 newItem = new FabricEntry
						 {
							 Number = fabcatlist.Count > i ? fabcatlist[i].Name : (i + 1).ToString(),
							 Category = new FabricCategory() { Id = -1 },
							 FabricView = new ListCollectionView(Vm.Fabrics)
						 };
					 }
					 Vm.FabricList.Add(newItem);
				 }
			 });

			DataContext = Vm;
		}

		/// <summary>
		/// Returns one element per non-null entry. An element is null where no fabric was chosen.
		/// The price comes from the last fabric selection change, or is null if no matching record
		/// was found.
		/// </summary>
		public (List<Fabric> Fabrics, decimal? preprice) GetResult()
		{
			List<Fabric> fabriclist = new List<Fabric>();
			if (Vm == null || Vm.FabricList == null) return (null, null);
			foreach (var item in Vm.FabricList)
			{
				if (item == null) continue;
				fabriclist.Add(item.SelectedFabric);
			}
			return (fabriclist, preprice);
		}

		private void CancelClick(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
			this.Close();
		}

		private void YesClick(object sender, RoutedEventArgs e)
		{
			DialogResult = true;

			this.Close();
		}
		/// <summary>
		/// Holds one slot's state. Only SelectedCategory and SelectedFabric raise change
		/// notifications.
		/// </summary>
		public class FabricEntry : Supplementary.BaseViewModel
		{
			public string Number { get; set; }
			public FabricCategory Category { get; set; }
			public Fabric Fabric { get; set; }
			private FabricCategory _SelectedCategory;
			public FabricCategory SelectedCategory {
				get
				{
					return _SelectedCategory;
				}
				set
				{
					_SelectedCategory = value;
					OnPropertyChanged(nameof(SelectedCategory));
				}
			}
			private Fabric _SelectedFabric;
			public Fabric SelectedFabric {
				get
				{
					return _SelectedFabric;
				}
				set
				{
					_SelectedFabric = value;
					OnPropertyChanged(nameof(SelectedFabric));
				}
			}
			public ICollectionView FabricView { get; set; }
		}
		public class ViewModel : Supplementary.BaseViewModel
		{
			public ObservableCollection<FabricEntry> FabricList { get; set; }
			public ObservableCollection<FabricCategory> FabricCategories { get; set; }
			public ObservableCollection<Fabric> Fabrics { get; set; }

			private string _ProductLabel;
			public string ProductLabel
			{
				get
				{
					return _ProductLabel;
				}
				set
				{
					_ProductLabel = value;
					OnPropertyChanged(nameof(ProductLabel));
				}
			}
			private string _PriceLabel;
			public string PriceLabel
			{
				get
				{
					return _PriceLabel;
				}
				set
				{
					_PriceLabel = value;
					OnPropertyChanged(nameof(PriceLabel));
				}
			}
		}
		/// <summary>
		/// Set only in cbFabrics_SelectionChanged and returned by GetResult.
		/// </summary>
		decimal? preprice;
		private ProductItem productItem;
		private void Category_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ComboBox cb = sender as ComboBox;
			// Acts only when the combo's Tag holds a ListCollectionView. The filter then keeps the
			// fabrics whose category Id equals the newly added category.
			if (cb is not null && e.AddedItems.Count > 0 && e.AddedItems[0] is FabricCategory category && cb.Tag is ListCollectionView lcv)
			{
				lcv.Filter = item =>
				{
					if (item is Fabric fabric && cb.SelectedItem is FabricCategory f)
					{
						return fabric.Category.Id == category.Id;
					}
					return false;
				};
			}
		}

		private void cbFabrics_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (Vm == null || Vm.FabricList == null) return;
			// Stays -1 when no slot has a fabric, so the lookup searches for FabricPriority -1.
			// With selected priorities 2 and 5, highest becomes 5.
			int highest = -1;
			var highestItem = Vm.FabricList
				.Where(w => w.SelectedFabric != null)
				.OrderByDescending(o => o.SelectedFabric.Category.Priority)
				.FirstOrDefault();
			if (highestItem != null)
			{
				highest = highestItem.SelectedFabric.Category.Priority;
			}
			Supplementary.Helpers.DbAction(db =>
			{
				// Only records whose ValidFrom is before now count; among several matches the
				// newest is used, as NewOrder takes it.
				var pricerecord = db.PriceRecords.Where(w => w.ValidFrom < DateTime.Now && w.ProductEx.Id == productItem.Product.Id && w.FabricPriority == highest).OrderByDescending(o => o.ValidFrom).FirstOrDefault();
				preprice = pricerecord?.Price;
				// If no record is found, a fixed text is shown instead of a number. preprice is
				// null in that case.
				var pricestring = pricerecord is not null ? pricerecord.Price.ToString("G0") : "árazás alatt";
				Vm.PriceLabel = "Alapértelmezett ár: " + pricestring + " ";
			});
		}

		private void cbFabrics_Loaded(object sender, RoutedEventArgs e)
		{
			// The price handler is attached only to FilterComboBox instances, once they have
			// loaded.
			if (sender is Supplementary.FilterComboBox cb)
			{
				cb.SelectionChanged += cbFabrics_SelectionChanged;
			}
		}
	}
}
