/*
 * Lets the user pick one or more product variants from the database and passes them back to the
 * calling screen through SelectionResult. The constructor loads the categories, one list entry per
 * product name and category, and every variant whose base product exists and is not deleted. Later
 * choices never query again; they only replace the filters on the default collection views of
 * cbProducts and icVariants. Choosing a category narrows the product list, and choosing a product
 * rebuilds the property checkbox groups, which feed ProductProps through ClickCommand. Those
 * choices, and typing in the search box, rerun SetFilter; Cancel, OK and double-click then call
 * Back.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Dravovel.Db;
using Dravovel.Models;
using Dravovel.Supplementary;

namespace Dravovel.Modals
{
    /// <summary>
    /// Interaction logic for AddProductModal.xaml
    /// </summary>
    public partial class AddProductModal : Window
    {
        /// <summary>
        /// Screen and grid that Back hands to MainWindow.SetContent when the modal closes.
        /// </summary>
        private object callerObject = null;
        private Grid callerGrid = null;

        /// <summary>
        /// One entry in the product list: a product name within one category, with the union of the
        /// properties of all its variants.
        /// </summary>
        public class ProductEntry
        {
            public ProductCategory Category { get; set; }
            public string Name { get; set; }
            public ObservableCollection<VariantEntry> Variants { get; set; }
            public List<ProductProperty> ProductProperties { get; set; }
        }

        /// <summary>
        /// One ProductEx row as shown in the variant list; Name is the display text built in
        /// LoadProductVariants, ProductProperties are ordered by group priority, and IsSelected is
        /// read by YesClick.
        /// </summary>
        public class VariantEntry
        {
            public string Name { get; set; }
            public List<ProductProperty> ProductProperties { get; set; }
            public ProductEx2 Product { get; set; }
            public bool IsSelected { get; set; }
        }

        /// <summary>
        /// A checkbox row in a property group; ClickCommand adds or removes its ProductProperty
        /// from ProductProps depending on IsChecked.
        /// </summary>
        public class PropItem
        {
            public ProductProperty ProductProperty { get; set; }
            public bool IsChecked { get; set; }
        }

        public class ViewModel : BaseViewModel
        {
            public ObservableCollection<ProductCategory> ProductTypes { get; set; }
            public ObservableCollection<ProductEntry> Products { get; set; }
            /// <summary>
            /// Holds every variant loaded at construction; narrowing happens only through the view
            /// filter set in SetFilter, never by reloading this collection.
            /// </summary>
            public ObservableCollection<VariantEntry> ProductVariants { get; set; }

            ObservableCollection<GroupItem> _Groups = new ObservableCollection<GroupItem>();
            /// <summary>
            /// The setter raises no change notification; the Groups notification comes from the
            /// SelectedProductType and ProductProps setters instead.
            /// </summary>
            public ObservableCollection<GroupItem> Groups { get => _Groups; set => _Groups = value; }

            Dictionary<int, ObservableCollection<CheckComboEntry>> _List = new Dictionary<int, ObservableCollection<CheckComboEntry>>();
            /// <summary>
            /// Cleared together with Groups whenever a product's property groups are rebuilt.
            /// </summary>
            public Dictionary<int, ObservableCollection<CheckComboEntry>> List { get => _List; set => _List = value; }

            string _Search;
            /// <summary>
            /// Changing it does not refilter by itself; SetFilter runs from the text box's KeyUp
            /// handler.
            /// </summary>
            public string Search
            {
                get => _Search; set
                {
                    _Search = value;
                    OnPropertyChanged("Search");
                }
            }

            ProductCategory _SelectedProductType;
            public ProductCategory SelectedProductType
            {
                get => _SelectedProductType; set
                {
                    _SelectedProductType = value;
                    OnPropertyChanged("SelectedProductType");
                    OnPropertyChanged("Groups");
                }
            }

            ProductEntry _SelectedProduct;
            public ProductEntry SelectedProduct
            {
                get => _SelectedProduct; set
                {
                    _SelectedProduct = value;
                    OnPropertyChanged("SelectedProduct");
                }
            }
            HashSet<ProductProperty> _ProductProps;
            /// <summary>
            /// Properties the user has checked; as a HashSet, checking the same property twice
            /// keeps one copy.
            /// </summary>
            public HashSet<ProductProperty> ProductProps
            {
                get => _ProductProps; set
                {
                    _ProductProps = value;
                    OnPropertyChanged("ProductProps");
                    OnPropertyChanged("Groups");
                }
            }

            public ClickCommand clickCommand { get; set; } = new ClickCommand();

            public class GroupItem
            {
                public string Label { get; set; }
                public List<PropItem> Data { get; set; }
            }
        }

        public ViewModel Vm { get; set; }

        /// <summary>
        /// Null after Cancel; otherwise the list chosen by OK or double-click, which may be empty.
        /// </summary>
        public List<VariantEntry> SelectionResult { get; set; }
        public AddProductModal(object callerObject, Grid callerGrid)
        {
            this.callerGrid = callerGrid;
            this.callerObject = callerObject;
            InitializeComponent();

            Vm = new ViewModel() { ProductVariants = new ObservableCollection<VariantEntry>() };

            Helpers.DbAction(db =>
            {
                Vm.ProductTypes = new ObservableCollection<ProductCategory>(db.ProductCategories.AsNoTracking().OrderBy(o => o.Name).ToList());
                // The "--" sentinel with Id -1 sits at the top; SetFilter treats a selected type
                // with Id -1 as no category limit.
                Vm.ProductTypes.Insert(0, new ProductCategory() { Id = -1, Name = "--" });
                Vm.Products = new ObservableCollection<ProductEntry>();

                // Rows whose category name ends in eight digits are dropped client-side, after
                // AsEnumerable, because Regex cannot be translated to SQL. The result is grouped
                // by product name and category, so a name in two categories gives two entries.
                var products = db.ProductExs
                    .Include(i => i.BaseProduct)
                        .ThenInclude(t => t.FabricCategoryItems)
                    .Include(i => i.ProductCategory)
                        .ThenInclude(i => i.Properties)
                    .Include(i => i.ProductProperties)
                        .ThenInclude(t => t.Group)
                            .ThenInclude(t => t.ProductProperties)
                    .Include(i => i.PriceRecords)
                    .AsEnumerable()
                    .Where(w => Regex.Matches(w.ProductCategory.Name, @"^.*\d{8}$").Count == 0)
                    .GroupBy(g => new ProductEntry()
                    {
                        Name = g.Name,
                        Category = g.ProductCategory,
                    })
                    .SelectMany(s => s)
                    .GroupBy(g => (g.Name, g.ProductCategory.Id))
                    .ToList();

                // Each group holds the variants sharing one name and category id; their properties
                // are merged into one set so the product's checkbox groups cover every variant.
                foreach (var product in products)
                {
                    var productName = product.Key.Name;

                    HashSet<ProductProperty> properties = new HashSet<ProductProperty>();
                    var props = product.Select(x => x.ProductProperties).ToList();
                    foreach (var lst in props)
                    {
                        foreach (var v in lst)
                        {
                            properties.Add(v);
                        }
                    }
                    // The category comes from the first variant; every variant in the group has
                    // the same category id.
                    var productDetails = product.FirstOrDefault();
                    if (productDetails != null)
                    {
                        {
                            Vm.Products.Add(new ProductEntry()
                            {
                                Name = productName,
                                Category = productDetails.ProductCategory,
                                ProductProperties = properties.ToList(),
                            });
                        }
                    }
                }
                // The sentinel's category Id of -1 lets it pass the product-list filter in
                // CategorySelectionChanged for any selected type, and SetFilter skips the product
                // check when it is selected.
                Vm.Products.Insert(0, new ProductEntry() { Name = "--", Category = new ProductCategory() { Name = "--", Id = -1 } });
            });


            // SelectedProduct is still null here, so the variants of every product are loaded.
            LoadProductVariants();
            MenuGrids.GroupSourceConverterEx.setParent(this);

            // Execute calls back into this window and adds to ProductProps directly, so both must
            // be set before any checkbox fires.
            Vm.clickCommand.parentClass = this;
            Vm.ProductProps = new HashSet<ProductProperty>();
            SelectionResult = new List<VariantEntry>();
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            // Null tells a cancel apart from OK with nothing selected, which leaves an empty list.
            SelectionResult = null;
            Back();
        }

        private void ProductSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // LoadPropertyGroups clears the checked properties, so the filter applied next sees
            // none checked.
            LoadPropertyGroups();
            SetFilter();
        }

        private void CategorySelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ICollectionView view = CollectionViewSource.GetDefaultView(cbProducts.ItemsSource);
            // Only products of the selected type pass, plus the "--" entry with category Id -1.
            // When the "--" type is selected its Id is also -1, so only the "--" product remains;
            // with no type selected nothing passes.
            view.Filter = product =>
                {
                    if (product is ProductEntry entry)
                    {
                        if (entry.Category != null && Vm.SelectedProductType != null)
                        {
                            if (entry.Category.Id == -1 || entry.Category.Id == Vm.SelectedProductType.Id)
                            {
                                return true;
                            }
                        }
                    }

                    return false;
                };

            // The checked values belonged to the old product's checkboxes, which go.
            Vm.ProductProps?.Clear();
            SetFilter();

            // Groups are emptied here because LoadPropertyGroups returns without clearing anything
            // when no product is selected.
            Vm.SelectedProduct = null;
            Vm.Groups?.Clear();
        }

        /// <summary>
        /// Fills ProductVariants from the database for the selected product, or for all products
        /// when none is selected, leaving out variants whose base product is missing or deleted.
        /// Each variant gets a display name and its properties in group-priority order. The list is
        /// then sorted so variants of one base product follow their property values.
        /// </summary>
        private void LoadProductVariants()
        {
            if (Vm == null || Vm.ProductVariants == null)
                return;

            Vm.ProductVariants.Clear();
            List<VariantEntry> sorted = new List<VariantEntry>();
            Helpers.DbAction(db =>
            {
                var productExes = db.ProductExs
                    .Include(i => i.BaseProduct)
                        .ThenInclude(t => t.FabricCategoryItems)
                    .Include(i => i.ProductCategory)
                        .ThenInclude(i => i.Properties)
                    .Include(i => i.ProductProperties)
                    .Include(i => i.PriceRecords)
                    .Where(x => Vm.SelectedProduct == null || x.Name.Equals(Vm.SelectedProduct.Name) && x.ProductCategory.Id == Vm.SelectedProduct.Category.Id)
                    .Where(w => w.BaseProduct != null && !w.BaseProduct.IsDeleted)
                    .OrderBy(o => o.Name).ToList();

                // sb and prods are reused for each variant and cleared at the end of the loop;
                // ToList copies prods, so the clearing does not empty entries already built.
                StringBuilder sb = new StringBuilder();
                List<ProductProperty> prods = new List<ProductProperty>();
                foreach (var product in productExes)
                {
                    // For a variant Sofa in category Beds with Size "120 x 200" and Color "Red",
                    // Size having the lower Priority, the name becomes "Sofa beds  Size:120 x 200;
                    // Color:Red; ".
                    sb.Append(product.Name + " " + product.ProductCategory.Name.ToLower() + "  ");
                    // Properties with no group sort first with priority -1; they stay in the
                    // property list but are left out of the display name.
                    foreach (var v in product.ProductProperties.OrderBy(o => o?.Group?.Priority ?? -1))
                    {
                        prods.Add(v);
                        if (v?.Group?.Name != null)
                        {
                            sb.Append(v?.Group?.Name).Append(":").Append(v?.Name).Append("; ");
                        }
                    }

                    sorted.Add(new VariantEntry()
                    {
                        Name = sb.ToString(),
                        ProductProperties = prods.ToList(),
                        Product = product,
                    });

                    sb.Clear();
                    prods.Clear();
                }
            });

            // Variants of different base products order by product name alone. Variants of one
            // base product are compared pairwise in priority order: pairs with the same Id are
            // skipped and the first differing pair decides. If one list runs out first the two
            // compare equal, and since List.Sort is not stable, equal entries may come out in any
            // relative order.
            sorted.Sort((x, y) =>
            {
                // BaseProduct is not null here because the query dropped variants without one.
                if (x.Product.BaseProduct.Id != y.Product.BaseProduct.Id)
                    return x.Product.Name.CompareTo(y.Product.Name);

                var lstAtoSort = x.ProductProperties;
                var lstBtoSort = y.ProductProperties;

                for (int i = 0, j = 0; i < lstAtoSort.Count && j < lstBtoSort.Count; i++, j++)
                {
                    if (lstAtoSort[i].Id == lstBtoSort[j].Id)
                    {
                        continue;
                    }
                    // Two "N x M" names compare by their numbers; any other pair by name. For
                    // example "120 x 200" against "90 x 200" compares 120 with 90 first,
                    // then 200 with 200 only when the first numbers tie.
                    if (Regex.IsMatch(lstAtoSort[i].Name, @"\d+\s+[xX]\s+\d+") && Regex.IsMatch(lstBtoSort[j].Name, @"\d+\s+[xX]\s+\d+"))
                    {
                        var groupA = Regex.Match(lstAtoSort[i].Name, @"(\d+)\s+[xX]\s+(\d+)");
                        // Both patterns matched, so each group holds digits; TryParse fails,
                        // leaving 0, only when the digits overflow int.
                        int.TryParse(groupA.Groups[1].Value, out var ai);
                        int.TryParse(groupA.Groups[2].Value, out var aj);
                        var groupB = Regex.Match(lstBtoSort[j].Name, @"(\d+)\s+[xX]\s+(\d+)");
                        int.TryParse(groupB.Groups[1].Value, out var bi);
                        int.TryParse(groupB.Groups[2].Value, out var bj);

                        if (ai != bi)
                            return ai.CompareTo(bi);
                        return aj.CompareTo(bj);
                    }
                    // The comparison is culture-sensitive string comparison, so a size against a
                    // colour name is compared as text.
                    return lstAtoSort[i].Name.CompareTo(lstBtoSort[j].Name);
                }
                return 0;
            });

            // Items go into the existing collection one by one, so the view and its filter bound
            // to it stay in place and see each Add.
            foreach (var product in sorted)
            {
                Vm.ProductVariants.Add(product);
            }
        }

        /// <summary>
        /// Builds one checkbox group per property group found among the selected product's
        /// properties, all unchecked. Clearing ProductProps here means the previous product's
        /// checks no longer filter the variants.
        /// </summary>
        private void LoadPropertyGroups()
        {
            if (Vm == null || Vm.SelectedProduct == null)
                return;

            Vm.Groups?.Clear();
            Vm.List?.Clear();
            Vm.ProductProps?.Clear();

            var properties = Vm.SelectedProduct.ProductProperties;

            // Groups come out ordered by priority. Distinct runs after OrderBy, and the
            // LINQ-to-Objects Distinct keeps the first occurrence, so priority order is preserved.
            // A property with no group has no group to list.
            if (properties?.Select(s => s.Group)
                .Where(g => g != null)
                .OrderBy(o => o.Priority)
                .Distinct()
                .ToList() is List<ProductPropertyGroup> groups)
                foreach (var group in groups)
                {
                    List<PropItem> array = new List<PropItem>();
                    // group.ProductProperties lists every property of the group; Contains keeps
                    // only those some variant of this product has, so sizes no variant carries get
                    // no checkbox.
                    foreach (var prop in group.ProductProperties.Where(x => properties.Contains(x)).ToList())
                    {
                        array.Add(new PropItem()
                        {
                            ProductProperty = prop,
                            IsChecked = false,
                        });
                    }
                    Vm.Groups?.Add(new ViewModel.GroupItem() { Label = group.Name, Data = array });
                }
        }

        /// <summary>
        /// Replaces the filter on the variant list's default view with one built from the current
        /// category, product, checked properties and search text. Assigning Filter makes the view
        /// test every item again.
        /// </summary>
        private void SetFilter()
        {
            if (CollectionViewSource.GetDefaultView(icVariants.ItemsSource) is ICollectionView view)
            {
                // Groups holding at least one checked property; only a variant's properties in
                // these groups are tested below.
                HashSet<ProductPropertyGroup> propGroups = new HashSet<ProductPropertyGroup>();
                if (Vm.ProductProps != null)
                {
                    foreach (var prop in Vm.ProductProps)
                    {
                        propGroups.Add(prop.Group);
                    }
                }
                view.Filter = product =>
                {
                    if (product is VariantEntry entry)
                    {
                        // A selected type with Id -1 is the "--" entry and imposes no category
                        // limit.
                        if (Vm.SelectedProductType != null && Vm.SelectedProductType.Id != -1 && entry.Product.ProductCategory.Id != Vm.SelectedProductType.Id)
                            return false;

                        // The "--" product, with category Id -1, lets every product through.
                        if (Vm.SelectedProduct != null)
                            if (Vm.SelectedProduct?.Category?.Id != -1 && (!Vm.SelectedProduct.Name.Equals(entry.Product.Name) || Vm.SelectedProduct.Category.Id != entry.Product.ProductCategory.Id))
                                return false;

                        // With nothing checked and a search under two characters every variant in
                        // scope passes. A null Search makes this comparison false, but the later
                        // steps then also return true.
                        if ((Vm.ProductProps == null || Vm.ProductProps.Count == 0) && Vm.Search?.Length < 2)
                            return true;

                        // Within a checked group the checked values are alternatives; across
                        // groups all must hold. With Red and Blue checked under Color and "90 x
                        // 200" under Size, a Red "120 x 200" variant fails on Size and a Blue "90
                        // x 200" one passes. A variant with no Size property is not rejected by
                        // Size.
                        foreach (var prop in entry.ProductProperties)
                        {
                            var matchingGroup = propGroups.FirstOrDefault(x => x != null && prop != null && prop.Group != null && x.Id == prop.Group.Id);
                            if (matchingGroup != null)
                                if (Vm.ProductProps.Count(x => x.Id == prop.Id) == 0)
                                    return false;
                        }

                        if (Vm.Search == null || Vm.Search.Length < 2)
                        {
                            return true;
                        }

                        // Only a comma splits the search. The first run of two or more word
                        // characters must occur in the product name, and the optional second term
                        // in a property's name or its group's name, both compared in lower case.
                        // "sofa,red" keeps Sofa variants with a property or group containing
                        // "red"; "sofa red" yields no second term and matches on "sofa" alone.
                        var regex = new Regex(@"(\w{2,}),?(\w{2,})?");
                        var match = regex.Match(Vm.Search);
                        if (match.Success)
                        {
                            string category = match.Groups[1].Value.ToLower();
                            if (entry.Product != null && entry.Product.Name != null && !entry.Product.Name.ToLower().Contains(category))
                                return false;

                            string propVal = match.Groups[2].Value.ToLower();
                            if (propVal != null && propVal.Length > 0)
                            {
                                foreach (var prop in entry.ProductProperties)
                                {
                                    // A property with no group is matched by its own name only.
                                    if (prop.Group?.Name.ToLower().Contains(propVal) == true)
                                        return true;
                                    if (prop.Name.ToLower().Contains(propVal))
                                        return true;
                                }
                            }
                            else
                            {
                                // With no second term, the name match alone decides.
                                return true;
                            }

                            return false;
                        }

                        // A search with no two adjacent word characters, such as "a b", filters
                        // nothing.
                        return true;
                    }

                    return false;
                };
            }
        }

        /// <summary>
        /// Cancel, OK and double-click all leave through here, handing the stored caller object and
        /// grid to MainWindow.SetContent.
        /// </summary>
        private void Back()
        {
            MainWindow.SetContent(callerObject, callerGrid);
        }

        private void icVariants_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (sender is ListView view)
            {
                // The earlier result is replaced even when the double-click lands on no variant;
                // the modal then stays open with an empty result.
                SelectionResult = new List<VariantEntry>();
                if (view.SelectedItem is VariantEntry v)
                {
                    SelectionResult.Add(v);
                    Back();
                }
            }
        }

        private void YesClick(object sender, RoutedEventArgs e)
        {
            SelectionResult = new List<VariantEntry>();
            // Reads IsSelected from the full collection, not the filtered view, so variants
            // checked and then hidden by a later filter are returned too.
            var selectedItems = Vm.ProductVariants.Where(x => x.IsSelected).ToList();
            foreach (var item in selectedItems)
            {
                SelectionResult.Add(item);
            }

            Back();
        }

        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Refilters on every key release; the search only takes effect from two characters on.
            SetFilter();
        }

        /// <summary>
        /// Command bound to the property checkboxes; CanExecute is always true.
        /// </summary>
        public class ClickCommand : ICommand
        {
            public event EventHandler CanExecuteChanged;

            public AddProductModal parentClass;

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                // IsChecked is read as it stands when the command runs, and the set is updated to
                // match; adding a property already present or removing an absent one changes
                // nothing.
                if (parameter is PropItem property)
                {
                    if (property.IsChecked)
                    {
                        parentClass.Vm.ProductProps.Add(property.ProductProperty);
                    }
                    else
                    {
                        parentClass.Vm.ProductProps.Remove(property.ProductProperty);
                    }

                    // The filter is rebuilt because the set of checked groups is captured when
                    // SetFilter runs, not when the filter is evaluated.
                    parentClass.SetFilter();
                }
            }
        }
    }
}
