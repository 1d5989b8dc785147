/*
 * Builds the product list. Each non-deleted base product becomes one row, represented by its first
 * variant for name, category and lead price. Every variant is listed under the row with its
 * current price per fabric category. Rows are filtered by category and name through the default
 * collection view. The edit button opens EditProductModal and writes the chosen fabric count and
 * fabric category names back to the base product.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.EntityFrameworkCore;
using Dravovel.Modals;
using Dravovel.Models;
using Dravovel.Supplementary;

namespace Dravovel.MenuGrids
{
    public partial class ProductList
    {
        public ProductList()
        {
            InitializeComponent();
            // Products exists before the query runs, so the screen has an empty collection to bind
            // and filter even if loading fails.
            Vm = new ViewModel { Products = new ObservableCollection<ProductEntry>() };
            Helpers.DbAction(db =>
            {
                Vm.Types = new ObservableCollection<ProductCategory>(db.ProductCategories.OrderBy(o => o.Name).ToList());
                Vm.FabricCategories = new ObservableCollection<FabricCategory>(db.FabricCategories.OrderBy(o => o.Priority).ToList());
                // Each variant's category, properties and price records are included up front,
                // because building the rows reads all three for every variant.
                var baseProducts = db.BaseProducts.Where(w => !w.IsDeleted)
                    .Include(i => i.SubProducts).ThenInclude(t => t.ProductCategory)
                    .Include(i => i.SubProducts).ThenInclude(t => t.ProductProperties)
                    .Include(i => i.SubProducts).ThenInclude(t => t.PriceRecords)
                    .ToList();
                // A variant's prices are those the orders use: for each fabric priority, the
                // newest record in effect now, lowest priority first.
                List<PriceRecord> prices(ProductEx2 s) => (s.PriceRecords ?? new List<PriceRecord>())
                    .Where(w => w.ValidFrom <= DateTime.Now).GroupBy(g => g.FabricPriority)
                    .Select(g => g.OrderByDescending(o => o.ValidFrom).First()).OrderBy(o => o.FabricPriority).ToList();
                // For example, two priority-1 records already in effect, 100 and then the newer
                // 120, plus a priority-2 record starting tomorrow, give prices [120]. The future
                // record is dropped and the older one is superseded.
                foreach (var baseProduct in baseProducts)
                {
                    var first = baseProduct.SubProducts?.FirstOrDefault();
                    // A base product with no variants gets no row.
                    if (first == null) continue;
                    // The row's Price is the first variant's current price for the lowest fabric
                    // priority, or null when none is in effect. The properties column joins all
                    // variants' properties, with Distinct dropping repeats by default equality.
                    // Each variant's price text pairs a fabric category name, or the bare priority
                    // number when no category has that priority, with its price, separated by
                    // commas.
                    Vm.Products.Add(new ProductEntry
                    {
                        Product = first,
                        Category = first.ProductCategory,
                        Name = first.Name,
                        Type = first.ProductCategory?.Name,
                        Price = prices(first).FirstOrDefault()?.Price,
                        ProductProperties = new ObservableCollection<ProductProperty>(baseProduct.SubProducts.SelectMany(s => s.ProductProperties ?? new ProductProperty[0]).Distinct()),
                        Variants = new ObservableCollection<Variant>(baseProduct.SubProducts.Select(s => new Variant
                        {
                            Product = s,
                            Properties = s.ProductProperties?.ToList(),
                            Text = string.Join(" ", s.ProductProperties?.Select(p => p.Name) ?? new string[0]),
                            Price = string.Join(", ", prices(s).Select(r =>
                                $"{Vm.FabricCategories.FirstOrDefault(c => c.Priority == r.FabricPriority)?.Name ?? r.FabricPriority.ToString()}: {r.Price.ToString("G0")}")),
                        })),
                    });
                }
            });
        }

        private void Filter_Changed(object sender, RoutedEventArgs e)
        {
            var search = (Vm.ProductSearch ?? "").ToLower();
            // A null SelectedType keeps every category, and categories are compared by Id. The
            // name test is a case-insensitive substring match, so an empty search keeps all rows.
            CollectionViewSource.GetDefaultView(Vm.Products).Filter = item => item is ProductEntry p
                && (Vm.SelectedType == null || p.Category?.Id == Vm.SelectedType.Id)
                && (p.Name ?? "").ToLower().Contains(search);
        }

        private void EditProduct_Click(object sender, RoutedEventArgs e)
        {
            // Only a button whose Tag is a row linked to a base product goes on to open the modal.
            if (sender is not Button { Tag: ProductEntry entry } || entry.Product?.BaseProduct == null)
                return;
            var modal = new EditProductModal(entry) { Owner = MainWindow.Mw };
            if (modal.ShowDialog() != true)
                return;
            var (fabricCount, names) = modal.GetResult();
            Helpers.DbAction(db =>
            {
                // The base product is loaded anew in this context, because the row's entities came
                // from a disposed one. Its old fabric category items are deleted and the modal's
                // names are inserted in their place, all in one SaveChanges.
                var baseProduct = db.BaseProducts.Include(i => i.FabricCategoryItems).First(f => f.Id == entry.Product.BaseProduct.Id);
                baseProduct.FabricCount = fabricCount;
                db.FabricCategoryItems.RemoveRange(baseProduct.FabricCategoryItems);
                foreach (var name in names)
                    db.FabricCategoryItems.Add(new FabricCategoryItem { BaseProduct = baseProduct, Name = name.Name });
                db.SaveChanges();
            });
            // The row keeps the saved count, so the modal reopens with it.
            entry.Product.BaseProduct.FabricCount = fabricCount;
        }
    }
}
