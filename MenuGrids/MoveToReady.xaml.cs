/*
 * Lets the user mark the product instances on one or more worksheets as ready, and writes that
 * status to the database. The constructor reloads each worksheet with its products and related
 * data inside a Helpers.DbAction callback. For each worksheet it adds a label to Vm.Panel, then
 * one DataGrid for each product that has instances. Each grid gets a SetReadyEntry whose Rows
 * collection is its ItemsSource, and these entries are kept in Vm.SetReadyEntries. Save_Click
 * later reads those entries, sets the checked and enabled instances to Ready, and saves once. Save
 * and Cancel both end by showing a new ProductionList in the main window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using Dravovel.Supplementary;
using Dravovel.Models;
using Dravovel.Db;
using Microsoft.EntityFrameworkCore;
using System.Collections.ObjectModel;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Interaction logic for MoveToReady.xaml
    /// </summary>
    public partial class MoveToReady : Window
    {
        /// <summary>
        /// Holds the generated UI for the window. Panel collects the worksheet labels and grids,
        /// Viewer shows Panel, and SetReadyEntries gets one entry per generated grid for Save_Click
        /// to read.
        /// </summary>
        public class ViewModel : BaseViewModel
        {
            /// <summary>
            /// The constructor sets this viewer's content to Panel after building each worksheet's
            /// controls.
            /// </summary>
            public ScrollViewer Viewer { get; set; } = new ScrollViewer();
            public DockPanel Panel { get; set; } = new DockPanel();
            /// <summary>
            /// Filled only by the constructor, one entry per product that has at least one
            /// instance. It stays empty when no worksheets are passed, so saving then writes
            /// nothing.
            /// </summary>
            public ObservableCollection<SetReadyEntry> SetReadyEntries { get; set; } = new ObservableCollection<SetReadyEntry>();
        }

        /// <summary>
        /// Backs one product's grid through Rows. Status and IsValid raise change notifications
        /// when set.
        /// </summary>
        public class SetReadyEntry : BaseViewModel
        {
            public WorksheetDetails.WorksheetDetailEntry Detail { get; set; }

            private WorksheetDetails.WorksheetEntryStatus? _Status;
            public WorksheetDetails.WorksheetEntryStatus? Status
            {
                get { return _Status; }
                set
                {
                    _Status = value;
                    OnPropertyChanged("Status");
                }
            }

            private bool _IsValid;
            public bool IsValid
            {
                get { return _IsValid; }
                set
                {
                    _IsValid = value;
                    OnPropertyChanged("IsValid");
                }
            }

            /// <summary>
            /// The constructor replaces this with a new collection and binds that same instance as
            /// the grid's ItemsSource, so rows added later appear in the grid.
            /// </summary>
            public ObservableCollection<ProductRow> Rows { get; set; } = new ObservableCollection<ProductRow>();
        }

        /// <summary>
        /// One grid row per product instance. Index and Product together identify the database
        /// instance in Save_Click, and IndexedProduct is a prebuilt TextBlock shown in the product
        /// column.
        /// </summary>
        public class ProductRow : BaseViewModel
        {
            public TextBlock? IndexedProduct { get; set; }
            /// <summary>
            /// Bound to the checkbox's IsEnabled. It is false for instances already Ready, and
            /// Save_Click skips any row where this is not true.
            /// </summary>
            public bool? IsEnabled { get; set; }
            private bool? _IsChecked;

            /// <summary>
            /// Starts true for every row. It is bound two-way with a PropertyChanged trigger, so
            /// each click reaches this property at once and Save_Click sees the current state.
            /// </summary>
            public bool? IsChecked
            {
                get { return _IsChecked; }
                set
                {
                    _IsChecked = value;
                    OnPropertyChanged("IsChecked");
                }
            }
            /// <summary>
            /// The instance's own Index from the database, not the 1-based display number shown in
            /// the row text.
            /// </summary>
            public int Index { get; set; }
            public OrderedProduct Product { get; set; }
            /// <summary>
            /// Copied from the instance at load. The cell style's OneTime DataTrigger compares it
            /// with Ready to colour the checkbox cell.
            /// </summary>
            public OrderedProductStatus Status { get; set; }

        }

        public ViewModel Vm { get; set; }

        private List<Worksheet> Worksheets;

        /// <summary>
        /// Builds the whole grid UI in code from the given worksheets. Vm is created before the
        /// null check, so the window always has a view model.
        /// </summary>
        public MoveToReady(List<Worksheet> worksheets)
        {
            InitializeComponent();
            Vm = new ViewModel();
            // A null or empty list leaves Panel and SetReadyEntries empty.
            if (worksheets is null || worksheets.Count == 0)
            {
                // NO-OP
            }
            else
            {
                Worksheets = worksheets;

                Helpers.DbAction(db =>
                {
                    foreach (var worksheet in worksheets)
                    {
                        // The worksheet is reloaded by Id with these includes so the fabrics,
                        // properties and groups, category, base product fabric categories,
                        // instances and order customer used below are loaded in one query.
                        var draftWorksheet = db.Worksheets
                                            .Where(w => w.Id == worksheet.Id)
                                            .Include(i => i.WorksheetProducts)
                                            .ThenInclude(t => t.Product.OrderedFabrics).ThenInclude(t => t.Fabric)
                                            .Include(i => i.WorksheetProducts)
                                            .ThenInclude(t => t.Product.Product.ProductProperties).ThenInclude(t => t.Group)
                                            .Include(i => i.WorksheetProducts)
                                            .ThenInclude(t => t.Product.Product.ProductCategory)
                                            .Include(i => i.WorksheetProducts)
                                            .ThenInclude(t => t.Product.Product.BaseProduct.FabricCategoryItems)
                                            .Include(i => i.WorksheetProducts)
                                            .ThenInclude(t => t.Product.ProductInstances)
                                            .Include(i => i.WorksheetProducts)
                                            .ThenInclude(t => t.Product.Order.Customer)
                                            .Include(i => i.WorksheetProducts)
                                            .Include(i => i.WorksheetProducts)
                                            .FirstOrDefault();

                        // The worksheet number labels the group of grids that follow it. A null
                        // number shows as an empty label.
                        var worksheetLabel = new Label
                        {
                            Foreground = Brushes.Black,
                            Padding = new Thickness(5),
                            VerticalAlignment = VerticalAlignment.Top,
                            Margin = new Thickness(20, 0, 0, 0),
                            Content = worksheet.WorkSheetNumber ?? ""
                        };
                        // Docking every child to the top stacks the label, then this worksheet's
                        // grids, in the order they are added.
                        DockPanel.SetDock(worksheetLabel, Dock.Top);
                        Vm.Panel.Children.Add(worksheetLabel);

                        foreach (var product in draftWorksheet.WorksheetProducts)
                        {
                            // Built once per product and reused for each of its instances.
                            // Properties are sorted by their group's Priority, so each row lists
                            // them in that group order.
                            var properties = product?.Product?.Product?.ProductProperties?.OrderBy(o => o.Group.Priority)
                                    .Select(s => new { Groupname = s?.Group?.Name, Name = s?.Name }).ToList();
                            var fabrics = new List<string>();

                            if (product?.Product?.OrderedFabrics != null)
                            {
                                // Fabrics are listed in Index order. The category list is filtered
                                // to this base product and sorted by Id, and that Id order fixes
                                // which position each fabric Index maps to.
                                var orderedFabrics = product?.Product?.OrderedFabrics?.OrderBy(o => o.Index);
                                var baseProductFabricCategories = product.Product.Product.BaseProduct.FabricCategoryItems.Where(w => w.BaseProduct.Id == product.Product.Product.BaseProduct.Id).OrderBy(o => o.Id).ToList();
                                foreach (var of in orderedFabrics)
                                {
                                    // The fabric's Index is used directly as a position in the
                                    // base product's fabric category list, so an ordered fabric
                                    // with Index 2 takes the third category's name; outside it "<?>".
                                    fabrics.Add($"{of.Fabric?.Name} ({(of.Index >= 0 && of.Index < baseProductFabricCategories.Count ? baseProductFabricCategories[of.Index].Name : "<?>")})");
                                }
                            }

                            // The null-conditional chain can give null. In C#, null > 0 is false,
                            // so a missing product or instance list produces no grid.
                            var instanceCount = product?.Product?.ProductInstances.Count;
                            if (instanceCount > 0)
                            {
                                var dataGrid = new DataGrid
                                {
                                    Margin = new Thickness(40, 20, 0, 20),
                                    Style = Application.Current.Resources["DravovelDataGrid"] as Style,
                                    HorizontalAlignment = HorizontalAlignment.Left,
                                    AutoGenerateColumns = false
                                };

                                // The row style is based on the shared DravovelDataGridRow
                                // resource. The two MultiTriggers below set a selected row's
                                // background by its AlternationIndex: white for index 0 and
                                // #f8f8f8 for index 1.
                                var datagridRowStyle = Application.Current.Resources["DravovelDataGridRow"] as Style;
                                var rowStyle = new Style
                                {
                                    BasedOn = datagridRowStyle,
                                    TargetType = typeof(DataGridRow)
                                };
                                rowStyle.TargetType = typeof(DataGridRow);
                                var rowStyleTriggerFirst = new MultiTrigger();
                                var rowStyleTriggerFirstIsSelectedCondition = new Condition()
                                {
                                    Property = DataGridRow.IsSelectedProperty,
                                    Value = true
                                };
                                var rowStyleTriggerFirstIndexCondition = new Condition()
                                {
                                    Property = DataGridRow.AlternationIndexProperty,
                                    Value = 0
                                };
                                rowStyleTriggerFirst.Conditions.Add(rowStyleTriggerFirstIsSelectedCondition);
                                rowStyleTriggerFirst.Conditions.Add(rowStyleTriggerFirstIndexCondition);
                                rowStyleTriggerFirst.Setters.Add(new Setter(DataGridRow.BackgroundProperty, Brushes.White));

                                rowStyle.Triggers.Add(rowStyleTriggerFirst);

                                var rowStyleTrigger = new MultiTrigger();
                                var rowStyleTriggerIsSelectedCondition = new Condition()
                                {
                                    Property = DataGridRow.IsSelectedProperty,
                                    Value = true
                                };
                                var rowStyleTriggerIndexCondition = new Condition()
                                {
                                    Property = DataGridRow.AlternationIndexProperty,
                                    Value = 1
                                };
                                rowStyleTrigger.Conditions.Add(rowStyleTriggerIsSelectedCondition);
                                rowStyleTrigger.Conditions.Add(rowStyleTriggerIndexCondition);
                                rowStyleTrigger.Setters.Add(new Setter(DataGridRow.BackgroundProperty, (SolidColorBrush)
                                        new BrushConverter().ConvertFrom("#f8f8f8")));

                                rowStyle.Triggers.Add(rowStyleTrigger);

                                dataGrid.RowStyle = rowStyle;

                                // The grid has two columns: a checkbox column and a product
                                // description column.
                                dataGrid.MinColumnWidth = 100;

                                var dataGridCheckbox = new DataGridTemplateColumn
                                {
                                    Header = "Legyártva"
                                };

                                // Cells in the checkbox column turn light green when the row's
                                // Status is Ready. The binding is OneTime because
                                // ProductRow.Status sends no change notifications.
                                var dataGridCheckboxStyle = new Style(typeof(DataGridCell), Application.Current.Resources["DravovelDataGridCell"] as Style);

                                var dataGridCheckboxIndexTrigger = new DataTrigger
                                {
                                    Binding = new Binding("Status") { Mode = BindingMode.OneTime },
                                    Value = OrderedProductStatus.Ready

                                };
                                dataGridCheckboxIndexTrigger.Setters.Add(new Setter(DataGridCell.BackgroundProperty, Brushes.LightGreen));
                                dataGridCheckboxStyle.Triggers.Add(dataGridCheckboxIndexTrigger);
                                dataGridCheckbox.CellStyle = dataGridCheckboxStyle;

                                // The cell template is built with FrameworkElementFactory as a
                                // DockPanel that holds one styled CheckBox. The CheckBox is bound
                                // to the row's IsChecked and IsEnabled.
                                var etemplate = new DataTemplate
                                {
                                    DataType = typeof(DataGridCell)
                                };

                                var pannelFactory = new FrameworkElementFactory(typeof(DockPanel));

                                var checkboxfactory = new FrameworkElementFactory(typeof(CheckBox));
                                checkboxfactory.SetValue(FrameworkElement.StyleProperty, Application.Current.Resources["DravovelCheckBox"] as Style);
                                checkboxfactory.SetValue(FrameworkElement.MarginProperty, new Thickness(0));

                                var checkboxBinding = new Binding("IsChecked");
                                checkboxBinding.Mode = BindingMode.TwoWay;
                                checkboxBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                                checkboxfactory.SetBinding(CheckBox.IsCheckedProperty, checkboxBinding);

                                var isEnabledBinding = new Binding("IsEnabled");
                                checkboxfactory.SetBinding(CheckBox.IsEnabledProperty, isEnabledBinding);

                                pannelFactory.AppendChild(checkboxfactory);
                                etemplate.VisualTree = pannelFactory;
                                dataGridCheckbox.CellTemplate = etemplate;

                                dataGrid.Columns.Add(dataGridCheckbox);

                                var dataGridFirstColumn = new DataGridTemplateColumn
                                {
                                    Header = "Termék"
                                };

                                // The product column shows the row's prebuilt TextBlock through a
                                // ContentPresenter bound to IndexedProduct.
                                var templateFirst = new DataTemplate
                                {
                                    DataType = typeof(DataGridCell)
                                };

                                var firstStackPanel = new FrameworkElementFactory(typeof(ContentPresenter));

                                var firstIndexBinding = new Binding("IndexedProduct");
                                firstStackPanel.SetBinding(ContentPresenter.ContentProperty, firstIndexBinding);

                                templateFirst.VisualTree = firstStackPanel;
                                dataGridFirstColumn.CellTemplate = templateFirst;

                                dataGrid.Columns.Add(dataGridFirstColumn);
                                // Each product gets a fresh entry. The grid is bound to its Rows
                                // before any rows are added, and the ObservableCollection then
                                // pushes each added row to the grid.
                                var entry = new SetReadyEntry { Rows = new ObservableCollection<ProductRow>() };
                                dataGrid.ItemsSource = entry.Rows;

                                DockPanel.SetDock(dataGrid, Dock.Top);
                                Vm.Panel.Children.Add(dataGrid);

                                // Display numbering starts at 1, so rows read "(1) …", "(2) …" in
                                // the order of ProductInstances.
                                var index = 1;
                                foreach (var instance in product?.Product?.ProductInstances)
                                {

                                    var dataGridFirstColumnText = new TextBlock()
                                    {
                                        TextWrapping = TextWrapping.Wrap,
                                        Padding = new Thickness(5),
                                        Foreground = Brushes.Black
                                    };
                                    // Bold header made of the display number, the ordered
                                    // product's name and the category name, followed by " - ".
                                    var dataGridFirstColumnTextHeaderInline = new Run($"({index++}) {product?.Product?.Name} {product?.Product?.Product?.ProductCategory?.Name} - ")
                                    {
                                        FontWeight = FontWeights.ExtraBold
                                    };
                                    dataGridFirstColumnText.Inlines.Add(dataGridFirstColumnTextHeaderInline);

                                    // The flag adds "; " before every property except the first.
                                    // For example, groups Color and Size give "Color: red; Size:
                                    // L", with the group names in bold.
                                    var separatorFirst = false;
                                    foreach (var property in properties)
                                    {
                                        if (separatorFirst)
                                        {
                                            dataGridFirstColumnText.Inlines.Add("; ");
                                        }
                                        else
                                        {
                                            separatorFirst = true;
                                        }

                                        var propHType = new Run(property.Groupname)
                                        {
                                            FontWeight = FontWeights.Bold
                                        };

                                        dataGridFirstColumnText.Inlines.Add(propHType);
                                        dataGridFirstColumnText.Inlines.Add($": {property.Name}");

                                    }

                                    // The fabric list follows in a separate run, joined with "; ".
                                    // With no ordered fabrics only the bold " Szövet: " header
                                    // appears.
                                    var styleHeader = new Run(" Szövet: ")
                                    {
                                        FontWeight = FontWeights.Bold
                                    };
                                    dataGridFirstColumnText.Inlines.Add(styleHeader);
                                    var style = new Run(string.Join("; ", fabrics));
                                    dataGridFirstColumnText.Inlines.Add(style);

                                    // Rows start checked. Instances that are already Ready are
                                    // disabled, so their checkbox cannot be changed and Save_Click
                                    // leaves them untouched.
                                    var productRow = new ProductRow
                                    {
                                        IndexedProduct = dataGridFirstColumnText,
                                        IsChecked = true,
                                        Index = instance.Index,
                                        Product = instance.OrderedProduct,
                                        IsEnabled = !(instance.Status == OrderedProductStatus.Ready),
                                        Status = instance.Status
                                    };
                                    entry.Rows.Add(productRow);
                                }

                                // The entry is recorded even though its rows are added above.
                                // Save_Click iterates these entries, not the grids.
                                Vm.SetReadyEntries?.Add(entry);
                            }

                        }


                        // This runs once per worksheet. It assigns the same Panel every time, so
                        // the viewer ends up showing all worksheets.
                        Vm.Viewer.Content = Vm.Panel;
                    }
                });
            }
        }


        /// <summary>
        /// Writes the Ready status for the selected rows, then always switches the main window to a
        /// new ProductionList, whether or not anything was saved.
        /// </summary>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            if (Vm.SetReadyEntries != null && Vm.SetReadyEntries.Count != 0)
            {
                Helpers.DbAction(db =>
                {
                    foreach (var readyEntry in Vm.SetReadyEntries)
                    {
                        if (readyEntry.Rows != null)
                        {
                            foreach (var row in readyEntry.Rows)
                            {
                                // IsEnabled and IsChecked are nullable, so a null value counts as
                                // not selected. Rows that were already Ready are excluded because
                                // IsEnabled is false.
                                if (row.IsEnabled == true && row.IsChecked == true)
                                {
                                    // The instance is found by its ordered product's Id plus its
                                    // Index. If no instance matches, the row is skipped without an
                                    // error.
                                    var instance = db.ProductInstances.Include(i => i.OrderedProduct).FirstOrDefault(f => f.OrderedProduct.Id == row.Product.Id && f.Index == row.Index);
                                    if (instance != null)
                                    {
                                        instance.Status = OrderedProductStatus.Ready;
                                    }
                                }
                            }
                        }
                    }
                    // All status changes from every entry are saved together in one SaveChanges
                    // call at the end.
                    db.SaveChanges();
                });
            }
            // Navigation happens after the database work inside DbAction, so the new
            // ProductionList is created after the save.
            var pc = new ProductionList();
            MainWindow.SetContent(pc.Vm, pc.ProductionListGrid);
        }

        /// <summary>
        /// Leaves without writing to the database. Checkbox changes made in this window exist only
        /// in Vm and are dropped.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Creates a new ProductionList, the same view Save_Click shows, and makes it the main
            // window's content.
            var pc = new ProductionList();
            MainWindow.SetContent(pc.Vm, pc.ProductionListGrid);
        }
    }
}
