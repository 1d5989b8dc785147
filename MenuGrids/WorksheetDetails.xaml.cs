/*
 * Shows the production plan of one worksheet. The constructor loads the worksheet with its
 * products, orders, customers, properties and fabrics, and turns each product into a
 * WorksheetDetailEntry in the view model's observable collection. Each entry carries a formatted
 * name block, a property block, a ready/in-production count, a status and a fabric summary. The
 * check box handlers select or clear rows, skipping Ready rows when selecting. Setting quantities
 * ready writes to the database, then rebuilds the whole view from the stored production list entry
 * so the counts are fresh; the print buttons hand the rows or the worksheet to other windows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.EntityFrameworkCore;
using Dravovel.Db;
using Dravovel.Models;
using Dravovel.Modals;
using Dravovel.Supplementary;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Interaction logic for WorksheetDetails.xaml
    /// </summary>
    public partial class WorksheetDetails : Window
    {
        /// <summary>
        /// Created before the database query, so rows built inside the query go into a collection
        /// that already exists.
        /// </summary>
        public ViewModel Vm { get; set; }
        /// <summary>
        /// Kept from the constructor so SetReady_Click can build a fresh window for the same
        /// production list entry after saving.
        /// </summary>
        private ProductionList.ProductionListEntry ProductionListEntry { get; set; }

        public WorksheetDetails(ProductionList.ProductionListEntry productionListEntry)
        {
            InitializeComponent();

            // The caption joins a fixed text with the worksheet number; number 42 gives "GYÁRTÁSI
            // TERV 42".
            Vm = new()
            {
                WorksheetDetailEntries = new ObservableCollection<WorksheetDetailEntry>(),
                LabelText = "GYÁRTÁSI TERV " + productionListEntry.WorksheetNumber,
                Worksheet = productionListEntry.Worksheet
            };

            // The query and all row building run inside this callback, which receives the database
            // context as db.
            Supplementary.Helpers.DbAction((db) =>
            {
                // Each Include path matches a navigation read further down (order and customer,
                // category, base product fabric slots, properties with their groups, ordered
                // fabrics), because the rows are built from this one loaded graph.
                var w = db.Worksheets.Include(i => i.WorksheetProducts)
                    .ThenInclude(t => t.Product)
                        .ThenInclude(t => t.Order)
                            .ThenInclude(t => t.Customer)
                    .Include(i => i.WorksheetProducts)
                        .ThenInclude(t => t.Product)
                            .ThenInclude(t => t.Product)
                                .ThenInclude(t => t.ProductCategory)
                    .Include(i => i.WorksheetProducts)
                        .ThenInclude(t => t.Product)
                            .ThenInclude(t => t.Product)
                                .ThenInclude(t => t.BaseProduct)
                                    .ThenInclude(t => t.FabricCategoryItems)
                    .Include(i => i.WorksheetProducts)
                        .ThenInclude(t => t.Product)
                            .ThenInclude(t => t.Product)
                                .ThenInclude(t => t.ProductProperties)
                                    .ThenInclude(t => t.Group)
                    .Include(i => i.WorksheetProducts)
                        .ThenInclude(t => t.Product)
                            .ThenInclude(t => t.OrderedFabrics)
                                .ThenInclude(t => t.Fabric)
                    .Where(w => (productionListEntry != null && w.Id == productionListEntry.Worksheet.Id))
                    .FirstOrDefault();

                ProductionListEntry = productionListEntry;

                // Adatok lekérésének feldolgozása
                if (w is null || w.WorksheetProducts is null)
                {
                }
                else
                {
                    // A product or property list that is missing gives no properties, and a
                    // property with no group sorts first.
                    foreach (var productEntry in w.WorksheetProducts)
                    {
                        // A tulajdonságok leírásához szükséges adatok lekérdezése
                        var props = (productEntry?.Product?.Product?.ProductProperties ?? new List<ProductProperty>())
                            .OrderBy(o => o.Group?.Priority)
                                .Select(s => new { Groupname = s?.Group?.Name, Name = s?.Name })
                                    .ToList();

                        // Az adatok és tipus allapotok eltárolása
                        var nameText = new TextBlock() { TextWrapping = TextWrapping.Wrap };
                        nameText.Inlines.Add(new Run($"{productEntry?.Product?.Name} {productEntry?.Product?.Product?.ProductCategory?.Name}") { FontWeight = FontWeights.ExtraBold });
                        // The anonymous items are never null, so this only tests whether any
                        // property exists.
                        if (props.FirstOrDefault() != null)
                        {
                            var first = props.First();
                            // With properties ordered as (Color: Red) then (Size: L), the name
                            // block ends with " (Color: Red) " and only Size: L goes into the
                            // property block.
                            nameText.Inlines.Add(new Run($" ({first.Groupname}") { FontWeight = FontWeights.DemiBold });
                            nameText.Inlines.Add($": {first.Name}) ");
                        }

                        var propsText = new TextBlock() { TextWrapping = TextWrapping.Wrap };
                        bool afterFirstProperty = false;
                        // Skips the first property, which the name block already shows; with no
                        // properties the count is -1 and TakeLast yields nothing.
                        foreach (var i in props.TakeLast(props.Count - 1))
                        {
                            // The separator goes before every item but the first, giving text like
                            // "Color: Red; Size: L".
                            if (afterFirstProperty) propsText.Inlines.Add("; "); else afterFirstProperty = true;
                            propsText.Inlines.Add(new Run(i.Groupname) { FontWeight = FontWeights.Bold });
                            propsText.Inlines.Add($": {i.Name}");
                        }


                        // Produced shows ready over in production, with a missing count read as 0:
                        // 3 ready and 5 in production give "3 / 5", and no ready count gives "0 /
                        // 5".
                        var wpe = new WorksheetDetailEntry()
                        {
                            Order = productEntry?.Product?.Order?.OrderNumber,
                            Produced = $"{productEntry?.QuantityReady ?? 0} / {productEntry?.QuantityInProduction ?? 0}",
                            Name = $"{productEntry?.Product?.Name} {productEntry?.Product?.Product?.ProductCategory?.Name}",
                            PropsContent = propsText,
                            NameContent = nameText,
                            Customer = productEntry?.Product?.Order?.Customer?.Name,

                            WorksheetProductEntry = productEntry

                        };

                        // A ready count of 0 (or none) is NotStarted even when Quantity is also 0; Ready
                        // needs a nonzero count equal to Quantity.
                        if ((productEntry?.QuantityReady ?? 0) == 0)
                        {
                            wpe.Status = WorksheetEntryStatus.NotStarted;
                        }
                        else if (productEntry?.Quantity == productEntry?.QuantityReady)
                        {
                            // Quantity 5 with 5 ready gives Ready; Quantity 5 with 3 ready falls
                            // through to InProgress.
                            wpe.Status = WorksheetEntryStatus.Ready;
                        }
                        else
                        {
                            wpe.Status = WorksheetEntryStatus.InProgress;
                        }

                        // When OrderedFabrics is null, Fabric stays null on the row.
                        if (productEntry.Product.OrderedFabrics is not null)
                        {
                            var afterFirstFabric = false;
                            var sb = new StringBuilder();
                            // Fabrics are written in Index order, so the output runs in slot
                            // order.
                            var os = productEntry.Product.OrderedFabrics.OrderBy(o => o.Index);
                            // Fabric slot names are read by each ordered fabric's Index from the
                            // slots in the order they were made; an Index outside them shows "<?>".
                            var fabricSlots = productEntry.Product.Product.BaseProduct.FabricCategoryItems
                                .Where(w => w.BaseProduct.Id == productEntry.Product.Product.BaseProduct.Id).OrderBy(o => o.Id).ToList();
                            foreach (var of in os)
                            {
                                if (afterFirstFabric)
                                {
                                    sb.Append("; ");
                                }
                                // With slots named A and B and fabrics X at Index 1 and Y at Index
                                // 0, the text is "A: Y; B: X"; an Index of 2 prints "<?>: " before
                                // the fabric name, and a null Fabric leaves the name empty.
                                sb.Append(of.Index >= 0 && of.Index < fabricSlots.Count ? fabricSlots[of.Index].Name : "<?>").Append(": ");
                                sb.Append(of.Fabric?.Name);
                                afterFirstFabric = true;
                            }

                            wpe.Fabric = sb.ToString();
                        }

                        // Adding to the ObservableCollection notifies bound controls, so each row
                        // appears as it is built.
                        Vm.WorksheetDetailEntries.Add(wpe);
                    }
                }
            });
        }

        /// <summary>
        /// One grid row; Produced, IsSelected and Status raise change notifications, while the
        /// other properties are set once when the row is built.
        /// </summary>
        public class WorksheetDetailEntry : BaseViewModel
        {
            public string Order { get; set; }
            public string Name { get; set; }
            public string Props { get; set; }
            public TextBlock PropsContent { get; set; }
            public TextBlock NameContent { get; set; }
            public string Customer { get; set; }

            public string Fabric { get; set; }

            private string _Produced;

            public string Produced
            {
                get { return _Produced; }
                set
                {
                    _Produced = value;
                    OnPropertyChanged("Produced");
                }
            }

            private bool _IsSelected;

            public bool IsSelected
            {
                get { return _IsSelected; }
                set
                {
                    _IsSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }

            private WorksheetEntryStatus? _Status;

            public WorksheetEntryStatus? Status
            {
                get { return _Status; }
                set
                {
                    _Status = value;
                    OnPropertyChanged("Status");
                }
            }

            /// <summary>
            /// The loaded entity behind the row; SetReady_Click reads its Id to find the database
            /// row to update.
            /// </summary>
            public WorksheetProductEntry WorksheetProductEntry { get; set; }
        }

        /// <summary>
        /// Chosen by the constructor from the ready and ordered quantities of each product.
        /// </summary>
        public enum WorksheetEntryStatus
        {
            Ready,
            InProgress,
            NotStarted
        }

        /// <summary>
        /// Window-level data: the rows, the caption, and the worksheet that the ready and print
        /// actions pass on.
        /// </summary>
        public class ViewModel : BaseViewModel
        {
            public ObservableCollection<WorksheetDetailEntry> WorksheetDetailEntries { get; set; }

            private string _LabelText;

            public string LabelText
            {
                get { return _LabelText; }
                set
                {
                    _LabelText = value;
                    OnPropertyChanged("LabelText");
                }
            }

            private bool _IsSelected;

            public bool IsSelected
            {
                get { return _IsSelected; }
                set
                {
                    _IsSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }

            public Worksheet Worksheet { get; set; }
        }

        /// <summary>
        /// Selects every row except those already Ready, so finished products stay unselected.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (Vm.WorksheetDetailEntries == null)
            {

            }
            else
            {
                foreach (var i in Vm.WorksheetDetailEntries)
                {
                    if (i is null || i.Status == WorksheetEntryStatus.Ready)
                    {

                    }
                    else
                        i.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Clears the selection on every row, Ready rows included.
        /// </summary>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Vm.WorksheetDetailEntries == null)
            {

            }
            else
            {
                foreach (var i in Vm.WorksheetDetailEntries)
                {
                    if (i is null)
                    {

                    }
                    else
                        i.IsSelected = false;
                }
            }
        }

        private void SetReady_Click(object sender, RoutedEventArgs e)
        {
            // All rows go to the modal; its result lists the rows together with the quantity to
            // add for each.
            var modal = new SetReadyModal(Vm.WorksheetDetailEntries.ToList(), Vm.Worksheet);
            // A cancelled dialog or a null dialog result leaves the database untouched.
            if (modal.ShowDialog() != true)
                return;
            Helpers.DbAction(db =>
            {
                foreach (var entry in modal.GetResult())
                {
                    // Each row is reloaded by Id in this context; First throws if no row with that
                    // Id exists.
                    var wpe = db.Set<WorksheetProductEntry>().First(f => f.Id == entry.Detail.WorksheetProductEntry.Id);
                    // Adds to the stored count rather than overwriting it, with null read as 0: a
                    // stored 2 plus 3 gives 5.
                    wpe.QuantityReady = (wpe.QuantityReady ?? 0) + entry.ToSetReady;
                }
                // One SaveChanges after the loop writes all updated rows together.
                db.SaveChanges();
            });
            // A new window re-runs the constructor's query, so statuses and counts reflect the
            // saved values; its grid replaces the current content of the main window.
            var details = new WorksheetDetails(ProductionListEntry);
            MainWindow.SetContent(details.Vm, details.WorksheetDetailsGrid);
        }

        private void LabelPrint_Click(object sender, RoutedEventArgs e)
        {
            var lm = new PrintLabelModal(Vm.WorksheetDetailEntries.ToList(), Vm.Worksheet);
            // The handler ends once the label dialog closes, whatever its result.
            if (lm.ShowDialog() == false)
            {
                return;
            }
        }

        private void WorksheetPrint_Click(object sender, RoutedEventArgs e)
        {
            // The print view takes a list, so the single worksheet is wrapped in one.
            var l = new List<Worksheet>();
            l.Add(Vm.Worksheet);
            WorksheetPrint wp = new WorksheetPrint(l);
            MainWindow.SetContent(wp.Vm, wp.WorksheetPrintGrid);
        }
    }
}
