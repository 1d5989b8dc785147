/*
 * Shows fabric categories and their fabrics in the dgFabrics grid, and keeps an in-memory view
 * model and the database in step. The constructor loads active categories with their non-deleted
 * fabrics into Vm.Categories. The click handlers then add categories and fabrics, move a category
 * up or down, or mark a fabric deleted. Each handler changes Vm and writes the same change through
 * Helpers.DbAction, so the grid updates without a reload. Row buttons find their target through
 * the Tag of their parent DockPanel, which must hold a FabricCategoryEntry, or a Fabric for
 * removal.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.EntityFrameworkCore;
using Dravovel.Modals;
using Dravovel.Models;
using Dravovel.Supplementary;

#endregion

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Interaction logic for Fabrics.xaml
    /// </summary>
    public partial class Fabrics
    {
        /// <summary>
        /// Pairs a category with the fabrics listed under it. Fabrics is filled apart from
        /// Category.Fabrics so that deleted fabrics can be left out, and replacing the collection
        /// raises no change notice.
        /// </summary>
        public class FabricCategoryEntry : BaseViewModel
        {
            private FabricCategory _Category;

            public FabricCategory Category
            {
                get => _Category;
                set
                {
                    _Category = value;
                    OnPropertyChanged("Category");
                }
            }

            public ObservableCollection<Fabric> Fabrics { get; set; }
        }
        /// <summary>
        /// Holds the category rows the grid binds to; they stay in load order until SwapPriorities
        /// adds a priority sort to the view.
        /// </summary>
        public class ViewModel : BaseViewModel
        {
            private ObservableCollection<FabricCategoryEntry> _Categories = new();
            public ObservableCollection<FabricCategoryEntry> Categories
            {
                get => _Categories;
                set
                {
                    _Categories = value;
                    OnPropertyChanged("Categories");
                }
            }
        }
        public ViewModel Vm { get; set; } = new ViewModel();
        
        public Fabrics()
        {
            InitializeComponent();
            Helpers.DbAction(db =>
            {
                foreach (var c in db.FabricCategories // Kategóriák
                             .Where(w => w.Priority > 0)// Csak az aktív kategóriák
                             .Include(i => i.Fabrics)// A hozzájuk tartozó szövetek is
                             .OrderBy(o => o.Priority)// Prioritás szerint rendezem
                             .ToList())
                {
                    var fabc = new ObservableCollection<Fabric>(); // egyelőre idiótabiztosság miatt csinálok egy observable collectiont.
                    // A category whose Fabrics collection is null gets no entry, so it is never
                    // shown.
                    if (c.Fabrics != null) 
                    {
                        var catentry = new FabricCategoryEntry
                        {
                            Category = c, 
                            Fabrics = new ObservableCollection<Fabric>()
                        };
                        // The test Deleted != true keeps fabrics whose flag is false as well as
                        // those whose flag is null.
                        foreach (var fab in c.Fabrics.Where(w => w.Deleted != true))
                        {
                            catentry.Fabrics.Add(fab);
                        }
                        Vm.Categories.Add(catentry);
                    }
                }
            });
        }

        private void Addcategory_Click(object sender, RoutedEventArgs e)
        {
            var input = new AddItemModal("Új kategória");
            if (input.ShowDialog() == true)
            {
                var newcat = input.GetResult();
                Helpers.DbAction(db =>
                {
                    // The name check ignores case and looks at every category in the database,
                    // inactive ones included. If a match exists the dialog closes with nothing
                    // added and no message.
                    if (db.FabricCategories.Where(x => x.Name.ToLower().Equals(newcat.ToLower())).Count() == 0)
                    {
                        // The new category goes one past the highest loaded priority, or gets 1
                        // when none are loaded; for example, loaded priorities 1, 3 and 4 give 5.
                        var priocounter = Vm.Categories.Select(m => m.Category.Priority).DefaultIfEmpty(0).Max();

                        var categoryInDb = new Models.FabricCategory
                        {
                            Name = newcat,
                            Fabrics = new ObservableCollection<Models.Fabric>(),
                            Priority = (priocounter + 1)
                        };
                        // The entry is appended last, which matches its highest priority, so no
                        // re-sort is needed.
                        Vm?.Categories?.Add(new FabricCategoryEntry
                        {
                            Category = categoryInDb, 
                            Fabrics = new ObservableCollection<Fabric>()
                        });
                        db.FabricCategories.Add(categoryInDb);
                        db.SaveChanges();

                    }
                });
            }
        }

        private void AddFabric_Click(object sender, RoutedEventArgs e)
        {
            var addFabricModal = new AddItemModal("Új szövet");
            if (addFabricModal.ShowDialog() == true)
            {
                if (sender is Button button && button.Parent is DockPanel pan && pan.Tag is FabricCategoryEntry category)
                {
                    var newcat = addFabricModal.GetResult();
                    Helpers.DbAction(db =>
                    {
                        // The name check covers fabrics in every category, including ones marked
                        // Deleted, so a removed fabric's name cannot be used again.
                        if (db.Fabrics.Where(x => x.Name.ToLower().Equals(newcat.ToLower())).Count() == 0)
                        {
                            // The category is read again from this context by Id, so the new
                            // fabric links to the entity this context tracks and not to the
                            // instance the view model holds.
                            var dbcat = db.FabricCategories.FirstOrDefault(x => x.Id == category.Category.Id);
                            var fabric = new Models.Fabric
                            {
                                Name = newcat,
                                Category = dbcat
                            };

                            // When no loaded entry has the category's Id, a new entry with no
                            // Category is appended to hold the fabric.
                            var targetItem = Vm?.Categories?.FirstOrDefault(x => x.Category.Id == category.Category.Id);
                            if (targetItem == null)
                            {
                                targetItem = new FabricCategoryEntry{Fabrics = new ObservableCollection<Fabric>()};
                                Vm.Categories.Add(targetItem);
                            }
                            targetItem?.Fabrics?.Add(fabric);
                            
                            db.Fabrics.Add(fabric);
                            db.SaveChanges();
                        }
                        else
                        {
                            TextBlock message = new TextBlock
                            {
                                Text = "Létezik már ilyen nevű szövet!"
                            };
                            var modalExists = new YesModal(message, "Rendben");
                            modalExists.ShowDialog();

                        }
                    });
                }
            }
        }

        private void CategoryUp_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button && button.Parent is DockPanel pan && pan.Tag is FabricCategoryEntry category)
            {
                // The neighbour above is the loaded category with the next smaller priority; the
                // priorities may have gaps, as inactive categories are not loaded.
                var higherCat = Vm.Categories.Where(f => f.Category.Priority < category.Category.Priority).OrderByDescending(o => o.Category.Priority).FirstOrDefault(); // A felette levő kategória
                if (higherCat == null) // Ha a kategória a legelső, nem lehet följebb mutatni.
                    return;

                SwapPriorities(category, higherCat);
            }
        }

        private void CategoryDown_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button && button.Parent is DockPanel pan && pan.Tag is FabricCategoryEntry category)
            {
                // Mirrors CategoryUp_Click: the neighbour below is the loaded category with the
                // next larger priority, which may not be the next integer.
                var lowerCat = Vm.Categories.Where(f => f.Category.Priority > category.Category.Priority).OrderBy(o => o.Category.Priority).FirstOrDefault(); // Az alatta levő kategória
                if (lowerCat == null) // Ha a kategória az utolsó, nem lehet lejjebb mutatni.
                    return;

                SwapPriorities(category, lowerCat);
            }
        }

        /// <summary>
        /// Swaps the stored priorities of two categories and reorders the grid. For example,
        /// current 3 and other 1 become current 1 and other 3.
        /// </summary>
        private void SwapPriorities(FabricCategoryEntry currentCat, FabricCategoryEntry otherCat)
        {
            Helpers.DbAction(db =>
            {
                // Both rows are read from the database by Id, so the values that get swapped are
                // the stored ones.
                var current = db.FabricCategories.First(f => f.Id == currentCat.Category.Id);
                var other = db.FabricCategories.First(f => f.Id == otherCat.Category.Id);
                (current.Priority, other.Priority) = (other.Priority, current.Priority);
                db.SaveChanges();

                // The swapped values are copied back into the view model's categories, so the sort
                // below sees the new order.
                currentCat.Category.Priority = current.Priority;
                otherCat.Category.Priority = other.Priority;

                // The view sorts by priority, so Refresh reorders the rows.
                var view = CollectionViewSource.GetDefaultView(dgFabrics.ItemsSource);
                // The priority sort is added only the first time; later calls reuse it and just
                // refresh.
                if (view.SortDescriptions.Count == 0)
                    view.SortDescriptions.Add(new SortDescription("Category.Priority", ListSortDirection.Ascending));
                view.Refresh();
            });
        }

        private void RemoveFabric_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button && button.Parent is DockPanel pan && pan.Tag is Fabric fabric)
            {
                var yesNoModal = new YesNoModal($"Biztosan törli a(z) {fabric.Name} szövetet?");
                if (yesNoModal.ShowDialog() == true)
                {
                    // The owning entry is found by the fabric's category Id, and the fabric leaves
                    // the grid before the database is updated.
                    var category = Vm.Categories?.First(f => f.Category.Id == fabric.Category?.Id);
                    category?.Fabrics?.Remove(fabric);
                    Helpers.DbAction(db =>
                    {

                        var fabricReal = db.Fabrics.First(f => f.Id == fabric.Id);
                        // The fabric is only flagged and not removed; the constructor's Deleted
                        // filter keeps it hidden on later loads.
                        fabricReal.Deleted = true;
                        db.SaveChanges();
                    });
                }
            }
        }
    }
}
