/*
 * Lets the user choose products of a worksheet and preview labels for them. The constructor loads
 * the worksheet and its whole related graph in one query, then turns each eligible product into an
 * unchecked list item with a summary text. Each item keeps the loaded ordered-product entity.
 * GenerateQrCodes later reads those entities without querying again and fills Vm.Images with one
 * image per matching label. It runs when Preview is clicked or the check combo box closes. Items
 * and Images both live in the ViewModel set as DataContext, so the window follows them through
 * binding.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.EntityFrameworkCore;
using Dravovel.Db;
using Dravovel.Models;
using Dravovel.MenuGrids;
using Dravovel.Controls;
using static Dravovel.MenuGrids.WorksheetDetails;
using Dravovel.Supplementary;

namespace Dravovel.Modals
{
    /// <summary>
    /// Interaction logic for PrintLabelModal.xaml
    /// </summary>
    public partial class PrintLabelModal : Window
    {
        /// <summary>
        /// Reloaded worksheet with its full graph; stays null when no row has the passed id.
        /// </summary>
        private Worksheet SelectedWorksheet;

        public ViewModel Vm { get; set; }

        public PrintLabelModal(
            List<WorksheetDetailEntry> entries,
            Worksheet worksheet)
        {
            InitializeComponent();
            Vm = new ViewModel();
            // The query and the building of Items both run in the callback given to
            // Helpers.DbAction, and Items keeps the loaded entities for later use.
            Helpers.DbAction(
                db =>
                {
                    // Each Include chain restarts at WorksheetProducts because a ThenInclude chain
                    // follows only one path. GenerateQrCodes compares label Category with
                    // ProductCategory and reads the order, customer and fabrics, so all of these
                    // must be loaded here.
                    SelectedWorksheet = db.Worksheets
                        .Where(w => w.Id == worksheet.Id)
                        .Include(i => i.WorksheetProducts)
                        .ThenInclude(i => i.Product)
                        .ThenInclude(t => t.Order)
                        .ThenInclude(t => t.Customer)
                        .Include(i => i.WorksheetProducts)
                        .ThenInclude(i => i.Product)
                        .ThenInclude(t => t.Product)
                        .ThenInclude(t => t.ProductCategory)
                        .Include(i => i.WorksheetProducts)
                        .ThenInclude(i => i.Product)
                        .ThenInclude(t => t.Product)
                        .ThenInclude(t => t.ProductProperties)
                        .ThenInclude(t => t.Group)
                        .Include(i => i.WorksheetProducts)
                        .ThenInclude(i => i.Product)
                        .ThenInclude(t => t.Product)
                        .ThenInclude(t => t.ProductProperties)
                        .ThenInclude(t => t.Labels)
                        .ThenInclude(t => t.Category)
                        .Include(i => i.WorksheetProducts)
                        .ThenInclude(i => i.Product)
                        .ThenInclude(t => t.Product)
                        .ThenInclude(t => t.BaseProduct)
                        .ThenInclude(t => t.FabricCategoryItems)
                        .Include(i => i.WorksheetProducts)
                        .ThenInclude(i => i.Product)
                        .ThenInclude(t => t.OrderedFabrics)
                        .ThenInclude(t => t.Fabric)
                        .FirstOrDefault();

                    // A missing worksheet leaves Items empty, but the window still opens.
                    if (SelectedWorksheet == null || SelectedWorksheet.WorksheetProducts == null)
                    {
                        return;
                    }

                    foreach (var product in SelectedWorksheet.WorksheetProducts)
                    {
                        // A product is skipped only when a passed entry for the same product id is
                        // unselected. A product with no matching entry is still listed, so entries
                        // A (selected) and B (unselected) drop only B.
                        if (entries
                            .Where(w => w.WorksheetProductEntry?.Product.Id == product.Product.Id && !w.IsSelected)
                            .FirstOrDefault() != null)
                        {
                            continue;
                        }

                        var fabrics = product
                            ?.Product
                            ?.OrderedFabrics
                            ?.ToList();

                        var properties = product
                            ?.Product
                            ?.Product
                            ?.ProductProperties
                            ?.ToList();

                        // Fabric names are joined with ";" for the list text, while labels join
                        // them with ", ".
                        var fabricsText = new List<string>();
                        if (fabrics != null)
                        {
                            foreach (var fabric in fabrics)
                            {
                                // An empty fabric slot adds an empty name.
                                fabricsText.Add(fabric.Fabric?.Name);
                            }
                        }

                        var propertyText = new List<string>();
                        if (properties != null)
                        {
                            foreach (var property in properties)
                            {
                                // A property named Red in group Color gives "Color: Red", and
                                // properties are joined with "/", e.g. "Color: Red/Size: L".
                                propertyText.Add($"{property.Group.Name}: {property.Name}");
                            }
                        }

                        var FabricsJoined = string.Join(";", fabricsText);
                        var PropertiesJoined = string.Join("/", propertyText);

                        // Items start unchecked, so previews stay empty until the user checks
                        // something. Text is the product name followed by the joined properties
                        // and fabrics in parentheses.
                        Vm.Items.Add(
                            new PrintLabelEntry()
                            {
                                IsChecked = false,
                                Text = product.Product?.Name + $" ({PropertiesJoined}, szövetek: {FabricsJoined})",
                                OrderedProduct = product.Product
                            });
                    }
                });

            DataContext = Vm;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Gives the caller of ShowDialog a false result.
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Rebuilds all previews from scratch: one image per label of the product's type on every
        /// property of each checked item, e.g. properties with 3 and 1 labels give 4 images.
        /// </summary>
        private void GenerateQrCodes()
        {
            // Clearing first keeps repeated previews from piling up images.
            Vm.Images.Clear();
            foreach (var item in Vm.Items)
            {
                // Only checked items with a loaded ordered product produce labels.
                if (!item.IsChecked || item.OrderedProduct == null)
                {
                    continue;
                }

                var p = item.OrderedProduct?.Product;
                if (p != null && p.ProductProperties != null)
                {
                    foreach (var pp in p.ProductProperties)
                    {
                        if (pp == null || pp.Labels == null)
                        {
                            continue;
                        }

                        // One image per label whose Category is == to the product's
                        // ProductCategory, so properties with 3 and 1 matching labels yield 4
                        // images.
                        foreach (var pl in pp.Labels.Where(w => w.Category == p.ProductCategory))
                        {
                            // The fabric string is rebuilt for every label with the same result,
                            // and it stays empty when no ordered fabrics are loaded.
                            var fabrics = "";
                            if (item?.OrderedProduct?.OrderedFabrics != null)
                            {
                                var fabricsText = item.OrderedProduct
                                .OrderedFabrics
                                .Select(s => s.Fabric?.Name)
                                .ToList();

                                fabrics = string.Join(", ", fabricsText);
                            }

                            // The date is formatted month.day., so 7 March gives "03.07.". A
                            // missing order gives null date, customer and address. The last
                            // argument is a fixed prefix, the ordered product id and a trailing
                            // hyphen, e.g. id 42 ends in "-42-".
                            var l = new LabelCreator(
                                    p.Name,
                                    pl.Name,
                                    fabrics,
                                    item?.OrderedProduct?.Order?.Date.ToString("MM.dd."),
                                    item?.OrderedProduct?.Order?.Customer?.Name,
                                    item?.OrderedProduct?.Order?.ShippingAddress,
                                    $"DRAVOVEL-{item.OrderedProduct.Id}-");


                            // Images are appended in item, property and label order.
                            var qr = l.Generate();
                            Vm.Images.Add(qr);
                        }
                    }
                }
            }
        }

        private void Preview_Click(object sender, RoutedEventArgs e)
        {
            GenerateQrCodes();
        }

        /// <summary>
        /// Closing the dropdown refreshes previews, so checkbox changes show without pressing
        /// Preview.
        /// </summary>
        private void CheckComboBox_DropDownClosed(object sender, System.EventArgs e)
        {
            GenerateQrCodes();
        }

        /// <summary>
        /// One selectable row of the list. IsChecked raises change notification so the bound
        /// checkbox and GenerateQrCodes see the same state.
        /// </summary>
        public class PrintLabelEntry : BaseViewModel
        {
            private bool _IsChecked;

            public bool IsChecked
            {
                get { return _IsChecked; }
                set
                {
                    _IsChecked = value;
                    OnPropertyChanged("IsChecked");
                }
            }

            public string Text { get; set; }
            public OrderedProduct OrderedProduct { get; set; }
        }

        public class ViewModel : BaseViewModel
        {
            /// <summary>
            /// Filled once by the constructor.
            /// </summary>
            public ObservableCollection<PrintLabelEntry> Items { get; set; } = new ObservableCollection<PrintLabelEntry>();
            /// <summary>
            /// Rebuilt by GenerateQrCodes on every preview.
            /// </summary>
            public ObservableCollection<ImageSource> Images { get; set; } = new ObservableCollection<ImageSource>();
        }
    }
}
