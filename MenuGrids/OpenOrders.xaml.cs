/*
 * Builds the open-orders screen and sends selected rows to production. SetupVm loads every order,
 * pulls each order's ordered products that still have quantity left to produce, and turns each one
 * into an OpenOrderEntry row. The list's default collection view is shared by the search box, the
 * header check box and the print button, so all three act on the rows that pass the current
 * filter. Sending to production first asks for a worksheet, then hands the selected rows to the
 * move modal, and finally rebuilds the screen from the database.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Dravovel.Models;
using QuestPDF.Fluent;
using Dravovel.Supplementary;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Логика взаимодействия для OpenOrders.xaml
    /// </summary>
    public partial class OpenOrders : Window
    {
        /// <summary>
        /// One grid row per ordered product. Only IsSelected and QuantityToProduction raise change
        /// notifications, so only those two reach the bound UI after the row is created.
        /// </summary>
        public class OpenOrderEntry : BaseViewModel
    {
        private bool _IsSelected;
        public bool IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value; OnPropertyChanged("IsSelected"); }
        }

        public string Name { get; set; }

        public int? Quantity { get; set; }
        public int? QuantityInProduction { get; set; }
        private int _QuantityToProduction;
        public int QuantityToProduction
        {
            get { return _QuantityToProduction; }
            set { _QuantityToProduction = value; OnPropertyChanged("QuantityToProduction"); }
        }
        /// <summary>
        /// Quantity minus the summed worksheet quantities, e.g. 10 ordered and 4 on worksheets
        /// gives 6.
        /// </summary>
        public int? MaxQuantityToProduction { get; set; }

        public decimal? Price { get; set; }
        public string Fabric { get; set; }
        public string Comment { get; set; }

        public string Customer { get; set; }
        public string Store { get; set; }
        public string Date { get; set; }

        public List<ProductProperty> ProductProperties { get; set; }
        public OrderedProduct OrderedProduct { get; set; }
    }

        public ViewModel Vm { get; set; }
        public OpenOrders()
        {
            InitializeComponent();
            // Vm must exist before SetupVm runs, because SetupVm fills its collections in place.
            Vm = new ViewModel();
            // SetupVm is passed to Helpers.DbAction as a callback that takes a DravovelDb context.
            Helpers.DbAction(SetupVm);
        }
        void SetupVm(Dravovel.Db.DravovelDb db)
        {
            Vm.Customers = new ObservableCollection<Customer>(db.Customers.OrderBy(x => x.Name).ToList());
            Vm.Stores = new ObservableCollection<CustomerStore>();
            Vm.ProductList = new ObservableCollection<NewOrder.ProductItem>();
            // Loaded with AsNoTracking, so the context does not track these product entities.
            Vm.Products = db.ProductExs.AsNoTracking().Include(i => i.ProductCategory).Include(i => i.BaseProduct).ThenInclude(t => t.FabricCategoryItems).Include(i => i.ProductProperties).ThenInclude(t => t.Group).ToList();

            // Every order is loaded, and then one ordered-products query is run per order.
            var dbOpenOrders = db.Orders.ToList();
            foreach(var order in dbOpenOrders)
            {
                var date = order.Date.ToString();
                var customer = Vm.Customers.FirstOrDefault(x => order.Customer != null && x.Id == order.Customer.Id);
                // Keeps this order's lines where QuantityInProduction is null or Quantity is above
                // it. The Includes load product, fabric and worksheet data for the steps below.
                var openOrderedProducts = db.OrderedProducts.AsNoTracking()
                    .Include(i => i.Product)
                    .Include(i => i.Product.BaseProduct)
                    .Include(i => i.Product.BaseProduct.FabricCategoryItems)
                    .Include(i => i.Product.ProductCategory)
                    .Include(i => i.OrderedFabrics)
                    .ThenInclude(t => t.Fabric)
                    .ThenInclude(t => t.Category)
                    .Include(i => i.Product.ProductProperties)
                    .ThenInclude(t => t.Group)
                    .Include(i => i.Worksheets)
                    .ThenInclude(t => t.WorksheetProducts)
                    .ThenInclude(t => t.Product)
                    .Where(x => 
                        x.Order != null && x.Order.Id == order.Id && 
                        (x.QuantityInProduction == null || x.Quantity > x.QuantityInProduction)
                        ).ToList();
                foreach (var orderedProduct in openOrderedProducts)
                {
                    // Lines without a product are skipped, since the fabric step dereferences
                    // Product.BaseProduct.
                    if (orderedProduct.Product == null) continue;

                    var inProduction = 0;
                    if (orderedProduct.Worksheets != null)
                        foreach(var worksheet in orderedProduct.Worksheets)
                        {
                            // Within each worksheet, takes the first WorksheetProducts entry whose
                            // Product id equals this ordered product's id, and adds its
                            // in-production quantity to the running total.
                            var worksheetProductEntry = worksheet.WorksheetProducts.FirstOrDefault(f => f.Product.Id == orderedProduct.Id);
                            if (worksheetProductEntry?.QuantityInProduction != null)
                                inProduction += worksheetProductEntry.QuantityInProduction;
                        }
                    var entry = new OpenOrderEntry
                    {
                        Date = date,
                        Customer = customer?.Name + (order.ShippingAddress != null ? $" ({order.ShippingAddress})" : ""),
                        Store = order.ShippingAddress,
                        Name = orderedProduct.Name + " " + orderedProduct?.Product?.ProductCategory?.Name,
                        Comment = orderedProduct?.Comment,
                        IsSelected = false,
                        Price = orderedProduct?.Price,
                        Quantity = orderedProduct?.Quantity,
                        MaxQuantityToProduction = orderedProduct?.Quantity - inProduction,
                        QuantityInProduction = inProduction,
                        ProductProperties = orderedProduct?.Product?.ProductProperties?.ToList(),
                        OrderedProduct = orderedProduct,
                    };
                    if (orderedProduct?.OrderedFabrics != null)
                    {
                        // This flag is false only before the first fabric, so "; " goes between
                        // entries and never before the first one.
                        var first = false;
                        var b = new StringBuilder();
                        // Fabrics are ordered by Index, and each Index is a position in list1, the
                        // base product's fabric categories filtered to that base product.
                        var of1 = orderedProduct.OrderedFabrics.OrderBy(o => o.Index);
                        var list1 = orderedProduct.Product.BaseProduct.FabricCategoryItems
                            .Where(w => w.BaseProduct.Id == orderedProduct.Product.BaseProduct.Id).ToList();
                        foreach (var fabric in of1)
                        {
                            if (first) b.Append("; ");
                            // An Index outside list1 gets a "<?>" label. With categories A and B
                            // and fabrics X at 0 and Y at 5, the text is "A: X; <?>: Y".
                            if (fabric.Index >= 0 && fabric.Index < list1.Count)
                            {
                                b.Append(list1[fabric.Index].Name).Append(": ");
                            }
                            else
                            {
                                b.Append("<?>: ");
                            }
                            b.Append(fabric.Fabric?.Name);
                            first = true;
                        }
                        entry.Fabric = b.ToString();
                    }
                    // Rows with nothing left to produce are left out; a null value also fails this
                    // comparison.
                    if (entry.MaxQuantityToProduction > 0)
                        Vm.OpenOrders?.Add(entry);
                }
            }
        }

        private void SendToProduction_Click(object sender, RoutedEventArgs e)
        {
            if (Vm.OpenOrders == null) return;
            var res = new List<OpenOrderEntry>();
            foreach (var co in Vm.OpenOrders)
            {
                if (co == null || !co.IsSelected) continue;
                // Sets the amount to send to Quantity minus QuantityInProduction, treating nulls
                // as 0. This is done before the worksheet dialog, so it stays set on selected rows
                // even if the dialog is cancelled.
                co.QuantityToProduction = (co.Quantity ?? 0) - (co.QuantityInProduction ?? 0);
                res.Add(co);
            }

            var rs = new Models.SelectWorksheetModal();
            // Anything other than a confirmed worksheet choice stops here, and the move modal is
            // not opened.
            if (rs.ShowDialog() != true) return;

            var wsnNumber = rs.GetWsnNumber();
            var msg = new Modals.MoveToProductionModal(wsnNumber, res);
            msg.ShowDialog();

            // Builds a new instance so the rows are reloaded from the database. Only its Vm and
            // grid are passed on; this method never shows that window.
            var n = new OpenOrders();
            MainWindow.SetContent(n.Vm, n.OpenOrdersGrid);
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var search = ((TextBox)sender).Text.ToLower();
            // Replaces the view filter on every keystroke. Matching ignores case by lowering both
            // sides, and a null field counts as no match. An empty search matches any row that has
            // at least one non-null field among the five.
            System.Windows.Data.CollectionViewSource.GetDefaultView(Vm.OpenOrders).Filter = item => item is OpenOrderEntry o
                && new[] { o.Name, o.Customer, o.Store, o.Fabric, o.Comment }.Any(t => t?.ToLower().Contains(search) == true);
        }

        /// <summary>
        /// Prints the listed open lines, with their open quantity, as the production plan.
        /// </summary>
        private void PrintPlan_Click(object sender, RoutedEventArgs e)
        {
            // The QuestPDF license type has to be set before the document is generated.
            QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Community;
            var model = new PdfCreation.OpenOrdersModel();
            // Walking the default view rather than the collection prints only the rows that pass
            // the search filter. Quantity comes from MaxQuantityToProduction, and Price is
            // formatted with "G0".
            foreach (OpenOrderEntry o in System.Windows.Data.CollectionViewSource.GetDefaultView(Vm.OpenOrders))
                model.Items.Add(new PdfCreation.OpenOrdersModel.OrderModel
                {
                    Name = o.Name, Quantity = o.MaxQuantityToProduction?.ToString(), Price = o.Price?.ToString("G0"),
                    Fabric = o.Fabric, Comment = o.Comment, Customer = o.Customer, Store = o.Store, OrderDate = o.Date,
                });
            new PdfCreation.OpenOrdersDocument(model).GeneratePdfAndShow();
        }

        /// <summary>
        /// The header check box ticks or clears every listed row, so rows hidden by the search
        /// stay as they are; unticking a single row does not clear the header.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (Vm.OpenOrders == null) return;
            foreach (OpenOrderEntry ce in System.Windows.Data.CollectionViewSource.GetDefaultView(Vm.OpenOrders))
            {
                if (ce == null) continue;
                ce.IsSelected = true;
            }
        }

        /// <summary>
        /// The mirror of CheckBox_Checked: it clears IsSelected on every row the filtered view
        /// yields.
        /// </summary>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Vm.OpenOrders == null) return;
            foreach (OpenOrderEntry ce in System.Windows.Data.CollectionViewSource.GetDefaultView(Vm.OpenOrders))
            {
                if (ce == null) continue;
                ce.IsSelected = false;
            }
        }

        public class ViewModel : BaseViewModel
        {
            /// <summary>
            /// Created up front, so SetupVm's Add calls always have a collection to add to.
            /// </summary>
            public ObservableCollection<OpenOrderEntry> OpenOrders { get; set; } = new ObservableCollection<OpenOrderEntry>();

            private bool _IsSelected;
            /// <summary>
            /// Raises change notifications like the row-level flag, but nothing in SetupVm or the
            /// click handlers reads or sets it.
            /// </summary>
            public bool IsSelected
            {
                get { return _IsSelected; }
                set { _IsSelected = value; OnPropertyChanged("IsSelected"); }
            }

            public ObservableCollection<Customer> Customers { get; set; }
            public ObservableCollection<CustomerStore> Stores { get; set; }

            public List<ProductEx2> Products { get; set; } = null;
            public ObservableCollection<NewOrder.ProductItem> ProductList { get; set; } = new ObservableCollection<NewOrder.ProductItem>();
        }
    }

    
}
