/*
 * Builds the window for entering a new product. It loads product categories, sizes, materials and
 * a material-category tree from the database into a ViewModel, lets the user add part rows and
 * pick sizes and materials, and saves everything as one Product with its parts and per-size
 * quantities. Each checked size becomes a DataGrid column whose cells bind to Quantities[i] of
 * every PartEntry, where i is the size's position in addedSizes. AddColumn, RemoveColumn,
 * AddPart_Click and CopyProduct_Click all keep each part's Quantities the same length as
 * addedSizes. The nested ClickCommand, wired up by the constructor, turns size check changes into
 * AddColumn and RemoveColumn calls, and NewProductSave_Click writes the Product, its ProductParts
 * and one ProductPartSize per part and size in one SaveChanges.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.EntityFrameworkCore;
using Dravovel.Db;
using Dravovel.Modals;
using Dravovel.Models;
using Dravovel.Supplementary;
using MessageBox = System.Windows.MessageBox;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Interaction logic for NewProduct.xaml
    /// </summary>
    public partial class NewProduct : Window
    {
        /// <summary>
        /// Created inside the constructor's DbAction callback and bound to by the XAML; the
        /// constructor reads it right after that call returns.
        /// </summary>
        public ViewModel Vm { get; set; }
        private RoutedEventHandler handler;
        /// <summary>
        /// Id of the ProductCategory whose property groups LoadPropertyGroups reads. It starts at 0
        /// and is assigned only by ExtendedComboBox_SelectionChanged; the value -1 makes
        /// LoadPropertyGroups return without loading.
        /// </summary>
        private int SelectedCategoryId;
        /// <summary>
        /// Grid whose cell edit is in progress, set by dgProductParts_BeginningEdit. A tree
        /// double-click applies to that grid's selected part only while this is set.
        /// </summary>
        private DataGrid? editedGrid;
        /// <summary>
        /// Type of the last product copied with CopyProduct_Click. It stays set for later saves
        /// until another copy replaces it, and it is the only source of the saved Product.Type.
        /// </summary>
        private ProductType? copiedType;

        /// <summary>
        /// One entry of Vm.Groups: Label is the property group's name and Data its Id, which is
        /// also the key into Vm.List.
        /// </summary>
        public class GroupItem
        {
            public string? Label { get; set; }
            public object? Data { get; set; }
        }

        /// <summary>
        /// Command behind the size check list; Execute gets the toggled CheckComboEntry, whose
        /// IsChecked already holds the new state. Being nested, it can call the window's private
        /// AddColumn and RemoveColumn through parentClass, which the constructor sets.
        /// </summary>
        public class ClickCommand : System.Windows.Input.ICommand
        {
            public NewProduct? parentClass;

            public event EventHandler? CanExecuteChanged;

            public bool CanExecute(object? parameter)
            {
                return true;
            }

            public void Execute(object? parameter)
            {
                var cb = parameter as CheckComboEntry;
                if (cb == null)
                {
                    return;
                }

                if (cb.IsChecked == true)
                {
                    Helpers.DbAction((db) =>
                    {
                        // The size is read fresh from the database by SizeId, so the new column
                        // and addedSizes hold that entity.
                        var size = db.ProductSizes.Where(x => x.Id == cb.SizeId).FirstOrDefault();
                        parentClass?.AddColumn(size);
                    });
                }
                else
                {
                    // Unchecking a size removes its column, its addedSizes entry and its row on
                    // every part, so Quantities and addedSizes stay in step.
                    foreach (var column in parentClass.dgProductParts.Columns)
                    {
                        // The ProductSize that AddColumn stored on the column is the same instance
                        // it put into addedSizes, which is how RemoveColumn finds its index.
                        var dd = column.GetValue(Attached.ButtonDataProperty);
                        if (dd is ProductSize ps1)
                        {
                            if (ps1.Id == cb.SizeId)
                            {
                                parentClass.RemoveColumn(ps1);
                                break;
                            }
                        }
                    }
                    // RemoveColumn refreshes the text as well; this call also covers the case
                    // where no column matched.
                    parentClass.updateSizeText();
                }
            }
        }

        /// <summary>
        /// The first entry of ProductTypes and of ProductSizes carries only Text; the type
        /// selection handlers ignore an entry without a ProductCategory in Data.
        /// </summary>
        public NewProduct()
        {
            InitializeComponent();

            Helpers.DbAction((db) =>
            {
                Vm = new()
                {
                    ProductNames = db.Products.OrderBy(o => o.Name).ToList(),
                    Materials = new ObservableCollection<Material>(
                                db.Materials.Where(w => true).Include(i => i.MaterialCategory)),
                    PropsVisibility = false,
                    TreeItems = new(),
                };

                // One top-level tree node per material category, holding the category itself in
                // Category.
                foreach (var f in db.MaterialCategories.Where(w => true))
                {
                    Vm.TreeItems.Add(new()
                    {
                        Title = f.Name,
                        Category = f
                    });
                }

                // Materials become child nodes with Category null, which is how
                // TreeViewItem_MouseDoubleClick tells a material from a category. A material whose
                // category NumId matches no node is left out of the tree.
                foreach (var m in db.Materials.Where(w => true).Include(i => i.MaterialCategory))
                {
                    var p = Vm.TreeItems.FirstOrDefault(w => w?.Category?.NumId == m?.MaterialCategory?.NumId);
                    if (p != null)
                    {
                        p.Items.Add(new TreeItem()
                        {
                            Title = m.Name,
                            Category = null,
                        });
                    }
                }

                Vm.ProductTypes = new();
                Vm.ProductTypes.Add(new()
                {
                    Text = "Új terméktípus hozzáadása...",
                });

                foreach (var p in db.ProductCategories.OrderBy(o => o.Name))
                {
                    Vm.ProductTypes.Add(new()
                    {
                        Text = p.Name,
                        Data = p,
                    });
                }

                Vm.ProductSizes = new();
                Vm.ProductSizes.Add(new()
                {
                    Text = "Új méret hozzáadása...",
                });

                foreach (var s in db.ProductSizes)
                {
                    Vm.ProductSizes.Add(new()
                    {
                        IsChecked = false,
                        Text = s.FullSize,
                        SizeId = s.Id,
                    });
                }

                // Placeholder with Id 0 at the head of the material list; the save treats Id 0
                // like no material and stores null.
                Material mt = new Material { Id = 0, Name = "---" };
                Vm.Materials.Insert(0, mt);
            });
            // Must come after the DbAction, since Vm only exists once it has run; without it
            // ClickCommand.Execute has no window to add columns to.
            this.Vm.clickCommand.parentClass = this;
            NewProductGroupSourceConverter.setParent(this);
        }

        /// <summary>
        /// Reacts only when the selected type entry carries a ProductCategory, so the add-new entry
        /// is ignored.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Vm.SelectedProductTypeEx is ExtendedComboEntry ee)
            {
                var p = ee.Data as ProductCategory;
                if (p != null)
                {
                    LoadPropertyGroups(p.Id);
                }
            }
        }

        /// <summary>
        /// Sizes that have a column in dgProductParts, in column order. Position i here is the
        /// index of that size's Row in every PartEntry.Quantities and in the cell binding path, and
        /// the save pairs Quantities[i] with addedSizes[i].
        /// </summary>
        private List<ProductSize> addedSizes = new();

        /// <summary>
        /// A new part gets one zero Row per size already added, so every bound Quantities[i] path
        /// resolves; sizes checked later are padded in by AddColumn.
        /// </summary>
        private void AddPart_Click(object sender, RoutedEventArgs e)
        {
            var part = new PartEntry()
            {
                Name = "",
                ShortName = "",

                Quantities = new ObservableCollection<Row>(),
            };

            for (int i = 0; i < addedSizes.Count; i++)
            {
                part.Quantities.Add(new Row()
                {
                    Quantity = 0,
                });
            }
            Vm.Parts.Add(part);
        }

        private void NewProductSave_Click(object sender, RoutedEventArgs e)
        {
            // Revalidation runs first so that HasErrors reflects the current input, for example an
            // empty Name, before anything is written.
            var _ = MainWindow.RevalidateElements(NewProductGrid);
            if (!Vm.HasErrors)
            {
                bool success = false;
                Product? saved = null;
                try
                {
                    Helpers.DbAction((db) =>
                    {
                        List<ProductPart> parts = new();
                        List<ProductSize> sizes = new();

                        foreach (var part in Vm.Parts)
                        {
                            // TryParse uses the current culture and allows group separators. Text
                            // that does not parse, empty text included, leaves price at 0, and the
                            // part is still saved.
                            decimal.TryParse(part.UnitPrice, out decimal price);
                            var prodPart = new ProductPart
                            {
                                Name = part.Name,
                                ShortName = part.ShortName,
                                UnitPrice = price,
                            };
                            // Reloading the material by Id makes the part reference an entity
                            // tracked by this context rather than one from the constructor's
                            // query.
                            if (part.SelectedMaterial != null && part.SelectedMaterial.Id != 0)
                            {
                                prodPart.Material = db.Materials.FirstOrDefault(x => x.Id == part.SelectedMaterial.Id);
                            }
                            else
                            {
                                prodPart.Material = null;
                            }

                            parts.Add(prodPart);

                            // One ProductPartSize per part and size column: with 2 parts and 3
                            // sizes the loop adds 6 rows, while sizes collects the 3 distinct
                            // sizes for Product.ProductSizes.
                            for (int i = 0; i < part.Quantities.Count; i++)
                            {
                                var pps = new ProductPartSize();
                                pps.ProductPart = prodPart;
                                // Index i pairs this Row with addedSizes[i], which holds only
                                // while Quantities and addedSizes keep the same order and length.
                                pps.ProductSize = db.ProductSizes.Where(x => x.Id == addedSizes[i].Id).FirstOrDefault();
                                pps.Quantity = part.Quantities[i].Quantity;
                                // Within one context, a tracking query returns the same entity
                                // instance for the same key, so Contains drops the repeated
                                // lookups made for each later part.
                                if (!sizes.Contains(pps.ProductSize))
                                {
                                    sizes.Add(pps.ProductSize);
                                }
                                db.ProductPartSizes.Add(pps);
                            }
                        }
                        var prod = new Product
                        {
                            Name = Vm.Name,
                            ProductParts = parts,
                            Prop1 = Vm.SelectedProp1 != null ? Vm.SelectedProp1.Index : -1,
                            Prop2 = Vm.SelectedProp2 != null ? Vm.SelectedProp2.Index : -1,
                            ProductSizes = sizes,
                            // The copied product's type, whose ProdType the Prop1/Prop2 lists
                            // follow, is kept.
                            Type = copiedType != null ? db.ProductTypes.Find(copiedType.Id) : null,
                            // The type chosen in the list is the product's category.
                            ProductCategory = Vm.SelectedProductTypeEx is ExtendedComboEntry { Data: ProductCategory category } ? db.ProductCategories.Find(category.Id) : null,
                        };
                        db.Products.Add(prod);
                        // One SaveChanges writes the product, its parts and the ProductPartSize
                        // rows added to the set above.
                        db.SaveChanges();
                        saved = prod;
                        success = true;
                    });
                }
                catch (Exception)
                {
                    // Any failure while building or saving only shows this message; the exception
                    // itself is not kept.
                    MessageBox.Show("Hiba az új termék hozzáadásakor");
                }

                // The view only switches to the new product's details, whose Back leads to the
                // product list, after SaveChanges returns. If anything throws inside DbAction,
                // success stays false and the form stays open with its input.
                if (success)
                {
                    var details = new ProductDetails(saved, true);
                    MainWindow.SetContent(details.Vm, details.ProductDetailsGrid);
                }
            }
        }

        private void CopyProduct_Click(object sender, RoutedEventArgs e)
        {
            // SelectedToCopy comes from ProductNames, loaded by the constructor's context, so only
            // its Id and Name are used here and the rest is reloaded.
            var prod = Vm.SelectedToCopy;
            if (prod == null)
            {
                return;
            }
            // The copied parts replace the parts already in Parts.
            Vm.Parts.Clear();
            Helpers.DbAction((db) =>
            {
                // The copy takes the source product's name, type, Prop1/Prop2 and parts, with the
                // price formatted as
                // N2 and the material matched by Id. Quantities are not copied: the copied parts
                // get a zero row for each size column already added.
                Vm.Name = prod?.Name;
                // Type is included so that its ProdType can choose the Prop1/Prop2 lists; a
                // product without a type gives null, which LoadProps turns into hidden pickers.
                var selectedProduct = db.Products.Include(i => i.Type).FirstOrDefault(x => x.Id == prod.Id);
                copiedType = selectedProduct?.Type;
                LoadProps(copiedType?.ProdType, selectedProduct);
                foreach (var part in db.ProductParts.Include(i => i.Product).Include(i => i.Material).Where(w => w.Product.Id == prod.Id))
                {
                    // N2 gives two decimals with group separators in the current culture; under
                    // en-US, for example, 1234.5 becomes 1,234.50, which the save's TryParse reads
                    // back as 1234.50. A part without a material matches no entry and gets null,
                    // not the '---' placeholder.
                    Vm.Parts.Add(new()
                    {
                        Name = part.Name,
                        ShortName = part.ShortName,
                        UnitPrice = part.UnitPrice.ToString("N2"),
                        SelectedMaterial = Vm.Materials.FirstOrDefault(i => i?.Id == part?.Material?.Id),
                        SelectedMaterialName = part.Material?.Name,
                        Quantities = new ObservableCollection<Row>(addedSizes.Select(s => new Row())),
                    });
                }
            });
        }

        /// <summary>
        /// The remove button carries its PartEntry in Tag; removing the part drops its Quantities
        /// with it, so addedSizes needs no change.
        /// </summary>
        private void RemovePart_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            if (btn == null)
            {
                return;
            }
            if (btn.Tag is PartEntry pe)
            {
                Vm.Parts.Remove(pe);
            }
        }

        /// <summary>
        /// Closing the drop-down clears the size summary that updateSizeText writes.
        /// </summary>
        private void ComboBox_DropDownClosed(object sender, EventArgs e)
        {
            var cb = sender as ComboBox;
            if (cb == null)
            {
                return;
            }
            Vm.TextWhenClosed = "";
        }

        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            var cb = sender as ComboBox;
            if (cb == null)
            {
                return;
            }
        }

        /// <summary>
        /// Joins the Size of each added size in column order with ' ; ', so sizes A and B give 'A ;
        /// B' and no sizes give an empty string.
        /// </summary>
        private void updateSizeText()
        {
            var sb = new System.Text.StringBuilder();
            foreach (var s in addedSizes)
            {
                if (sb.Length != 0 )
                {
                    sb.Append(" ; ");
                }
                sb.Append(s.Size);
            }
            Vm.TextWhenClosed = sb.ToString();
        }

        /// <summary>
        /// Builds a template column for ps whose cells bind to Quantities[ix], where ix is the
        /// number of sizes added before this one, then appends ps to addedSizes so that its
        /// position equals ix. The index is fixed into the binding path when the column is built.
        /// </summary>
        private void AddColumn(ProductSize ps)
        {
            int ix = addedSizes.Count();

            var dtTemplate = new DataTemplate();

            var stcell = new FrameworkElementFactory(typeof(StackPanel));
            stcell.SetValue(HorizontalAlignmentProperty,
                HorizontalAlignment.Stretch);

            var tbCell = new FrameworkElementFactory(typeof(TextBox));
            tbCell.SetValue(NameProperty, "txt");
            // The cell style is based on the application's DravovelInputBox style when that
            // resource exists; TryFindResource gives null otherwise.
            var resourceInput = System.Windows.Application.Current.TryFindResource("DravovelInputBox") as Style;
            var tbStyle = new Style()
            {
                TargetType = resourceInput?.TargetType,
                BasedOn = resourceInput,

            };
            // While the box is not focused, N0 shows the quantity as a whole number with group
            // separators, so 1500 shows as 1,500 under en-US; the source is written on LostFocus.
            var bind = new Binding($"Quantities[{ix}].Quantity");
            bind.StringFormat = "N0";
            bind.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            tbStyle.Setters.Add(new Setter(TextBox.TextProperty, bind));
            // IsReadOnly follows the row's PartEntry.IsEnabled, which the tree double-click sets
            // to true when a material category rather than a material was picked, so that part's
            // quantity boxes become read-only.
            var ts = new Binding("IsEnabled");
            tbStyle.Setters.Add(new Setter(TextBoxBase.IsReadOnlyProperty, ts));
            tbStyle.Setters.Add(new Setter(TextBox.MaxLengthProperty, 9));

            // While the box is focused, the trigger switches Text to G0, the value without group
            // separators, so editing starts from a plain number.
            Trigger t = new Trigger { Property = TextBox.IsFocusedProperty, Value = true };
            var bind1 = new Binding($"Quantities[{ix}].Quantity");
            bind1.StringFormat = "G0";
            bind1.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            t.Setters.Add(new Setter(TextBox.TextProperty, bind1));
            tbStyle.Triggers.Add(t);

            tbCell.SetValue(StyleProperty, tbStyle);
            stcell.AppendChild(tbCell);
            dtTemplate.VisualTree = stcell;

            var headerTemplate = new DataTemplate();
            var headerStack = new FrameworkElementFactory(typeof(StackPanel));
            headerStack.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            var headerText = new FrameworkElementFactory(typeof(TextBlock));

            headerText.SetValue(TextBlock.TextProperty, ps.FullSize);
            headerStack.AppendChild(headerText);

            headerTemplate.VisualTree = headerStack;

            var column1 = new DataGridTemplateColumn()
            {
                Header = ps.FullSize,
                 HeaderTemplate = headerTemplate,
            };

            // The attached ButtonData value tags the column with its size; ClickCommand and
            // RemoveColumn find columns by it.
            column1.SetValue(Attached.ButtonDataProperty, ps);
            column1.Width = new DataGridLength(2d, DataGridLengthUnitType.Star);
            column1.CellTemplate = dtTemplate;
            dgProductParts.Columns.Add(column1);
            addedSizes.Add(ps);
            // Parts that have no row for this size yet get a zero one.
            foreach (var part in Vm.Parts)
            {
                // Pads with zero Rows: with ix 2, a part holding 2 rows gets one more. When
                // RemoveColumn re-adds a later column, the rows already exist and nothing is
                // added.
                while (part.Quantities.Count <= ix)
                {
                    part.Quantities.Add(new Row());
                }
            }

            updateSizeText();
        }

        /// <summary>
        /// Removes a size's column and its row on every part. The columns after it bind to
        /// shifted indexes, so they are built again.
        /// </summary>
        private void RemoveColumn(ProductSize ps)
        {
            // Example with sizes A, B and C, removing B: ix is 1 and each part loses row 1, so C's
            // row moves to index 1. Later is [C], the B and C columns go, addedSizes shrinks to
            // [A], and AddColumn(C) rebinds C to Quantities[1] without padding.
            int ix = addedSizes.IndexOf(ps);
            foreach (var part in Vm.Parts)
            {
                part.Quantities.RemoveAt(ix);
            }

            var later = addedSizes.Skip(ix + 1).ToList();
            // The matching columns are collected with ToList before removal, since removing from
            // Columns while enumerating it would throw, and IndexOf is read before addedSizes is
            // trimmed.
            foreach (var column in dgProductParts.Columns.Where(c => c.GetValue(Attached.ButtonDataProperty) is ProductSize s && addedSizes.IndexOf(s) >= ix).ToList())
            {
                dgProductParts.Columns.Remove(column);
            }
            addedSizes.RemoveRange(ix, addedSizes.Count - ix);
            foreach (var size in later)
            {
                AddColumn(size);
            }
            updateSizeText();
        }

        /// <summary>
        /// Non-null while the add-size dialog is open; ProductSize_New returns early then, so a
        /// second event does not open another dialog.
        /// </summary>
        AddItemModal? addProductSizeModal = null;

        private void ProductSize_New(object sender, EventArgs e)
        {
            if (addProductSizeModal != null)
            {
                return;
            }

            addProductSizeModal = new("Adja meg a méretet");
            var addText = addProductSizeModal.ShowDialog() == true ? addProductSizeModal.GetResult() : null;
            if (addText != null)
            {
                // Exact, case-sensitive comparison of the entered text against the listed entries'
                // Text; a duplicate is not added and nothing is shown.
                var ccount = Vm.ProductSizes.Count((c) => c.Text.Equals(addText));
                if (ccount == 0)
                {
                    // FullSize and Size both get the entered text.
                    var prodsize = new ProductSize { FullSize = addText, Size = addText, };
                    Helpers.DbAction((db) =>
                    {
                        db.ProductSizes.Add(prodsize);
                        db.SaveChanges();
                    });
                    // The new entry starts unchecked, so no column is added until the user checks
                    // it. SizeId is read after SaveChanges, and ClickCommand loads the size by it.
                    var ch = new CheckComboEntry
                    {
                        Text = addText,
                        Data = prodsize,
                        SizeId = prodsize.Id,
                    };
                    Vm.ProductSizes.Add(ch);
                }
            }

            addProductSizeModal = null;
        }

        /// <summary>
        /// Same single-dialog guard as addProductSizeModal, for the product type dialog.
        /// </summary>
        AddItemModal? addProductTypeModal = null;

        private void ProductType_New(object sender, EventArgs e)
        {
            if (addProductTypeModal != null)
            {
                return;
            }

            addProductTypeModal = new("Adja meg a terméktípust");
            var addText = addProductTypeModal.ShowDialog() == true ? addProductTypeModal.GetResult() : null;
            if (addText != null)
            {
                // A new type is stored as a ProductCategory, like the listed ones, so it is
                // listed again on reopen and selecting it loads its property groups.
                var ccount = Vm.ProductTypes.Count((c) => c.Text.Equals(addText));
                if (ccount == 0)
                {
                    var prodType = new ProductCategory { Name = addText };
                    Helpers.DbAction((db) =>
                    {
                        db.ProductCategories.Add(prodType);
                        db.SaveChanges();
                    });
                    // The new entry is appended to the list but not selected.
                    var ph = new ExtendedComboEntry()
                    {
                        Text = addText,
                        Data = prodType,
                    };
                    Vm.ProductTypes.Add(ph);
                }
            }

            addProductTypeModal = null;
        }

        /// <summary>
        /// One Prop1/Prop2 choice: Index is the int saved into Product.Prop1 or Prop2, and Name is
        /// what the list shows.
        /// </summary>
        public class PropEntry
        {
            public int Index { get; set; }
            public string? Name { get; set; }
        }

        /// <summary>
        /// One quantity cell; it raises PropertyChanged so the bound TextBox updates when Quantity
        /// is set from code.
        /// </summary>
        public class Row: INotifyPropertyChanged
        {
            private decimal _Quantity;
            public decimal Quantity
            {
                get => _Quantity;
                set { _Quantity = value; OnPropertyChanged("Quantity"); }
            }

            public event PropertyChangedEventHandler? PropertyChanged;

            protected void OnPropertyChanged(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public class RowData
        {
            public ObservableCollection<Row> Data { get; set; } = new();

        }

        /// <summary>
        /// Prop1/Prop2 list the value names of a Hevero or Franciaagy type by the int that is
        /// saved; any other type hides the pickers. A copied product's own values are selected.
        /// </summary>
        private void LoadProps(ProdType? prodType, Product? copied)
        {
            // The Hevero dictionaries are re-keyed by casting their keys to int, so both pickers
            // hold the int values stored on the Product. An unmatched or null type yields two
            // empty lists.
            var (prop1, prop2) = prodType switch
            {
                ProdType.Hevero => (Dictionaries.HeveroProp1String.ToDictionary(d => (int)d.Key, d => d.Value),
                                    Dictionaries.HeveroProp2String.ToDictionary(d => (int)d.Key, d => d.Value)),
                ProdType.Franciaagy => (Dictionaries.FranciaagyProp1String,
                                        Dictionaries.FranciaagyProp2String.ToDictionary(d => (int)d.Key, d => d.Value)),
                _ => (new Dictionary<int, string>(), new Dictionary<int, string>()),
            };
            // Clearing keeps the same bound collection instances instead of replacing them.
            Vm.Prop1Strings!.Clear();
            Vm.Prop2Strings!.Clear();
            foreach (var p in prop1)
            {
                Vm.Prop1Strings.Add(new PropEntry { Index = p.Key, Name = p.Value });
            }
            foreach (var p in prop2)
            {
                Vm.Prop2Strings.Add(new PropEntry { Index = p.Key, Name = p.Value });
            }
            // With no copied product, or a value missing from the list, nothing is selected and
            // the save stores -1.
            Vm.SelectedProp1 = Vm.Prop1Strings.FirstOrDefault(p => p.Index == copied?.Prop1);
            Vm.SelectedProp2 = Vm.Prop2Strings.FirstOrDefault(p => p.Index == copied?.Prop2);
            // PropsVisibility depends on the Prop1 list only, and Prop2Visibility on the Prop2
            // list alone.
            Vm.PropsVisibility = Vm.Prop1Strings.Count > 0;
            Vm.Prop2Visibility = Vm.Prop2Strings.Count > 0;
        }

        /// <summary>
        /// Rebuilds Vm.Groups and Vm.List: each property group among the category's Properties
        /// becomes a GroupItem, and Vm.List[group Id] gets one CheckComboEntry per property of that
        /// group.
        /// </summary>
        private void LoadPropertyGroups(int productId)
        {
            if (Vm == null || SelectedCategoryId == -1)
            {
                return;
            }
            Vm.Groups?.Clear();
            Vm.List?.Clear();
            Helpers.DbAction((db) =>
            {
                // All properties are read once and then filtered per group in memory.
                var allProps = db.ProductProperties.ToList();
                // The lookup uses the stored field SelectedCategoryId, not the productId
                // argument, so callers must set the field first.
                var newType = db.ProductCategories.Include(i => i.Properties).FirstOrDefault(x => x.Id == SelectedCategoryId);
                if (newType != null)
                {
                    // A group is kept when the category's Properties collection contains it. A
                    // missing category leaves Groups and List empty after the clears above.
                    foreach (var gr in db.ProductPropertyGroups.Include(i => i.Types).Where(x => newType.Properties != null && newType.Properties.Contains(x)))
                    {
                        Vm.Groups?.Add(new() { Label = gr.Name, Data = gr.Id });
                        var itemlist = new ObservableCollection<CheckComboEntry>();
                        var groupId = gr.Id;
                        foreach (var p in allProps.Where(x => x.Group != null && x.Group.Id == groupId))
                        {
                            itemlist.Add(new()
                            {
                                Text = p.Name,
                                Data = p,
                            });
                        }
                        // Indexer assignment replaces any earlier list for the same group Id
                        // instead of throwing.
                        Vm.List[groupId] = itemlist;
                    }
                }
            });
        }

        private void ExtendedComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This is the only place SelectedCategoryId is assigned, and it happens before the
            // load.
            if (Vm?.SelectedProductTypeEx is ExtendedComboEntry ee && ee.Data is ProductCategory vt)
            {
                SelectedCategoryId = vt.Id;
                LoadPropertyGroups(vt.Id);
            }
        }

        private void ComboBox_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {

        }

        private void CheckComboBox_ExtraItemSelected(object sender, EventArgs e)
        {

        }

        private void ExtendedComboBox_ExtraItemSelected(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Applies a double-clicked tree node to the selected part of the grid being edited. A
        /// category node stores its title with a suffix, sets IsEnabled and clears
        /// SelectedMaterial, so the part is saved without a material. A material node is matched in
        /// Vm.Materials by name, with the first match winning.
        /// </summary>
        private void TreeViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (editedGrid != null)
            {
                if (editedGrid.SelectedItem is PartEntry pe)
                {
                    if (sender is TreeViewItem ti)
                    {
                        var value = ti.Header as TreeItem;
                        if (value != null)
                        {
                            pe.SelectedMaterialName = value.Title + (value.Category != null ? " [típus]":"");
                            pe.IsEnabled = value.Category != null;
                            pe.SelectedMaterial = value.Category == null ? Vm.Materials.FirstOrDefault(m => m.Name == value.Title) : null;
                        }
                    }
                }
                // The edit is committed and editedGrid cleared even when no part or node matched,
                // so a later double-click does nothing until a new edit begins.
                editedGrid.CommitEdit();
                editedGrid = null;
            }
        }

        private void dgProductParts_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            var item = sender as DataGrid;
            if (item != null)
            {
                editedGrid = item;
            }
        }

        /// <summary>
        /// Bound state for the window. The constructor fills the lists, and errors set through
        /// SetErrors make HasErrors block NewProductSave_Click.
        /// </summary>
        public class ViewModel : BaseViewModel
        {
            private string? _DefaultPrice;
            public string? DefaultPrice { get => _DefaultPrice; set { _DefaultPrice = value;  OnPropertyChanged("DefaultPrice"); } }

            private string? _Name;
            public string? Name
            {
                get => _Name;
                set
                {
                    // Name is required: the error is cleared and set again on every assignment, so
                    // an empty or null name keeps HasErrors true.
                    _Name = value;
                    ClearErrors("Name");
                    if (value == null || value.Length == 0)
                    {
                        SetErrors("Name", new List<string> { "A név megadása kötelező" });
                    }
                    OnPropertyChanged("Name");
                }
            }

            public List<Product>? ProductNames { get; set; }
            public ObservableCollection<ExtendedComboEntry>? ProductTypes { get; set; }

            public ObservableCollection<CheckComboEntry>? ProductSizes { get; set; } = new();

            private string? _PropLabel1;
            public string? PropLabel1 { get => _PropLabel1; set { _PropLabel1 = value; OnPropertyChanged("PropLabel1"); } }
            private string? _PropLabel2;
            public string? PropLabel2 { get => _PropLabel2; set { _PropLabel2 = value; OnPropertyChanged("PropLabel2"); } }

            private bool _PropsVisibility;
            public bool PropsVisibility { get => _PropsVisibility; set { _PropsVisibility = value; OnPropertyChanged("PropsVisibility"); } }
            private bool _SizeVisibility;
            public bool SizeVisibility { get => _SizeVisibility; set { _SizeVisibility = value; OnPropertyChanged("SizeVisibility"); } }

            private bool _Prop2Visibility;
            public bool Prop2Visibility { get => _Prop2Visibility; set { _Prop2Visibility = value; OnPropertyChanged("Prop2Visibility"); } }
            
            private ProductSize? _SelectedProductSize;
            public ProductSize? SelectedProductSize { get => _SelectedProductSize; set { _SelectedProductSize = value; OnPropertyChanged("SelectedProductSize"); } }
            public Product? SelectedToCopy { get; set; }

            private PropEntry? _SelectedProp1;
            public PropEntry? SelectedProp1 { get => _SelectedProp1; set { _SelectedProp1 = value; OnPropertyChanged("SelectedProp1"); } }

            private PropEntry? _SelectedProp2;
            public PropEntry? SelectedProp2 { get => _SelectedProp2; set { _SelectedProp2 = value; OnPropertyChanged("SelectedProp2"); } }

            public ObservableCollection<PropEntry>? Prop1Strings { get; set; } = new();
            public ObservableCollection<PropEntry>? Prop2Strings { get; set; } = new();

            public ObservableCollection<Material>? Materials { get; set; } = new();

            private string? _TextWhenClosed;
            public string? TextWhenClosed { get => _TextWhenClosed; set { _TextWhenClosed = value; OnPropertyChanged("TextWhenClosed"); } }

            public ObservableCollection<ProductPart>? ProductParts { get; set; } = new();

            public ObservableCollection<PartEntry> Parts { get; set; } = new();

            public ClickCommand? clickCommand { get; set; } = new();

            private object? _SelectedProductTypeEx;

            /// <summary>
            /// Any ExtendedComboEntry, the add-new entry included, shows the size area; nothing
            /// here hides it again.
            /// </summary>
            public object? SelectedProductTypeEx { get => _SelectedProductTypeEx; set { _SelectedProductTypeEx = value; ClearErrors("SelectedProductTypeEx");
                    if (value is ExtendedComboEntry)
                    {
                        SizeVisibility = true;
                    }
                    OnPropertyChanged("SelectedProductTypeEx"); } }

            private List<TreeItem>? _TreeItems;
            public List<TreeItem>? TreeItems { get => _TreeItems; set { _TreeItems = value; OnPropertyChanged("TreeItems"); } }

            public ObservableCollection<GroupItem>? Groups { get; set; } = new();
            public ObservableCollection<CheckComboEntry>? SelectedProperties { get; set; } = new();
            // key is the group id
            public Dictionary<int, ObservableCollection<CheckComboEntry>>? List { get; set; } = new();
        }

        /// <summary>
        /// One row of dgProductParts. Only SelectedMaterial and IsEnabled raise PropertyChanged;
        /// UnitPrice stays text until the save parses it, and Quantities holds one Row per column
        /// in addedSizes order.
        /// </summary>
        public class PartEntry : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler? PropertyChanged;

            protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? field = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(field));
            }

            public string? Name { get; set; }
            public string? ShortName { get; set; }

            private Material? _SelectedMaterial;
            public Material? SelectedMaterial
            {
                get => _SelectedMaterial;
                set { _SelectedMaterial = value; OnPropertyChanged("SelectedMaterial"); }
            }

            public string? UnitPrice { get; set; }

            public string? SelectedMaterialName { get; set; }

            public ObservableCollection<Row> Quantities { get; set; } = new();

            private bool _IsEnabled;
            public bool IsEnabled { get => _IsEnabled; set { _IsEnabled = value; OnPropertyChanged("IsEnabled"); } }
        }
    }
}
