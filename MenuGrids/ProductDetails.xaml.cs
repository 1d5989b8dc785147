using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Dravovel.Db;
using Dravovel.Models;
using Dravovel.Modals;
using Dravovel.Supplementary;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Interaction logic for ProductDetails.xaml
    /// </summary>
    public partial class ProductDetails : Window
    {
        /// <summary>
        /// Index of the next size column and the Quantities index its cells bind to; it only grows,
        /// starting at 0.
        /// </summary>
        int columnCount = 0;
        /// <summary>
        /// The sizes of the size columns, in column order; Save writes them and their quantities.
        /// </summary>
        private List<ProductSize> columnSizes = new List<ProductSize>();

        public ViewModel Vm;

        // Gomb kimondott nevei, hogy könnyebben kezelhetőek legyenek a többször meghívott funkciók
        private RoutedEventHandler handler;

        /// <summary>
        /// Ez a függvény fogadja a metódustól érkezett paramétereket, illetve itt kerül inicializálásra a kapott Terméken alapvetően végrehajtott 
        /// módostások amelyek a KötetAdatain szükséges. 
        /// </summary>
        /// <param name="product"></param>
        public ProductDetails(Product product, bool IsNew = false)
        {
            InitializeComponent();

            // Ebben a funkcióban található összes logika és függvény végrehajtása egyetlen DB szerver kapcsolaton belül fog végbemenni, hogy 
            // ne fordulhasson elő interferencia a műveletek közt.
            Helpers.DbAction(db =>
            {
               
                // Everything here runs on a single context from Helpers.DbAction, so the parts,
                // materials and sizes come from one connection.
                Vm = new ViewModel()
                {
                    ProductTypes = new ObservableCollection<ProductType>(
                        db.ProductTypes.Where(w => true).ToList()),

                    ProductParts = new ObservableCollection<ProductPart>(
                        db.ProductParts.Include(i => (i).Product).Include(i => (i).Material).Where(w => w.Product.Id == product.Id).ToList()
                        ),

                    AvailableSizes = new ObservableCollection<ProductSize>(db.ProductSizes.ToList()),

                    Materials = db.Materials.Where(w => true).Include(i => i.MaterialCategory).ToList()
                };


                // Lekérdezi a megfelelő terméket (optimális esetben azonos a switch-től érkző terméket példánnyal, de biztoronsági lekérdezést itt is végrahajtjuk)
                Vm.Product = db.Products
                    .Include(i => i.ProductParts)
                    .Include(i => i.ProductSizes)
                    .FirstOrDefault(x => x.Id == product.Id);


                // Itt a ProductPart-on belül == Vm.ProductParts + Vm.Materials
                // Parts végigkérhető, ahogy van cntje a productpartsnak annyi ciklus lesz, aztán belerakja mindet az observablecollection-be
                foreach (var part in Vm.ProductParts)
                {
                    List<decimal> Quantities = new List<decimal>();

                    // With no sizes the list stays empty and no quantity columns are added.
                    if (Vm.Product.ProductSizes.Count() > 0)
                        foreach (var size in Vm.Product.ProductSizes)
                        {
                            // A part with no stored quantity for a size gets 0, so every part's
                            // list holds exactly one value per product size and the indexes stay
                            // in step with the columns.
                            ProductPartSize ps = db.ProductPartSizes.Where(x => x.ProductSize.Id == size.Id && x.ProductPart.Id == part.Id).FirstOrDefault();
                            decimal Quantity = ps != null ? ps.Quantity : 0;
                            Quantities.Add(Quantity);
                        }

                    Vm.PartEntries.Add(new PartEntry
                    {
                        Name = part.Name,
                        ShortName = part.ShortName,
                        SelectedMaterial = Vm.Materials?.FirstOrDefault(x => x.Id == part.Material?.Id),
                        Quantities = Quantities
                    });
                }

            }, NoLogging: false);

            // Placeholder shown as "---" for parts with no material; Id 0 marks it as not a stored
            // material.
            Material zeroEntry = new Material()
            {
                Id = 0,
                Name = "---"
            };

            // Inserted only after the database work so it is never part of the loaded or tracked
            // set, and it sits first in the list.
            Vm.Materials.Insert(0, zeroEntry);

            foreach (var item in Vm.ProductParts)
            {
                // Parts without a material point at the placeholder instead of staying null.
                if (item.Material == null)
                {
                    item.Material = zeroEntry;
                }
            }



            Vm.SelectedProductType = Vm.ProductTypes.FirstOrDefault(w => w.Id == Vm.Product?.Type?.Id);
            // A null product type falls to the default arm, so the size inputs stay hidden.
            Vm.SizeVisibility = Vm.SelectedProductType?.ProdType switch
            {
                ProdType.Hevero => true,
                ProdType.Matrac => true,
                ProdType.Kanape => true,
                _ => false,
            };


            // Ez a rész felel azért, hogy a már meglévő méretek is hozzá legyenek adva a contextushoz
            if (Vm.Product != null && Vm.Product.ProductSizes != null)
            {
                // Columns are added in the same order as the sizes were walked above, which keeps
                // column n matched to Quantities[n].
                foreach (var item in Vm.Product.ProductSizes)
                {
                    AddColumn(item);
                }
            }



            Vm.CheckComboEntries.Add(new CheckComboEntry() { IsChecked = true, Text = "Elso" });
            Vm.CheckComboEntries.Add(new CheckComboEntry() { IsChecked = false, Text = "Masodik" });
            Vm.CheckComboEntries.Add(new CheckComboEntry() { IsChecked = true, Text = "Harmadik" });

        }

        /// <summary>
        /// vissza gomb kezelő logikája
        /// </summary>
        private void ProductBack_Click(object sender, RoutedEventArgs e)
        {
            ProductList productList = new ProductList();
            // Going back builds a new list screen and hands its view model and grid to the main
            // window.
            MainWindow.SetContent(productList.Vm, productList.ProductListGrid, null);
        }

        /// <summary>
        /// Méret választás gomb meghívja a modal-t
        /// </summary>
        private void AddSize_Click(object sender, RoutedEventArgs e)
        {
            // Modal elindítása
            SizeModal sizeModal = new SizeModal(Vm.Product.ProductSizes);
            // ShowDialog blocks until the modal closes, so the result is read only after the user
            // has finished choosing; a cancelled dialog adds nothing.
            ProductSize selected = sizeModal.ShowDialog() == true ? sizeModal.GetResult() : null;

            
            // Ha a modalban kiválasztottunk a c#db-ból egy méretet amit vissza fog adni a getResult, akkor az kerüljön hozzáadásra a termékhez
            if (selected != null)
            {
            // A fresh context reloads the product with its sizes, because Vm.Product was loaded by
            // the earlier, separate context.
            Helpers.DbAction(db =>
            {
                // Lekérdezi a magigével a már aktuális termékünket
                Product selectedProduct = db.Products.Include(i => i.ProductSizes).Where(w => w.Id == Vm.Product.Id).FirstOrDefault();
                // Ha megtaláltuk a terméket
                if (selectedProduct != null)
                {
                    // Hozzáadjuk a kiválasztott méretet a termékhez
                    selectedProduct.ProductSizes.Add(db.ProductSizes.Find(selected.Id));

                    // Közvetett műveltjük az adatbázisban is az egészet
                    db.SaveChanges();
                }



            }, NoLogging: false);
                // A kiválasztott méret oszlopként is megjelenik
                Vm.Product.ProductSizes.Add(selected);
                foreach (var entry in Vm.PartEntries)
                {
                    entry.Quantities.Add(0);
                }
                AddColumn(selected);
            }
            
        }

        // Oszlop összeállítása
        private void AddColumn(ProductSize ps)
        {
            DataTemplate cellTemplate = new DataTemplate();
            FrameworkElementFactory cellPanel = new FrameworkElementFactory(typeof(StackPanel));
            cellPanel.SetValue(StackPanel.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
            
            FrameworkElementFactory textBox = new FrameworkElementFactory(typeof(TextBox));
            textBox.SetValue(TextBox.StyleProperty, FindResource("DravovelInputBox"));
            // Column n binds to Quantities[n] of each row, so the n-th added column shows the n-th
            // size in the order the loader filled each part's list.
            Binding b = new Binding($"Quantities[{columnCount}]")
            {
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            // TwoWay with PropertyChanged writes each keystroke back into the row's Quantities
            // list.
            textBox.SetValue(TextBox.TextProperty, b);
            cellPanel.AppendChild(textBox);

            cellTemplate.VisualTree = cellPanel;

            DataTemplate headerTemplate = new DataTemplate();
            FrameworkElementFactory headerPanel = new FrameworkElementFactory(typeof(StackPanel));
            headerPanel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);

            FrameworkElementFactory buttonDelete = new FrameworkElementFactory(typeof(Button));
            var buttonDeleteStyle = FindResource("DravovelButtonIconOnlySmallGreen") as Style;
            // TextBox.StyleProperty is the same dependency property as
            // FrameworkElement.StyleProperty, so this styles the button.
            buttonDelete.SetValue(TextBox.StyleProperty, buttonDeleteStyle);
            buttonDelete.SetValue(Attached.ImageIconProperty, FindResource("DravovelIconTrash") as Style);
            // The size is stored on the button so DeleteColumn_Click can read it back from the
            // sender.
            buttonDelete.SetValue(Attached.ButtonDataProperty, ps);


            // Gombok megnevezése / handlereknek adjuk át a gombbal együtt
            handler = DeleteColumn_Click;

            buttonDelete.AddHandler(Button.ClickEvent, handler);

            FrameworkElementFactory textBlock = new FrameworkElementFactory(typeof(TextBlock));
            textBlock.SetValue(TextBlock.TextProperty, ps.FullSize);

            headerPanel.AppendChild(textBlock);
            headerPanel.AppendChild(buttonDelete);

            headerTemplate.VisualTree = headerPanel;

            // Every size column gets the same star share, so they split the free width evenly.
            DataGridTemplateColumn dtc = new DataGridTemplateColumn()
            {
                Header = ps.FullSize,
                HeaderTemplate = headerTemplate,
                Width = new DataGridLength(2, DataGridLengthUnitType.Star),
                CellTemplate = cellTemplate
            };

            dtc.SetValue(Attached.ButtonDataProperty, ps);
            dgProductParts.Columns.Add(dtc);
            columnSizes.Add(ps);

            // Incrementálja az oszlopszámlálót
            columnCount++;
        }

        /// <summary>
        /// The parts' materials and material quantities are set in PartsModal, which saves them.
        /// </summary>
        private void Parts_Click(object sender, RoutedEventArgs e)
        {
            new PartsModal(Vm.Product.Name, Vm.ProductParts.ToList()) { Owner = MainWindow.Mw }.ShowDialog();
            for (int i = 0; i < Vm.PartEntries.Count; i++)
            {
                Vm.PartEntries[i].SelectedMaterial = Vm.Materials.FirstOrDefault(x => x.Id == Vm.ProductParts[i].Material?.Id);
            }
            dgProductParts.Items.Refresh();
        }

        /// <summary>
        /// Writes the parts' names and per-size quantities, and the product's sizes as the columns
        /// stand.
        /// </summary>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            Helpers.DbAction(db =>
            {
                var product = db.Products.Include(i => i.ProductSizes).FirstOrDefault(x => x.Id == Vm.Product.Id);
                if (product == null)
                {
                    return;
                }

                var sizes = columnSizes.Select(s => db.ProductSizes.Find(s.Id)).ToList();
                foreach (var old in product.ProductSizes.Where(w => !sizes.Contains(w)).ToList())
                {
                    product.ProductSizes.Remove(old);
                }
                foreach (var size in sizes.Where(w => !product.ProductSizes.Contains(w)))
                {
                    product.ProductSizes.Add(size);
                }

                // PartEntries were built from ProductParts in the same order.
                for (int i = 0; i < Vm.PartEntries.Count; i++)
                {
                    var entry = Vm.PartEntries[i];
                    var part = db.ProductParts.Include(p => p.ProductPartSizes).First(p => p.Id == Vm.ProductParts[i].Id);
                    part.Name = entry.Name;
                    part.ShortName = entry.ShortName;
                    db.ProductPartSizes.RemoveRange(part.ProductPartSizes);
                    for (int j = 0; j < sizes.Count; j++)
                    {
                        db.ProductPartSizes.Add(new ProductPartSize { ProductPart = part, ProductSize = sizes[j], Quantity = entry.Quantities[j] });
                    }
                }

                db.SaveChanges();
            }, NoLogging: false);
        }

        private void DeleteColumn_Click(object sender, RoutedEventArgs e)
        {
            Button selectedButton = sender as Button;
            

            if (selectedButton != null)
            {
                ProductSize ps = (ProductSize)selectedButton.GetValue(Attached.ButtonDataProperty);
                // The size leaves the columns and every part's quantities; Save writes it. The
                // remaining size columns are built again so each binds its own index.
                int ix = columnSizes.IndexOf(ps);
                foreach (var entry in Vm.PartEntries)
                {
                    entry.Quantities.RemoveAt(ix);
                }
                var remaining = columnSizes.Where(w => w != ps).ToList();
                foreach (var column in dgProductParts.Columns.Where(c => c.GetValue(Attached.ButtonDataProperty) is ProductSize).ToList())
                {
                    dgProductParts.Columns.Remove(column);
                }
                columnSizes.Clear();
                columnCount = 0;
                Vm.Product.ProductSizes.Remove(ps);
                foreach (var size in remaining)
                {
                    AddColumn(size);
                }
            }
        }


        public class ViewModel : BaseViewModel
        {
            public Product Product { get; set; }

            public ObservableCollection<ProductType> ProductTypes { get; set; }
            public List<Material> Materials { get; set; }


            public ObservableCollection<PartEntry> PartEntries { get; set; } = new ObservableCollection<PartEntry>();

            public ObservableCollection<ProductPart> ProductParts { get; set; }
            public ObservableCollection<ProductSize> AvailableSizes { get; set; }

            public ProductType SelectedProductType { get; set; }


            // Bool propertyk, ami segítségével tudjuk megjeleníteni a matrac méreteinek a beviteli mezőit
            // igaz é hamis értéke alapján
            // a setteren keresztül kezeljük a változásokat
            private bool _SizeVisibility;
            public bool SizeVisibility
            {
                get { return _SizeVisibility; }
                set
                {
                    _SizeVisibility = value;
                    // a PropertyEvent szól a Frontnak a változásról
                    OnPropertyChanged(nameof(SizeVisibility));
                }
            }


            private ProductSize _SelectedProductSize;
            public ProductSize SelectedProductSize
            {
                get { return _SelectedProductSize; }
                set
                {
                    _SelectedProductSize = value;
                    // a PropertyEvent szól a Frontnak a változásról
                    OnPropertyChanged(nameof(SelectedProductSize));
                }
            }


            public Dictionary<int, ObservableCollection<decimal>> Quantities { get; set; }


            public ObservableCollection<CheckComboEntry> CheckComboEntries { get; set; } = new ObservableCollection<CheckComboEntry>();


        }


        /// <summary>
        /// One grid row; Quantities holds one value per size column, in column order.
        /// </summary>
        public class PartEntry
        {
            public string Name { get; set; }
            public string ShortName { get; set; }
            public Material SelectedMaterial { get; set; }
            public List<decimal> Quantities { get; set; } = new List<decimal>();
        }
    }
}
