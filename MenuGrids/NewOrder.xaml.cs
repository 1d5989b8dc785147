/*
 * Runs a WPF window that creates a new order or edits a saved one. The constructor loads customers
 * and product variants into the ViewModel and, for a saved order, turns its lines into ProductItem
 * rows. Grid handlers add rows (picked up in NewOrderGrid_Loaded after AddProductModal), delete
 * rows (queuing saved ids in removedOrders), choose fabrics and record edited prices as price
 * records shared with related variants. Save_Click checks the rows and then, in one DbAction,
 * either builds a numbered Order with per-unit ProductInstances and ReadyProductLabels or updates
 * the saved order's lines. It then deletes the queued lines and shows the order list.
 * ExistingOrder decides which path each step takes.
 */
using QuestPDF.Infrastructure;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Dravovel.Db;
using Dravovel.Models;
using Dravovel.MenuGrids;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Dravovel.Modals;
using System.Windows.Input;
using QuestPDF.Fluent;
using System;
using System.Text;
using QuestPDF.Helpers;
using QuestPDF.Drawing;
using System.Text.RegularExpressions;
using Dravovel.Supplementary;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Interaction logic for NewOrder.xaml
    /// </summary>
    public partial class NewOrder : Window
    {
        /// <summary>
        /// The order passed to the constructor, or null for a new order. It chooses the create or
        /// update branch in Save_Click and decides whether picking a customer overwrites the
        /// addresses.
        /// </summary>
        private Order ExistingOrder;
        /// <summary>
        /// A running counter that gives each loaded row its own Index.
        /// ProductsGrid_SelectionChanged copies that Index into Vm.SelectedProduct.
        /// </summary>
        private int id = 0;
        /// <summary>
        /// Ids of saved OrderedProduct lines whose rows were deleted. Save_Click removes them, with
        /// their units, labels and fabrics, only after it has processed the remaining rows.
        /// </summary>
        private List<int> removedOrders = new List<int>();
        /// <summary>
        /// Set while the add-product modal is shown. NewOrderGrid_Loaded reads its selection when
        /// the grid is shown again and then clears it, so a later Loaded with no pending modal adds
        /// nothing.
        /// </summary>
        private AddProductModal addProductModal = null;
        public ViewModel Vm { get; set; }
        // Use the existing order if it is given, else create a new one
        public NewOrder(Order existing = null)
        {
            ExistingOrder = existing;

            InitializeComponent();
            // IsEditableField is true only when no existing order was given.
            Vm = new ViewModel()
            {
                IsCustomerSelected = false,
                IsEditableField = existing == null,
            };

            // All loading runs in one DbAction callback. Products is read without tracking but
            // with category, base product fabric items, properties with groups and price records,
            // because the rows, the fabric dialog and the price propagation read those navigations
            // later.
            Helpers.DbAction(db => {
                Vm.Customers = new(db.Customers.OrderBy(x => x.Name).ToList());
                Vm.Stores = new();
                Vm.ProductList = new();
                Vm.Products =
                    db.ProductExs.Include(i => i.ProductCategory).Include(i => i.BaseProduct).ThenInclude(t => t.FabricCategoryItems).Include(i => i.ProductProperties).ThenInclude(t => t.Group).Include(i => i.PriceRecords).AsNoTracking().ToList();

                // A saved order is re-read by Id in this context, and its stored fields are copied
                // into the view model.
                if (existing != null)
                {
                    // Load the given order
                    Order order = db.Orders.FirstOrDefault(x => x.Id == existing.Id);

                    Vm.BillingAddress = order?.BillingAddress;
                    Vm.Comment = order?.Comment;
                    Vm.OrderDate = order?.Date;
                    // The customer is taken from Vm.Customers, so the selected customer is one of
                    // the instances in the bound list.
                    Vm.SelectedCustomer = Vm.Customers.FirstOrDefault(x => order.Customer != null && x.Id == order.Customer.Id);
                    Vm.CustomerOrderNr = order?.CustomerNumber;
                    Vm.ShippingAddress = order?.ShippingAddress;

                    // The saved lines of this order, with the navigations the rows need: product
                    // category, base product fabric items, properties with their groups, and
                    // ordered fabrics with fabric and category.
                    var orders =
                        db.OrderedProducts.
                        Include(i => i.Product).
                        ThenInclude(i => i.ProductCategory).
                        Include(i => i.Product).
                        ThenInclude(i => i.BaseProduct).
                        ThenInclude(t => t.FabricCategoryItems).
                        Include(i => i.Product).
                        ThenInclude(i => i.ProductProperties).
                        ThenInclude(t => t.Group).
                        Include(i => i.OrderedFabrics).
                        ThenInclude(t => t.Fabric).
                        ThenInclude(t => t.Category).
                        Where(x => x.Order != null && x.Order.Id == order.Id);

                    foreach (var product in orders)
                    {
                        // A line whose product cannot be loaded gets no row. Because it is in
                        // neither ProductList nor removedOrders, Save_Click leaves it untouched.
                        if (product.Product == null)
                        {
                            continue;
                        }

                        // Price and Quantity go through their setters, so IsInvalid is computed
                        // for loaded rows. The product is the ordered variant itself, matched by Id.
                        var productItem = new ProductItem()
                        {
                            Name = product.Name,
                            Index = id++,
                            Price = product.Price,
                            Quantity = product.Quantity,
                            Product = Vm.Products.FirstOrDefault(x => x.Id == product.Product?.Id),
                            OrderedProductId = product.Id,
                            Comment = product.Comment,
                            CategoryName = product?.Product?.ProductCategory?.Name,
                            Properties = GetProductProperties(product?.Product?.ProductProperties?.ToList())?.ToString(),
                        };

                        // Fabrics are added in ascending Index, so each slot lands where it was
                        // saved; Save_Click writes Index 0, 1, 2… in list order. FabricCount comes
                        // from the variant's base product.
                        if (product.OrderedFabrics != null)
                        {
                            productItem.Fabrics = new();
                            foreach (OrderedFabric fabric in product.OrderedFabrics.OrderBy(o => o.Index))
                            {
                                productItem.Fabrics.Add(fabric.Fabric);
                            }

                            productItem.FabricCount = product.Product.BaseProduct.FabricCount;
                        }

                        Vm.ProductList.Add(productItem);
                    }
                }
                else
                {
                    // A new order's date defaults to the current time.
                    Vm.OrderDate = DateTime.Now;
                }
            });
        }

        /// <summary>
        /// Reacts to a customer choice. For a new order the customer's billing and shipping
        /// addresses are copied in, then that customer's stores are reloaded.
        /// </summary>
        private void Customer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Customer selectedCustomer = Vm.SelectedCustomer;
            if (selectedCustomer != null)
            {
                // A saved order's customer, selected when the screen binds, keeps the order's
                // addresses and selects the store they were saved from.
                bool loaded = ExistingOrder != null;
                if (!loaded)
                {
                    Vm.BillingAddress = selectedCustomer.BillingAddress;
                    Vm.ShippingAddress = selectedCustomer.ShippingAddress;
                }
                Vm.IsCustomerSelected = true;

                Helpers.DbAction(db => {
                    // The store list is cleared and refilled, so only the chosen customer's stores
                    // remain.
                    Vm.Stores?.Clear();
                    foreach (CustomerStore store in db.Stores.Where(x => x.Customer != null && x.Customer.Id == Vm.SelectedCustomer.Id))
                    {
                        Vm?.Stores?.Add(store);
                    }

                    if (Vm.Stores != null && Vm.Stores.Count > 0)
                    {
                        // A new order gets the first store. A loaded order gets the store whose
                        // DeliveryAddress equals the saved shipping address, or null if none
                        // matches.
                        Vm.SelectedStore = loaded ? Vm.Stores.FirstOrDefault(x => x.DeliveryAddress == Vm.ShippingAddress) : Vm.Stores.First();
                    }
                });
            }
        }

        /// <summary>
        /// The modal is shown in the main window's content area, sharing this order's ViewModel and
        /// grid. The instance is kept so NewOrderGrid_Loaded can read its selection when this grid
        /// comes back.
        /// </summary>
        private void NewProduct_Click(object sender, RoutedEventArgs e)
        {
            addProductModal = new AddProductModal(Vm, NewOrderGrid);
            MainWindow.SetContent(addProductModal.Vm, addProductModal.NewProductModal);
        }

        private void ProductDelete_Click(object sender, RoutedEventArgs e)
        {
            // The row's ProductItem sits in the Tag of the button's parent StackPanel; any other
            // sender is ignored.
            if (sender is Button { Parent: StackPanel { Tag: ProductItem product } })
            {
                ProductItem toDelete = product;
                if (toDelete != null)
                {
                    // The row is removed only if the user confirms.
                    var modal = new YesNoModal("Biztosan törli a terméket?");
                    if (modal.ShowDialog() == true)
                    {
                        Vm.ProductList?.Remove(toDelete);
                        // Ids other than -1 are queued in removedOrders; the database line is
                        // deleted only when Save_Click runs.
                        if (toDelete.OrderedProductId != -1)
                        {
                            removedOrders.Add(toDelete.OrderedProductId);
                        }
                    }
                }
            }

        }

        private void ProductEdit_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Saving runs in three stages: every row must pass IsInvalid, the grid's bindings must
        /// pass validation, and then all database work runs in one DbAction before the order list
        /// is shown.
        /// </summary>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // A single row whose quantity or price is not above zero stops the save with a message
            // dialog, and nothing is written.
            if (Vm != null && Vm.ProductList != null && Vm.ProductList.Count > 0)
            {
                foreach (var p in Vm.ProductList)
                {
                    if (p.IsInvalid)
                    {
                        TextBlock textBlock = new()
                        {
                            HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                            VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
                            Height = Double.NaN,
                            Width = Double.NaN,
                            Text = "Van olyan termék a listában, ami nincs megfelelően megadva",
                        };

                        var msbox = new YesModal(textBlock, "Rendben");

                        msbox.ShowDialog();
                        return;
                    }
                }
            }

            // Bindings in the grid are re-checked first, so errors from the view model, such as
            // the required customer, show up in HasErrors.
            MainWindow.RevalidateElements(NewOrderGrid);
            if (Vm.HasErrors)
            {
                return;
            }

            Helpers.DbAction(db => {
                // Without a selected customer nothing is written in this callback.
                if (Vm.SelectedCustomer == null)
                {
                    return;
                }

                // The customer is re-read in this context, so the new order points to an entity
                // tracked here rather than one from the constructor's context.
                Customer customer = db.Customers.FirstOrDefault(x => x.Id == Vm.SelectedCustomer.Id);

                Order order;
                if (ExistingOrder == null)
                {
                    // GetNextOrderNumber updates and saves the yearly counter in its own DbAction
                    // call. TotalPrice starts at 0 and grows line by line below.
                    order = new Order()
                    {
                        OrderNumber = GetNextOrderNumber(Vm.OrderDate ?? DateTime.Now),
                        CustomerNumber = Vm.CustomerOrderNr,
                        BillingAddress = Vm.BillingAddress ?? "",
                        Comment = Vm.Comment ?? "",
                        Customer = customer,
                        Date = Vm.OrderDate ?? DateTime.Now,
                        ShippingAddress = Vm.ShippingAddress ?? "",
                        TotalPrice = 0,
                    };

                    foreach (ProductItem productItem in Vm?.ProductList)
                    {
                        // Fabric slots are copied in order, each fabric re-read by Id in this
                        // context. An empty slot stays a null fabric but keeps its index.
                        var fabrics = new List<OrderedFabric>();
                        int index = 0;
                        foreach (Fabric fab in productItem.Fabrics)
                        {
                            var ordered = new OrderedFabric();
                            ordered.Fabric = fab == null ? null : db.Fabrics.FirstOrDefault(x => x.Id == fab.Id);
                            ordered.Index = index++;
                            fabrics.Add(ordered);
                        }
                        var productInstances = new List<ProductInstance>();
                        // One ProductInstance per unit, indexed 0 to Quantity-1; a quantity of 3
                        // gives units 0, 1 and 2.
                        for (int i = 0; i < productItem.Quantity; i++)
                        {
                            var instance = new ProductInstance
                            {
                                Index = i,
                                Status = OrderedProductStatus.Waiting
                            };

                            productInstances.Add(instance);
                            db.ProductInstances.Add(instance);
                        }

                        // The variant is re-read with category, properties with labels and label
                        // categories, and price records, which the price-record check and label
                        // creation below need.
                        OrderedProduct product = new()
                        {
                            Name = productItem.Product.Name,
                            Price = productItem.Price,
                            Quantity = productItem.Quantity,
                            Comment = productItem.Comment,
                            Order = order,
                            Product = db.ProductExs.Include(i => i.ProductCategory).Include(i => i.ProductProperties).ThenInclude(t => t.Labels).ThenInclude(t => t.Category).Include(i => i.PriceRecords).FirstOrDefault(x => x.Id == productItem.Product.Id),
                            OrderedFabrics = fabrics,
                            ProductInstances = productInstances,
                        };

                        // A variant with no price records gets the row's price as its first
                        // record, valid from now.
                        if (product.Product != null && (product.Product.PriceRecords == null || product.Product.PriceRecords.Count == 0) && productItem.Price != null)
                        {
                            product.Product.PriceRecords = new List<PriceRecord>();
                            product.Product.PriceRecords.Add(new PriceRecord
                            {
                                Price = productItem.Price.Value,
                                ProductEx = product.Product,
                                ValidFrom = DateTime.Now,
                            });
                        }

                        // Each line is saved at once, so product.Id is set before it goes into the
                        // label texts.
                        db.OrderedProducts.Add(product);
                        db.SaveChanges();

                        // Each unit gets one ReadyProductLabel for every label of the variant's
                        // properties whose category equals the variant's category. For line Id 57,
                        // unit 2 and a property's second label, the text is WILULBL-57-2-1.
                        foreach (var productinstance in productInstances)
                        {
                            foreach (var productProperty in product.Product.ProductProperties.ToList())
                            {
                                if (productProperty?.Labels != null && productProperty?.Labels.Count > 0)
                                {
                                    var labelCount = 0;
                                    // A value keeps labels for each product type; only those of the ordered
                                    // product's type become its units' labels.
                                    foreach (var label in productProperty.Labels.Where(w => w.Category == product.Product.ProductCategory))
                                    {
                                        var labelText = $"WILULBL-{product.Id}-{productinstance.Index}-{labelCount}";
                                        var readyLabel = new ReadyProductLabel
                                        {
                                            IsScanned = false,
                                            QrText = labelText,
                                            OrderedProduct = product,
                                            ProductInstance = productinstance,
                                            ProductLabel = db.ProductLabels.FirstOrDefault(f => f.Id == label.Id),
                                        };
                                        db.ReadyProductLabels.Add(readyLabel);
                                        labelCount += 1;
                                    }
                                }
                            }
                        }

                        // Adds price times quantity; 2 units at 150 add 300 to the total.
                        order.TotalPrice += product.Price * productItem.Quantity;
                    }
                }
                else
                {
                    // Update branch: the stored order is re-read and its editable fields are
                    // overwritten. A null date in the view model keeps the stored date.
                    order = db.Orders.FirstOrDefault(x => x.Id == ExistingOrder.Id);
                    order.CustomerNumber = Vm.CustomerOrderNr;
                    order.BillingAddress = Vm.BillingAddress ?? "";
                    order.ShippingAddress = Vm.ShippingAddress ?? "";
                    order.Comment = Vm.Comment ?? "";
                    order.Date = Vm.OrderDate ?? order.Date;
                    // The total is rebuilt from the current rows only; removed rows no longer
                    // count.
                    decimal? totalPrice = 0;

                    foreach (ProductItem product in Vm.ProductList)
                    {
                        // The fabric slots are rebuilt the same way as for a new order.
                        var fabrics = new List<OrderedFabric>();
                        int index = 0;
                        foreach (Fabric fab in product.Fabrics)
                        {
                            var orderedFabric = new OrderedFabric();
                            orderedFabric.Fabric = fab == null ? null : db.Fabrics.FirstOrDefault(x => x.Id == fab.Id);
                            orderedFabric.Index = index++;
                            fabrics.Add(orderedFabric);
                        }

                        // The saved line for this row, looked up within this order by
                        // OrderedProductId, with its fabrics and its units' labels. It is null
                        // when no line of this order has that id, which sends the row to the
                        // create path.
                        OrderedProduct ordered = db.OrderedProducts.Include(i => i.OrderedFabrics).Include(i => i.ProductInstances).ThenInclude(t => t.ProductLabel).FirstOrDefault(x => x.Order.Id == ExistingOrder.Id && x.Id == product.OrderedProductId);
                        // The row's variant, loaded with what label creation needs; despite its
                        // name it is a ProductEx, not an ordered line.
                        var orderedProduct = db.ProductExs.Include(i => i.ProductCategory).Include(i => i.ProductProperties).ThenInclude(t => t.Labels).ThenInclude(t => t.Category).Include(i => i.PriceRecords).FirstOrDefault(x => x.Id == product.Product.Id);
                        if (ordered != null)
                        {
                            ordered.Name = product.Product.Name;
                            ordered.Price = product.Price;
                            ordered.Quantity = product.Quantity;
                            ordered.Comment = product.Comment;
                            ordered.Order = order;

                            // The stored fabric rows are deleted and the new list is attached, so
                            // slot changes replace the old set instead of merging with it.
                            var oldFabrics = db.OrderedFabrics.Where(w => w.OrderedProduct.Id == ordered.Id).ToList();
                            foreach (OrderedFabric removable in oldFabrics)
                            {
                                db.OrderedFabrics.Remove(removable);
                            }

                            foreach (var added in fabrics)
                            {
                                ordered.OrderedFabrics.Add(added);
                            }

                            // Units past a lowered quantity go with their labels.
                            RemoveUnits(db, ordered.ProductInstances.Where(w => w.Index >= (ordered.Quantity ?? 0)));
                        }
                        else
                        {
                            // New product added to an already existing order
                            if (orderedProduct != null)
                            {
                                // A row added in this session becomes a new line on the existing
                                // order.
                                ordered = new OrderedProduct
                                {
                                    Product = orderedProduct,
                                    Name = orderedProduct.Name,
                                    Price = product.Price,
                                    Quantity = product.Quantity,
                                    Comment = product.Comment,
                                    Order = order,
                                    OrderedFabrics = fabrics,
                                };

                                // Same rule as for new orders: a variant without price records
                                // gets the row's price as its first record.
                                if (orderedProduct != null && (orderedProduct.PriceRecords == null || orderedProduct.PriceRecords.Count == 0) && product.Price != null)
                                {
                                    orderedProduct.PriceRecords = new List<PriceRecord>();
                                    orderedProduct.PriceRecords.Add(new PriceRecord
                                    {
                                        Price = product.Price.Value,
                                        ValidFrom = DateTime.Now,
                                        ProductEx = orderedProduct,
                                    });
                                }

                                db.OrderedProducts.Add(ordered);
                                // Saved here, so ordered.Id exists before it goes into label
                                // texts.
                                db.SaveChanges();
                            }
                        }

                        // Units missing from 0 to Quantity-1 are created; existing indexes are
                        // skipped. Raising the quantity from 2 to 4 keeps units 0 and 1 and adds 2
                        // and 3 with labels. Lowering it from 4 to 2 already removed units 2 and
                        // 3, so nothing is added. A line just created has no units loaded, so
                        // every index is added.
                        if (ordered != null && orderedProduct != null)
                        {
                            for (int i = 0; i < ordered.Quantity; i++)
                            {
                                // Each unit the line lacks is added with its labels; existing
                                // units keep theirs.
                                if (ordered.ProductInstances?.Any(a => a.Index == i) == true)
                                {
                                    continue;
                                }

                                // The unit is linked through its OrderedProduct navigation and
                                // added to the set directly.
                                var unit = new ProductInstance { Index = i, Status = OrderedProductStatus.Waiting, OrderedProduct = ordered };
                                db.ProductInstances.Add(unit);
                                foreach (var productProperty in orderedProduct.ProductProperties.ToList())
                                {
                                    if (productProperty?.Labels != null && productProperty?.Labels.Count > 0)
                                    {
                                        var labelCount = 0;
                                        foreach (var label in productProperty.Labels.Where(w => w.Category == orderedProduct.ProductCategory))
                                        {
                                            // The same label scheme as for new orders. The
                                            // middle number is the unit position 0..Quantity-1.
                                            // The ordered product was saved before, so ordered.Id
                                            // is set.
                                            var labelText = $"WILULBL-{ordered.Id}-{i}-{labelCount}";
                                            var readyLabel = new ReadyProductLabel
                                            {
                                                IsScanned = false,
                                                QrText = labelText,
                                                OrderedProduct = ordered,
                                                ProductInstance = unit,
                                                ProductLabel = db.ProductLabels.FirstOrDefault(f => f.Id == label.Id),
                                            };
                                            db.ReadyProductLabels.Add(readyLabel);
                                            labelCount += 1;
                                        }
                                    }
                                }
                            }
                        }

                        // The row's amount is added, and the row's changes are saved before the
                        // next row.
                        totalPrice += ordered.Price * product.Quantity;
                        db.SaveChanges();
                    }

                    // The rebuilt total is stored and committed by the final SaveChanges.
                    order.TotalPrice = totalPrice;
                }

                // Queued deletions run after the rows are processed. For each line the units and
                // their labels go first, then its fabrics, then the line itself. Ids whose line no
                // longer exists are skipped.
                foreach (int removeid in removedOrders)
                {
                    OrderedProduct orderedProduct = db.OrderedProducts.Include(i => i.OrderedFabrics).Include(i => i.ProductInstances).ThenInclude(t => t.ProductLabel).FirstOrDefault(x => x.Id == removeid);
                    if (orderedProduct != null)
                    {
                        RemoveUnits(db, orderedProduct.ProductInstances);
                        if (orderedProduct.OrderedFabrics != null)
                        {
                            foreach (OrderedFabric fabric in orderedProduct.OrderedFabrics)
                            {
                                db.OrderedFabrics.Remove(fabric);
                            }
                        }
                        db.OrderedProducts.Remove(orderedProduct);
                    }
                }

                // Commits the order total, the last row's pending changes and all deletions.
                db.SaveChanges();
            });

            // After the save stage, a fresh order list replaces this window's content.
            Orders orders = new();
            MainWindow.SetContent(orders.Vm, orders.OrdersGrid);
        }

        private void Back_Click(object sender, RoutedEventArgs e)
        {
            // Back to the order list, as Save does at its end.
            Orders orders = new();
            MainWindow.SetContent(orders.Vm, orders.OrdersGrid);
        }

        /// <summary>
        /// Deletes the given units of an ordered product with their label records.
        /// </summary>
        private static void RemoveUnits(DravovelDb db, IEnumerable<ProductInstance> units)
        {
            // The units are copied to a list first. Removing them then never happens while the
            // source sequence is still being enumerated, which matters when that sequence filters
            // the same navigation collection.
            foreach (var unit in units.ToList())
            {
                // unit.ProductLabel holds the unit's ready labels, loaded by the callers' Include,
                // and they are removed before the unit.
                db.ReadyProductLabels.RemoveRange(unit.ProductLabel);
                db.ProductInstances.Remove(unit);
            }
        }

        /// <summary>
        /// Choosing a store sets the shipping address to that store's delivery address.
        /// </summary>
        private void Store_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ComboBox { SelectedItem: CustomerStore selectedStore })
            {
                Vm.ShippingAddress = selectedStore.DeliveryAddress;
            }
        }

        /// <summary>
        /// Returns the next order number from a per-year counter. The first order of a year creates
        /// the counter with LastId 1; later orders add 1.
        /// </summary>
        private string GetNextOrderNumber(DateTime orderdate)
        {
            int ret = 0;
            Helpers.DbAction(db => {
                int year = orderdate.Year;
                // The counter row for the order date's year is read, changed and saved within this
                // one callback.
                OrderNumber orderNr = db.OrderNumbers.FirstOrDefault(x => x.Year == year);
                if (orderNr == null)
                {
                    orderNr = new OrderNumber()
                    {
                        Year = year,
                        LastId = 1
                    };
                    db.OrderNumbers.Add(orderNr);
                }
                else
                {
                    orderNr.LastId = orderNr.LastId + 1;
                }
                ret = orderNr.LastId;
                db.SaveChanges();
            });

            // The year is shown as Year - 2000 in two digits and the counter in five: with Year -
            // 2000 equal to 7 and a counter of 42, the result is DRAVOVEL07-00042.
            return $"DRAVOVEL{(orderdate.Year - 2000):D2}-{ret:D5}";
        }

        private void GroupComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.RemovedItems.Count == 0)
            {
                return;
            }
        }

        /// <summary>
        /// Stores the selected row's Index in Vm.SelectedProduct.
        /// </summary>
        private void ProductsGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is DataGrid { SelectedItem: ProductItem prod })
            {
                Vm.SelectedProduct = prod.Index;
            }
        }

        /// <summary>
        /// One order line in the grid. Setting Quantity or Price recomputes IsInvalid, marks the
        /// row modified and raises both change notifications.
        /// </summary>
        public class ProductItem : BaseViewModel
        {
            private ProductEx2 _Product;
            private int? _Quantity;
            private decimal? _Price;
            private bool _IsInvalid;
            private bool _IsModified;
            private string _Comment;

            private void SetInvalid()
            {
                // Invalid unless both quantity and price are above zero. A null counts as invalid
                // because lifted comparisons with null are false, so quantity 1 with price null is
                // invalid.
                IsInvalid = !(Quantity > 0 && Price > 0);
            }

            public ProductEx2 Product
            {
                get => _Product;
                set
                {
                    _Product = value;
                    OnPropertyChanged("Product");
                }
            }

            public int? Quantity
            {
                get => _Quantity;
                set
                {
                    _Quantity = value;
                    SetInvalid();
                    // Any assignment, including one in an object initializer, sets IsModified.
                    // NewOrderGrid_Loaded sets IsModified = false last in its initializer, so its
                    // new rows end up unmodified.
                    IsModified = true;
                    OnPropertyChanged("Quantity");
                    OnPropertyChanged("IsInvalid");
                }
            }
            public decimal? Price
            {
                get => _Price;
                set
                {
                    _Price = value;
                    SetInvalid();
                    IsModified = true;
                    OnPropertyChanged("Price");
                    OnPropertyChanged("IsInvalid");
                }
            }

            public bool IsInvalid
            {
                get => _IsInvalid;
                set
                {
                    _IsInvalid = value;
                    OnPropertyChanged("IsInvalid");
                }
            }

            public bool IsModified
            {
                get => _IsModified;
                set
                {
                    _IsModified = value;
                    OnPropertyChanged("IsModified");
                }
            }

            public string Comment
            {
                get => _Comment;
                set
                {
                    _Comment = value;
                    OnPropertyChanged("Comment");
                }
            }

            public int Index { get; set; }
            /// <summary>
            /// Id of the saved OrderedProduct behind this row. Save_Click uses it to find the line,
            /// and ProductDelete_Click uses it to queue the deletion.
            /// </summary>
            public int OrderedProductId { get; set; }
            public bool IsPartSelected { get; set; }
            public string Name { get; set; }
            public string CategoryName { get; set; }
            public string Properties { get; set; }
            /// <summary>
            /// Fabric slots in order; a null entry is a slot with no fabric chosen.
            /// </summary>
            public ObservableCollection<Fabric> Fabrics { get; set; }
            /// <summary>
            /// The chosen fabrics' names for the fabric cell.
            /// </summary>
            public string FabricsText => string.Join("; ", Fabrics?.Select(f => f?.Name) ?? Enumerable.Empty<string>());
            /// <summary>
            /// Number of fabric slots, taken from the variant's base product.
            /// </summary>
            public int FabricCount { get; set; }
        }

        /// <summary>
        /// State the window binds to: customer and store choice, addresses, date, the rows and the
        /// loaded variants.
        /// </summary>
        public class ViewModel : BaseViewModel
        {
            private CustomerStore _SelectedStore;
            private Customer _SelectedCustomer;
            private string _BillingAddress;
            private string _ShippingAddress;
            private bool _IsCustomerSelected;
            private DateTime? _OrderDate;
            public ObservableCollection<Customer> Customers { get; set; }
            public ObservableCollection<CustomerStore> Stores { get; set; }
            public ObservableCollection<ProductItem> ProductList { get; set; } = new();
            public List<ProductEx2> Products { get; set; } = null;
            /// <summary>
            /// A field, not a property, holding the Index of the selected row.
            /// </summary>
            public int SelectedProduct;
            private bool _IsEditableField;

            public CustomerStore SelectedStore
            {
                get => _SelectedStore;
                set
                {
                    _SelectedStore = value;
                    OnPropertyChanged("SelectedStore");
                }
            }

            /// <summary>
            /// Assigning null raises a validation error on SelectedCustomer that Save_Click's
            /// HasErrors check can see; any other value clears it.
            /// </summary>
            public Customer SelectedCustomer
            {
                get => _SelectedCustomer;
                set
                {
                    _SelectedCustomer = value;
                    ClearErrors("SelectedCustomer");

                    if (value == null)
                    {
                        SetErrors("SelectedCustomer", new List<string> { "Kotelezo" });
                    }

                    OnPropertyChanged("SelectedCustomer");
                }
            }

            public string BillingAddress
            {
                get => _BillingAddress;
                set
                {
                    _BillingAddress = value;
                    OnPropertyChanged("BillingAddress");
                }
            }

            public string ShippingAddress
            {
                get => _ShippingAddress;
                set
                {
                    _ShippingAddress = value;
                    OnPropertyChanged("ShippingAddress");
                }
            }

            public string Comment { get; set; }

            public string CustomerOrderNr { get; set; }

            public bool IsCustomerSelected
            {
                get => _IsCustomerSelected;
                set
                {
                    _IsCustomerSelected = value;
                    OnPropertyChanged("IsCustomerSelected");
                }
            }

            public DateTime? OrderDate
            {
                get => _OrderDate;
                set
                {
                    _OrderDate = value;
                    OnPropertyChanged("OrderDate");
                }
            }

            public bool IsEditableField
            {
                get => _IsEditableField;
                set
                {
                    _IsEditableField = value;
                    OnPropertyChanged("IsEditableField");
                }
            }
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The typed text is rejected whenever Helpers.Numonly_Textbox returns true, because a
            // handled event drops the input.
            e.Handled = Helpers.Numonly_Textbox(sender, e);
        }

        // Load new products
        private void NewOrderGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded also fires when no modal was opened; then nothing is added.
            if (addProductModal == null)
            {
                return;
            }
            var results = addProductModal.SelectionResult;

            if (results != null)
            {
                // Each chosen variant becomes a row with quantity 1, no price (invalid until
                // priced) and empty fabric slots sized by its base product's FabricCount.
                foreach (AddProductModal.VariantEntry entry in results)
                {
                    if (entry?.Product != null)
                    {
                        Vm.ProductList.Add(new ProductItem()
                        {
                            Name = entry.Product.Name,
                            CategoryName = entry?.Product?.ProductCategory?.Name,
                            Product = entry?.Product,
                            Properties = GetProductProperties(entry?.ProductProperties)?.ToString(),
                            Quantity = 1,
                            Price = null,
                            FabricCount = entry.Product.BaseProduct.FabricCount,
                            Fabrics = new(),
                            IsModified = false,
                        });
                    }
                }
            }
            addProductModal = null;
        }

        /// <summary>
        /// Joins properties as "Group: Value", separated by "; ", with (€) after groups that affect
        /// price. Groups Size (price-affecting) and Color give "Size(€): L; Color: Red". A null
        /// list gives null and an empty list gives "".
        /// </summary>
        private string GetProductProperties(List<ProductProperty> props)
        {
            if (props == null)
            {
                return null;
            }

            bool first = true;
            StringBuilder ret = new();
            foreach (var prop in props)
            {
                if (!first)
                {
                    ret.Append("; ");
                }
                else
                {
                    first = false;
                }

                var priceOfGroup = prop?.Group?.AffectsPrice == true;
                ret.Append($"{prop.Group.Name}{(priceOfGroup ? "(€)" : "")}: {prop.Name}");
            }
            return ret.ToString();
        }

        /// <summary>
        /// When a priced row's cell loses focus, the price is stored as a price record for the
        /// row's top fabric priority and copied to related variants.
        /// </summary>
        private void DataGridCell_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Vm == null || Vm.ProductList == null || sender is not DataGridCell)
            {
                return;
            }

            var cell = sender as DataGridCell;
            var cellTag = cell?.Tag;
            var currentlyEdited = cellTag as ProductItem;

            if (currentlyEdited != null)
            {
                if (!currentlyEdited.Price.HasValue)
                {
                    return;
                }

                Helpers.DbAction(db => {
                    int currentHigh = 0;
                    PriceRecord priceRecord = null;
                    // The fabric with the highest category priority; slots without a category
                    // count as priority 0.
                    Fabric highestFabric = currentlyEdited.Fabrics?.OrderByDescending(o => o?.Category?.Priority ?? 0).FirstOrDefault();
                    if (highestFabric != null && highestFabric.Category != null)
                    {
                        currentHigh = highestFabric.Category.Priority;
                        // The newest record already valid for that priority. If there is none, a
                        // record with the row's price is created and also added to the row's
                        // product, so a later focus loss finds it.
                        priceRecord = currentlyEdited.Product?.PriceRecords?.
                            Where(w => w.FabricPriority == currentHigh).
                            OrderByDescending(o => o.ValidFrom).
                            Where(x => x.ValidFrom <= DateTime.Now).
                            FirstOrDefault();

                        if (priceRecord == null)
                        {
                            PriceRecord priceNew = new()
                            {
                                Price = currentlyEdited.Price.Value,
                                ValidFrom = DateTime.Now,
                                ProductEx = db.ProductExs.FirstOrDefault(x => x.Id == currentlyEdited.Product.Id),
                                FabricPriority = highestFabric.Category.Priority,
                            };
                            db.PriceRecords.Add(priceNew);
                            // The row's product keeps the new record too, so a later focus loss
                            // finds it.
                            currentlyEdited.Product.PriceRecords?.Add(priceNew);
                        }
                    }

                    // All variants are reloaded, and only other variants sharing the edited one's
                    // base product go on.
                    var products = db.ProductExs.Include(i => i.BaseProduct).Include(i => i.ProductProperties).ThenInclude(t => t.Group).Include(i => i.PriceRecords).ToList();
                    foreach (var productItem in products)
                    {
                        if (productItem.Id == currentlyEdited.Product?.Id)
                        {
                            continue;
                        }

                        // Only products with the same base product are considered
                        if (currentlyEdited.Product != null && currentlyEdited.Product.BaseProduct != null &&
                            productItem != null && productItem.BaseProduct != null)
                        {
                            if (currentlyEdited.Product.BaseProduct.Id != productItem.BaseProduct.Id)
                            {
                                continue;
                            }
                        }

                        // Propagation happens only when no record existed for that priority. This
                        // includes a row with no categorised fabric, where priceRecord stays null
                        // and currentHigh stays 0.
                        if (priceRecord == null && currentlyEdited.Product != null && currentlyEdited.Product.ProductProperties != null)
                        {
                            var currProps = currentlyEdited.Product.ProductProperties.ToList();
                            var itProps = productItem?.ProductProperties?.ToList();
                            var passed = false;

                            // A variant that differs in any price-affecting group is skipped. If
                            // only Size affects price, L/Blue shares the price of L/Red, but M/Red
                            // does not.
                            foreach (var currentlyEditedProp in currProps)
                            {
                                ProductProperty itemProp = itProps?.FirstOrDefault(x => x?.Group?.Id == currentlyEditedProp?.Group?.Id);
                                if (itemProp != null)
                                {
                                    if (itemProp.Group?.AffectsPrice == true && itemProp.Id != currentlyEditedProp?.Id)
                                    {
                                        passed = true;
                                        break;
                                    }
                                }
                            }
                            if (!passed && currentlyEdited.Price.HasValue)
                            {
                                // Rows of that variant in this order take the price only if every
                                // slot is filled and their top fabric priority is not above the
                                // edited row's.
                                var sameProducts = Vm.ProductList.Where(w => w.Product.Id == productItem.Id);
                                foreach (var prod in sameProducts)
                                {
                                    if (prod.Fabrics == null || prod.FabricCount > prod.Fabrics.Count)
                                    {
                                        continue;
                                    }

                                    var anySelected = prod.Fabrics.Where(w => w == null).Count();
                                    if (anySelected > 0)
                                    {
                                        continue;
                                    }

                                    var highestOverall = prod.Fabrics.OrderByDescending(o => o?.Category?.Priority ?? 0).FirstOrDefault();
                                    if (highestOverall == null || highestOverall.Category == null)
                                    {
                                        continue;
                                    }

                                    if (highestOverall.Category.Priority <= currentHigh)
                                    {
                                        prod.Price = currentlyEdited.Price;
                                    }
                                }

                                // The related variant gets its own record at the edited row's top
                                // priority, or 0 when the row has no fabric.
                                PriceRecord priceNew = new()
                                {
                                    Price = currentlyEdited.Price.Value,
                                    ValidFrom = DateTime.Now,
                                    ProductEx = db.ProductExs.FirstOrDefault(x => x.Id == productItem.Id),
                                    FabricPriority = highestFabric != null ? highestFabric.Category.Priority : 0,
                                };
                                db.PriceRecords.Add(priceNew);
                            }
                        }
                    }

                    // Prices copied into other rows show through Price's change notification; a
                    // grid refresh here would throw while the cell is being edited.
                    db.SaveChanges();
                });
            }
        }

        // Select the fabrics of the product
        private void SetFabrics_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button { Parent: DockPanel { Tag: ProductItem prod } })
            {
                // When fabrics are already set, the modal gets a copy of the first FabricCount
                // slots; a slot past the stored fabrics is empty. Cancelling the modal leaves the
                // item's fabrics unchanged.
                var fabrics = new List<Fabric>(prod.FabricCount);
                if (prod.Fabrics.Count != 0)
                {
                    for (var i = 0; i < prod.FabricCount; i++) {
                        fabrics.Add(prod.Fabrics.ElementAtOrDefault(i));
                    }
                }
                else
                {
                    fabrics = prod.Fabrics.ToList();
                }

                // The modal gets the slot count, the slot list and the row. Its Owner is the main
                // window, so it opens as that window's owned dialog.
                SetFabricsModal modal = new SetFabricsModal(prod.FabricCount, fabrics, prod);
                modal.Owner = MainWindow.Mw;
                if (modal.ShowDialog() == true)
                {
                    var res = modal.GetResult();
                    // The modal returns the fabrics first and the price second. Its price replaces
                    // the item's price when it found one.
                    prod.Price = res.Item2 ?? prod.Price;
                    // The collection is cleared and refilled in place, so the bound
                    // ObservableCollection instance stays the same.
                    prod.Fabrics.Clear();
                    foreach (var fab in res.Item1)
                    {
                        prod.Fabrics.Add(fab);
                    }
                }

                // FabricsText is computed and raises no change notification, so the grid is
                // refreshed to redraw it.
                ProductsGrid.Items.Refresh();
            }
        }
    }
}
