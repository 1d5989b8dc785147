/*
 * Creates a product and its variants: choosing a category loads that category's property groups
 * and their values, the user ticks values per group, and the preview builds every combination of
 * ticked values. Group rows bind their id through a converter that looks the id up in the Vm.List
 * of whichever window was last registered with setParent; the NewProductEx constructor registers
 * itself. After the preview dialog is accepted, one BaseProduct and one ProductEx2 per combination
 * are saved in a single SaveChanges call, and the main content switches to the product list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using Microsoft.EntityFrameworkCore;
using Dravovel.Db;
using Dravovel.Modals;
using Dravovel.Models;
using Dravovel.Supplementary;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Turns an int group id into the value collection stored under that key in the registered
    /// NewProduct's Vm.List; any other value or an absent key gives null.
    /// </summary>
    public class NewProductGroupSourceConverter : IValueConverter
    {
        /// <summary>
        /// Static, so every instance of this converter shares one parent; the last setParent call
        /// wins.
        /// </summary>
        private static NewProduct parent;

        public static void setParent(NewProduct p)
        {
            parent = p;
        }


        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if( value is int id)
            {
                if(parent.Vm.List.ContainsKey(id))
                {
                    return parent.Vm?.List[id];
                }


            }
            return null;
        }

        /// <summary>
        /// Used for one-way binding only; converting back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Same lookup as above, but over two possible owner windows: a registered NewProductEx is
    /// checked first, then a registered AddProductModal.
    /// </summary>
    public class GroupSourceConverterEx : IValueConverter
    {
        private static NewProductEx parent;
        private static AddProductModal apParent;

        public static void setParent(Window p)
        {
            // Both fields are cleared first, so only the window just passed stays registered; a
            // Window of any other type leaves both null and Convert then returns null for every
            // id.
            parent = null; apParent = null;
            if (p is NewProductEx newProductEx) parent = newProductEx;
            if (p is AddProductModal addProductModal) apParent = addProductModal;
        }


        /// <summary>
        /// Each link is null-checked before the lookup; for example id 5 present in the
        /// NewProductEx list returns that collection, otherwise the AddProductModal list is tried,
        /// and failing both the result is null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is int id)
            {
                if (parent != null && parent.Vm != null && parent.Vm.List != null && parent.Vm.List.ContainsKey(id))
                {
                    return parent.Vm?.List[id];
                }
                if (apParent != null && apParent.Vm != null && apParent.Vm.List != null && apParent.Vm.List.ContainsKey(id))
                {
                    return apParent.Vm?.List[id];
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Interaction logic for NewProductEx.xaml
    /// </summary>
    public partial class NewProductEx : Window
    {
        public CurrentContent CurrentContent { get; set; }
        public ViewModel Vm { get; set; } = new ViewModel();

        /// <summary>
        /// Written by the category selection handler and read inside LoadPropertyGroups' query; it
        /// holds 0 until a category is picked.
        /// </summary>
        int SelectedCategoryId;
        public NewProductEx()
        {
            InitializeComponent();
            // Fills the fabric-count choices with 0 through 10, eleven entries in all.
            for (int i = 0; i < 11; i++)
            {
                Vm.FabricNumbers.Add(i);
            }

            Helpers.DbAction(db =>
            {
                Vm.ProductTypes = new ObservableCollection<ExtendedComboEntry>();
                // The first entry is a marker whose Data is a bare object rather than a
                // ProductCategory; the selection handler treats it as the request to create a new
                // product type.
                Vm.ProductTypes.Add(new ExtendedComboEntry { Text = "Új terméktípus...", Data = new object() });
                foreach (var type in db.ProductCategories.AsNoTracking().OrderBy(o => o.Name))
                {
                    // Categories whose name ends in an underscore followed by exactly eight digits
                    // are left out, so "Sofa_12345678" is skipped while "Sofa" is listed.
                    if (Regex.Matches(type?.Name, "^.*_\\d{8}$").Count == 0)
                        Vm.ProductTypes.Add(new ExtendedComboEntry { Text = type.Name, Data = type});
                }

            }, null, false);

            // Registers this window so the converter used in the XAML resolves group ids against
            // this window's Vm.List.
            GroupSourceConverterEx.setParent(this);

            // CanLeave always returns true, so this screen never blocks navigating away.
            CurrentContent = new CurrentContent
            {
                CanLeave = () => { return true; }
            };
        }

        /// <summary>
        /// One row per property group; Data carries the group id, which the converter maps to that
        /// group's value list.
        /// </summary>
        public class GroupItem
        {
            public string Label { get; set; }
            public object Data { get; set; }
        }

        private void LoadPropertyGroups(int productId)
        {
            // SelectedCategoryId starts at 0, so this -1 guard does not stop a call made before
            // any category has been chosen.
            if (Vm == null || SelectedCategoryId == -1) return;
            // Both collections are emptied so groups and values from a previously chosen category
            // do not remain after the reload.
            Vm.Groups?.Clear();
            Vm.List?.Clear();
            Helpers.DbAction(db => 
            {
                // All properties are read once and filtered per group in memory in the loop below.
                var props = db.ProductProperties.ToList();

                var newType = db.ProductCategories
                .AsNoTracking()
                .Include(i => i.Properties)
                .FirstOrDefault(x => x.Id == SelectedCategoryId);
                // An id with no matching category leaves Groups and List empty.
                if (newType == null) return;

                foreach (var group in db.ProductPropertyGroups
                .Where(x => newType.Properties != null && newType.Properties.Contains(x)))
                {
                    // Groups that affect the price get " (€)" appended, e.g. "Size" becomes "Size
                    // (€)".
                    Vm.Groups?.Add(new GroupItem { Label = group.Name + (group.AffectsPrice ? " (€)" : ""), Data = group.Id });

                    var groupProperties = new ObservableCollection<CheckComboEntry>();
                    // The group id is copied into a local that the filter lambda below reads.
                    int groupId = group.Id;
                    foreach( var crossedItem in props.Where(x => x.Group != null && x.Group.Id == groupId))
                    {
                        groupProperties.Add(new CheckComboEntry { Text = crossedItem.Name, Data = crossedItem });
                    }

                    // Keyed by group id, which is the value the group row's converter looks up.
                    Vm.List[groupId] = groupProperties;
                }
            }, null, false);

        }

        /// <summary>
        /// A category entry stores its id, reloads the property groups and rewrites both labels;
        /// the marker entry instead opens AddNewProductTypeModal.
        /// </summary>
        private void ExtendedComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selected = Vm?.SelectedProductTypeEx as ExtendedComboEntry;
            if (selected==null) return;

            var selectedCategory = selected.Data as ProductCategory;
            if (selectedCategory!=null)
            {
                SelectedCategoryId = selectedCategory.Id;
                LoadPropertyGroups(selectedCategory.Id);
                Vm.PropLabelText = $"A létrehozandó " +
                    $"{ (Vm.SelectedProductTypeEx != null? (Vm.SelectedProductTypeEx as ExtendedComboEntry).Text: "") } " +
                    $"tulajdonságainak megadása";
                Vm.SelectPropertyLabel =
                    $"Ezek a kiválasztott '{selectedCategory.Name}'" +
                    $" terméktipushoz kapcsolódó eddig megadott tulajdonságok. " +
                    $"Ha szeretnél új tulajdonságot is kapcsolni a '{selectedCategory.Name}' terméktipushoz, " +
                    $"azt először a Termékek/Terméktipusok menüpontban hozd létre!\n\nVálaszd ki a terméktulajdonságok - erre a konkrét termékre értelmezhető - " +
                    $"lehetséges értékeit! Ebből jönnek majd létre a különböző konkrét termékvariációk.";
            }
            else
            {
                var addNewProductTypeModal = new AddNewProductTypeModal();
                var confirmed = addNewProductTypeModal.ShowDialog();
                // The selection is reset whatever the dialog returned, so the marker does not stay
                // selected; a null selection makes this handler return at its first check.
                Vm.SelectedProductTypeEx = null;
                if (confirmed == true)
                {
                    var productTypeWindow = new ProductTypeWindow();

                    // On confirmation the main content switches to the product type screen.
                    MainWindow.SetContent(productTypeWindow.Vm, productTypeWindow.ProductTypeGrid, null);
                }

            }
        }

        public class ViewModel : BaseViewModel
        {
            public ObservableCollection<ExtendedComboEntry> ProductTypes { get; set; }

            private object _SelectedProductTypeEx;
            public object SelectedProductTypeEx
            {
                get { return _SelectedProductTypeEx; }
                set
                {
                    _SelectedProductTypeEx = value;
                    // Any validation errors recorded for this property are cleared on every
                    // assignment.
                    ClearErrors(nameof(SelectedProductTypeEx));
                    OnPropertyChanged(nameof(SelectedProductTypeEx));
                }
            }

            public ObservableCollection<GroupItem> Groups { get; set; } = new ObservableCollection<GroupItem>();
            public ObservableCollection<int> FabricNumbers { get; set; } = new ObservableCollection<int>();

            private string _ProductName;
            public string ProductName { get { return _ProductName; } set { _ProductName = value; OnPropertyChanged(nameof(ProductName)); } }

            private string _SelectPropertyLabel;
            public string SelectPropertyLabel { get { return _SelectPropertyLabel; }
                set { _SelectPropertyLabel = value; OnPropertyChanged(nameof(SelectPropertyLabel));
                    // Also raises a change for Groups so bindings re-read the collection after
                    // LoadPropertyGroups has refilled it.
                    OnPropertyChanged(nameof(Groups));
                }
            }

            private int _FabricCount;
            public int FabricCount { get { return _FabricCount; } set { _FabricCount = value; OnPropertyChanged(nameof(FabricCount)); } }

            private string _PropLabelText;
            public string PropLabelText { get { return _PropLabelText; } set { 
                    _PropLabelText = value; OnPropertyChanged(nameof(PropLabelText));
                }
            }

            /// <summary>
            /// Group id to that group's values; the IsChecked flags on these entries are what the
            /// preview collects.
            /// </summary>
            public Dictionary<int, ObservableCollection<CheckComboEntry>> List { get; set; } = new Dictionary<int, ObservableCollection<CheckComboEntry>>();

            public class FabricCategoryEntry : BaseViewModel
            {
                public string Label { get; set; }
                public string Name { get; set; }
            }
            public ObservableCollection<FabricCategoryEntry> FabricCategoryItems { get; set; } = new ObservableCollection<FabricCategoryEntry>();

        }

        private void NewProductPreview_Click(object sender, RoutedEventArgs e)
        {
            List<List<ProductProperty>> collectedCats = new List<List<ProductProperty>>();
            ProductCategory selectedCategory = null;

            var cl = Vm.List;
            if(cl != null)
            {
                // Per group, only ticked entries holding a ProductProperty are kept, and a group
                // with nothing ticked adds no list, so it does not take part in the combinations.
                foreach( var kvp in cl)
                {
                    var groupItems = kvp.Value;
                    List<ProductProperty> cats = new List<ProductProperty>();
                    foreach(CheckComboEntry i in groupItems)
                    {
                        if (i.IsChecked)
                        {
                            var v = i.Data as ProductProperty;
                            if (v != null)
                            {
                                cats.Add(v);
                            }
                        }
                    }
                    if (cats.Count > 0)
                    {
                        collectedCats.Add(cats);
                    }
                }
            }

            // Every combination takes one value from each collected list; ticking two sizes and
            // one colour yields two combinations.
            var cross = collectedCats.CrossProduct();

            var prefix = Vm.ProductName + " ";

            var tb = new TextBlock { Margin = new Thickness(10) };

            var ll = cross.ToList();
            // Combinations are compared position by position, and the first position whose
            // property Ids differ decides the order; if all shared positions match they count as
            // equal.
            ll.Sort((x, y) =>
           {
               var xx = x.ToList();
               var yy = y.ToList();

               for(var i=0;i < xx.Count && i < yy.Count;i++)
               {
                   if (xx[i].Id == yy[i].Id) continue;
                   // Two "number x number" names compare by their numbers; any other pair by
                   // name.
                   if (Regex.IsMatch(xx[i].Name, "\\d+\\s+[xX]\\s+\\d+") && Regex.IsMatch(yy[i].Name, "\\d+\\s+[xX]\\s+\\d+"))
                   {
                        // Two names of the form "number x number" compare numerically: "80 x 200"
                        // sorts before "90 x 190" on the first number, and "80 x 190" before "80 x
                        // 200" on the second; whitespace around the x is required, so "80x200"
                        // falls back to a name comparison.
                        Match r1 = Regex.Match(xx[i].Name, "(\\d+)\\s+[xX]\\s+(\\d+)");
                        int.TryParse(r1.Groups[1].Value, out int a1);
                        int.TryParse(r1.Groups[2].Value, out int a2);
                        
                        Match r2 = Regex.Match(yy[i].Name, "(\\d+)\\s+[xX]\\s+(\\d+)");
                        int.TryParse(r2.Groups[1].Value, out int b1);
                        int.TryParse(r2.Groups[2].Value, out int b2);

                        if (a1 != b1) return a1.CompareTo(b1);
                        return a2.CompareTo(b2);
                   }
                   // Otherwise the two property names are compared as strings.
                   return xx[i].Name.CompareTo(yy[i].Name);
               }
               return 0;
           });

            // Each combination becomes one line: the bold product name, the lowercased category
            // name, then a "Group: Value" pair for each of its properties.
            foreach ( var c in ll)
            {
                tb.Inlines.Add(new Run { Text = prefix, FontSize = 16, FontWeight = FontWeights.Bold });

                if(Vm.SelectedProductTypeEx is ExtendedComboEntry cec && cec.Data is ProductCategory pc)
                {
                    tb.Inlines.Add(new Run { Text = pc.Name?.ToLower() + " ", FontSize = 16 });                 
                }

                foreach (var cc in c.ToList())
                {
                    tb.Inlines.Add(new Run { FontSize = 12, FontStyle = FontStyles.Italic, FontWeight = FontWeights.DemiBold, Text = cc?.Group?.Name });
                    tb.Inlines.Add(new Run { FontSize = 12, Text = ": " });
                    tb.Inlines.Add(new Run { FontSize = 12, Text = cc?.Name + "  " });
                }

                tb.Inlines.Add(new Run { Text = "\n" });
            }

          
            var ProductReviewModal = new ProductReviewModal(tb);
            var opened = ProductReviewModal.ShowDialog();
            // Only an explicit false result stops here; true or null continues to the save.
            if (opened == false)
            {
                return;
            }

            if ( Vm.SelectedProductTypeEx is ExtendedComboEntry cec1 && cec1.Data is ProductCategory pc1)
            {
                selectedCategory = pc1;
            }
            // Nothing is written unless the selected entry is a real category.
            if( selectedCategory is ProductCategory)
            {

                Helpers.DbAction(db =>
                {
                    List<FabricCategoryItem> fis = new List<FabricCategoryItem>();
                    if (Vm.FabricCategoryItems != null && Vm.FabricCategoryItems.Count > 0)
                    {
                        // Only each fabric entry's Name is copied into the stored items.
                        foreach (var i in Vm.FabricCategoryItems)
                        {
                            fis.Add(new FabricCategoryItem { Name = i.Name });
                        }
                    }
                    var baseProduct = new BaseProduct { FabricCount = Vm.FabricCount, FabricCategoryItems = fis };

                    // A single BaseProduct is shared by every variant created below.
                    db.BaseProducts.Add(baseProduct);

                    // The unsorted cross product is stored here, so saved order follows
                    // CrossProduct rather than the preview's order.
                    foreach ( var c in cross)
                    {
                        if( c != null)
                        {
                            List<ProductProperty> dbItems = new List<ProductProperty>();
                            foreach (var crossedItem in c)
                            {
                                // Properties are read again by Id through this context, so each
                                // variant links to rows tracked by the context that saves it.
                                dbItems.Add(db.ProductProperties.FirstOrDefault(x => x.Id == crossedItem.Id));
                            }
                        
                            var productEx2 = new ProductEx2 {
                                BaseProduct = baseProduct,
                                Name = Vm.ProductName,
                                ProductCategory = db.ProductCategories.FirstOrDefault(x => x.Id == selectedCategory.Id),
                                ProductProperties = dbItems
                            };
                            db.ProductExs.Add(productEx2);
                        }
                    }

                    // The base product and all variants are written together in one call.
                    db.SaveChanges();

                }, null, false);

                // After saving, the main content switches to the product list.
                ProductList productList = new ProductList();

                MainWindow.SetContent(productList.Vm, productList.ProductListGrid, null);
            }

        }

        /// <summary>
        /// Leaves without saving and shows the product list.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            ProductList productList = new ProductList();

            MainWindow.SetContent(productList.Vm, productList.ProductListGrid, null);
        }

        /// <summary>
        /// Resizes the fabric entry list to the chosen count: going from 1 to 3 appends entries
        /// labelled "2. szövet neve" and "3. szövet neve", while going from 3 to 1 removes entries
        /// from the end.
        /// </summary>
        private void FabricCount_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems[0] is int count)
            {
                if (Vm.FabricCategoryItems == null || Vm.FabricCategoryItems.Count == count)
                {
                    return;
                }
                if (count > Vm.FabricCategoryItems?.Count)
                {
                    while (count > Vm.FabricCategoryItems?.Count)
                    {
                        Vm.FabricCategoryItems?.Add(new ViewModel.FabricCategoryEntry { Label = $"{Vm.FabricCategoryItems?.Count + 1}. szövet neve" });
                    }
                }
                else
                {
                    while (count != Vm.FabricCategoryItems?.Count)
                    {
                        Vm.FabricCategoryItems?.RemoveAt(Vm.FabricCategoryItems.Count - 1);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the properties heading from the typed product name and the selected type's
        /// text; with no type selected, that part is left empty.
        /// </summary>
        private void TbText_TextChanged(object sender, TextChangedEventArgs e)
        {
            Vm.PropLabelText = $"A létrehozandó " +
                    $"{ (sender as TextBox).Text } " +
                    $"{ (Vm.SelectedProductTypeEx != null ? (Vm.SelectedProductTypeEx as ExtendedComboEntry).Text : "") } " +
                    $"tulajdonságainak megadása";
        }
    }
}
