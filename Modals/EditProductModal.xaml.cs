/*
 * Edits how many fabrics a product's base product has and what each fabric is called. The
 * constructor lists the stored fabric category names for the base product, numbered from 1, and
 * then sets FabricCount. When the user picks a count, the selection handler grows or shrinks the
 * list to that length. After the dialog closes with DialogResult true, the caller reads the count
 * and list through GetResult.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using Microsoft.EntityFrameworkCore;

using static Dravovel.MenuGrids.NewProductEx.ViewModel;
using Dravovel.Db;

namespace Dravovel.Modals
{
    /// <summary>
    /// Interaction logic for EditProductModal.xaml
    /// </summary>
    public partial class EditProductModal : Window
    {
        /// <summary>
        /// The tuple holds the view model's own collection reference, so it reflects every edit
        /// made in the dialog.
        /// </summary>
        public (int, ObservableCollection<FabricCategoryEntry>) GetResult()
            => (Vm.FabricCount, Vm.FabricCategoryItems);

        public ViewModel Vm = new();

        public EditProductModal(MenuGrids.ProductList.ProductEntry entry)
        {
            InitializeComponent();

            DataContext = Vm;

            // Fills FabricNumbers with the choices 0 through 5.
            for (int i = 0; i < 6; i++)
                Vm.FabricNumbers.Add(i);

            Supplementary.Helpers.DbAction((DravovelDb db) =>
            {
                // If the entry has no Product or no BaseProduct, the list stays empty and
                // FabricCount stays 0.
                var base_product = entry.Product?.BaseProduct;
                if (base_product != null)
                {
                    // Stored names get plain numeric labels in query order; for example, three
                    // stored names become "1", "2" and "3".
                    int j = 1;
                    foreach (var item in db.FabricCategoryItems
                            .Include(i => i.BaseProduct)
                            .Where(w => w != null && w.BaseProduct != null
                                     && w.BaseProduct.Id == base_product.Id))
                    {
                        Vm.FabricCategoryItems?.Add(new FabricCategoryEntry()
                        {
                            Label = (j++).ToString(),
                            Name = item.Name
                        });
                    }
                    // Set once the stored names are listed, so the selection handler finds the
                    // list at this length and adds no blank entries.
                    Vm.FabricCount = base_product.FabricCount;
                }
            });
        }

        private void FabricCount_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The handler only acts when the newly selected item is an int.
            if (e.AddedItems[0] is int count)
            {
                // A list that already has the chosen length is left as it is; this is the case
                // right after the constructor has run.
                if (Vm.FabricCategoryItems == null
                    || Vm.FabricCategoryItems.Count == count)
                {
                    return;
                }
                else if (count > Vm.FabricCategoryItems?.Count)
                {
                    // Blank entries are appended with their 1-based position in the label; going
                    // from 2 to 4 adds entries labelled 3 and 4.
                    while (count > Vm.FabricCategoryItems?.Count)
                    {
                        Vm.FabricCategoryItems?.Add(new FabricCategoryEntry()
                            { Label = $"{Vm.FabricCategoryItems.Count + 1}. szövet neve" });
                    }
                }
                else
                {
                    // Shrinking removes from the end, so earlier fabric names survive; going from
                    // 5 to 3 drops the fifth entry and then the fourth.
                    while (count != Vm.FabricCategoryItems?.Count)
                    {
                        Vm.FabricCategoryItems?.RemoveAt(Vm.FabricCategoryItems.Count - 1);
                    }
                }
            }
        }

        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            // A true result tells the caller that GetResult holds accepted values.
            DialogResult = true;
            Close();
        }

        private void NoButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        public class ViewModel : Supplementary.BaseViewModel
        {
            private int _FabricCount;
            public int FabricCount
            {
                get => _FabricCount;
                set
                {
                    _FabricCount = value;
                    OnPropertyChanged(nameof(FabricCount));
                }
            }
            public ObservableCollection<int> FabricNumbers { get; set; } = new();
            public ObservableCollection<FabricCategoryEntry> FabricCategoryItems { get; set; } = new();
        }
    }
}
