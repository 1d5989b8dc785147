/*
 * Builds a screen for choosing which product labels to print from a set of worksheets, then prints
 * the chosen labels as a PDF and records them as printed. The constructor loads the chosen
 * worksheets with their products, properties, labels and per-instance label records. For each
 * worksheet entry it adds a summary text and a DataGrid to Vm.Products, with one row per product
 * instance and one checkbox column per label of the product's category. Each grid row is a DgRow
 * whose CheckBoxes array holds one slot per label column, and CbAny and CbAll keep its All flag in
 * step with those slots. Print_Click calls GenerateQrCodes, which turns every ticked slot into one
 * label image, shows the images as a PDF through ShowPdf, sets IsPrinted on the matching label
 * records and then switches the main window to the production list.
 */
using Microsoft.EntityFrameworkCore;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using Dravovel.Controls;
using Dravovel.Db;
using Dravovel.Models;
using Dravovel.Supplementary;


namespace Dravovel.MenuGrids
{
    public partial class PrintLabels
    {
        /// <summary>
        /// Replaced by a fresh ViewModel in the constructor, so only the instance created there
        /// holds the generated controls.
        /// </summary>
        public ViewModel Vm { get; set; } = new ViewModel();
        public BackgroundConverter BgConverter { get; set; } = new BackgroundConverter();

        /// <summary>
        /// Only worksheets whose Id appears in Sheets are shown, in the order the query returns
        /// them rather than the order of Sheets.
        /// </summary>
        public PrintLabels(List<Worksheet> Sheets)
        {
            InitializeComponent();

            Vm = new ViewModel();
            Vm.Viewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            Helpers.DbAction(db =>
            {
                // The Id filter runs in memory after AsEnumerable, so every worksheet is loaded
                // with the full include graph before it is narrowed down. The includes bring in
                // everything the summary, the grid and the printed label need later, including
                // per-instance label records and their categories.
                var worksheets = db.Worksheets
                    .Include(i => i.WorksheetProducts)
                    .Include(i => i.WorksheetProducts)
                    .ThenInclude(i => i.Product)
                    .ThenInclude(t => t.Order)
                    .ThenInclude(t => t.Customer)
                    .Include(i => i.WorksheetProducts).ThenInclude(t => t.Product).ThenInclude(t => t.Product).ThenInclude(t => t.ProductCategory)
                    .Include(i => i.WorksheetProducts).ThenInclude(t => t.Product).ThenInclude(t => t.Product).ThenInclude(t => t.ProductCategory).ThenInclude(t => t.Labels).ThenInclude(t => t.Property)
                    .Include(i => i.WorksheetProducts).ThenInclude(t => t.Product).ThenInclude(t => t.Product).ThenInclude(t => t.ProductProperties)
                    .Include(i => i.WorksheetProducts).ThenInclude(t => t.Product).ThenInclude(t => t.Product).ThenInclude(t => t.ProductProperties).ThenInclude(t => t.Group)
                    .Include(i => i.WorksheetProducts).ThenInclude(t => t.Product).ThenInclude(t => t.Product).ThenInclude(t => t.BaseProduct).ThenInclude(t => t.FabricCategoryItems)
                    .Include(i => i.WorksheetProducts).ThenInclude(t => t.Product).ThenInclude(t => t.OrderedFabrics).ThenInclude(t => t.Fabric)
                    .Include(i => i.WorksheetProducts).ThenInclude(t => t.Product).ThenInclude(t => t.ProductInstances).ThenInclude(t => t.ProductLabel).ThenInclude(t => t.ProductLabel).ThenInclude(t => t.Category)
                .AsEnumerable()
                .Where(w => Sheets.FirstOrDefault(f => f.Id == w.Id) != null).ToList();

                foreach (var worksheet in worksheets)
                {
                    // Header for the worksheet; every control that follows is docked to the top of
                    // Vm.Products, so the controls stack in the order they are added.
                    Label sheetLabel = new Label()
                    {
                        Foreground = System.Windows.Media.Brushes.Black,
                        Padding = new Thickness(5),
                        VerticalAlignment = System.Windows.VerticalAlignment.Top,
                        Margin = new Thickness(20, 0, 0, 0),
                        Content = worksheet.WorkSheetNumber
                    };

                    DockPanel.SetDock(sheetLabel, Dock.Top);
                    Vm.Products.Children.Add(sheetLabel);

                    if (worksheet.WorksheetProducts is null)
                        continue;

                    foreach (var worksheetEntry in worksheet.WorksheetProducts)
                    {
                        // Properties are ordered by their group's priority; a property without a
                        // group gives a null key, which LINQ's default comparer sorts before any
                        // number.
                        List<(string Groupname, string Name)> properties = (worksheetEntry?.Product?.Product?.ProductProperties)
                            ?.OrderBy(o => o.Group?.Priority)
                            .Select(s => (s?.Group?.Name, s?.Name))
                            .ToList();

                        var textBlock = new TextBlock();
                        textBlock.TextWrapping = TextWrapping.Wrap;
                        textBlock.Margin = new Thickness(20, 0, 0, 0);
                        textBlock.Padding = new Thickness(5);
                        textBlock.Foreground = System.Windows.Media.Brushes.Black;

                        // For example, quantity 2, product name "X" and category "Y" give "2 db -
                        // X Y - ", shown in extra bold before the property list.
                        var header = new Run($"{worksheetEntry?.Quantity} db - {worksheetEntry?.Product?.Name} {worksheetEntry?.Product?.Product?.ProductCategory?.Name} - ");
                        header.FontWeight = FontWeights.ExtraBold;
                        textBlock.Inlines.Add(header);

                        // The flag becomes true after the first property. From then on a "; "
                        // separator goes before each following property.
                        bool afterFirst = false;
                        foreach (var (Groupname, Name) in properties)
                        {
                            if (afterFirst)
                            {
                                textBlock.Inlines.Add("; ");
                            }
                            else
                            {
                                afterFirst = true;
                            }

                            var groupName = new Run(Groupname);
                            groupName.FontWeight = FontWeights.Bold;
                            textBlock.Inlines.Add(groupName);
                            // Each property appears as a bold group name followed by ": " and the
                            // property name, such as "Color: Red; Size: L".
                            textBlock.Inlines.Add(": " + Name);
                        }

                        DockPanel.SetDock(textBlock, Dock.Top);
                        Vm.Products.Children.Add(textBlock);

                        var productProperties = worksheetEntry.Product.Product.ProductProperties;
                        // A value keeps labels for each product type; only those of this product's type
                        // get a column.
                        var category = worksheetEntry.Product.Product.ProductCategory;

                        var labelVisual = new TextBlock();
                        labelVisual.Margin = new Thickness(40, 0, 0, 10);
                        // This text block collects the names of the labels that get a column, and
                        // is shown only when the product has at least one.
                        var relatedLabels = new Run("Kapcsolódó címkék: ");
                        relatedLabels.FontWeight = FontWeights.Bold;
                        labelVisual.Inlines.Add(relatedLabels);
                        labelVisual.Foreground = System.Windows.Media.Brushes.Black;

                        var dataGrid = new DataGrid();
                        dataGrid.Margin = new Thickness(40, 0, 0, 0);
                        dataGrid.Style = Application.Current.Resources["DravovelDataGrid"] as Style;
                        dataGrid.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        dataGrid.AutoGenerateColumns = false;
                        var rowStyle = Application.Current.Resources["DravovelDataGridRow"] as Style;
                        // The row style extends the application's row style and adds two triggers
                        // that apply only to selected rows.
                        var dataGridRowStyle = new Style { BasedOn = rowStyle, TargetType = typeof(DataGridRow) };
                        var trigger = new MultiTrigger();
                        var ct1 = new Condition { Property = DataGridRow.IsSelectedProperty, Value = true };
                        var ct2 = new Condition { Property = DataGridRow.AlternationIndexProperty, Value = 0 };
                        trigger.Conditions.Add(ct1);
                        trigger.Conditions.Add(ct2);
                        // A selected row with alternation index 0 gets a white background instead
                        // of the selection color.
                        var st1 = new Setter(DataGridRow.BackgroundProperty, System.Windows.Media.Brushes.White);
                        trigger.Setters.Add(st1);
                        dataGridRowStyle.Triggers.Add(trigger);

                        var trigger2 = new MultiTrigger();
                        var ct21 = new Condition { Property = DataGridRow.IsSelectedProperty, Value = true };
                        var ct22 = new Condition { Property = DataGridRow.AlternationIndexProperty, Value = 1 };
                        trigger2.Conditions.Add(ct21);
                        trigger2.Conditions.Add(ct22);
                        // A selected row with alternation index 1 gets the #f8f8f8 background, so
                        // selecting a row does not change its look.
                        trigger2.Setters.Add(new Setter(DataGridRow.BackgroundProperty, new BrushConverter().ConvertFrom("#f8f8f8")));
                        dataGridRowStyle.Triggers.Add(trigger2);
                        dataGrid.RowStyle = dataGridRowStyle;

                        dataGrid.MinColumnWidth = 100;

                        // One ProductRows per worksheet entry; its Rows collection is the grid's
                        // ItemsSource and is what GenerateQrCodes walks later.
                        var pr = new ProductRows
                        {
                            Rows = new ObservableCollection<DgRow>(),
                            Worksheet = worksheetEntry.Worksheet,
                            OrderedProduct = worksheetEntry.Product
                        };

                        Vm.Rows.Add(pr);
                        dataGrid.ItemsSource = pr.Rows;

                        var counterColumn = new DataGridTextColumn();
                        counterColumn.Header = "Sorszám";
                        // Shows DgRow.Index, which is the instance's zero-based Index plus one.
                        counterColumn.Binding = new Binding(nameof(DgRow.Index));
                        dataGrid.Columns.Add(counterColumn);

                        // The All column: its checkbox is bound to DgRow.All, and its Tag is bound
                        // to the row itself so that CbAll knows which row was clicked.
                        var templateColumnAll = new DataGridTemplateColumn { Header = "Mind" };
                        var dataTemplate = new DataTemplate { DataType = typeof(DataGridCell) };
                        var panelFactoryAll = new FrameworkElementFactory(typeof(DockPanel));
                        var checkBoxFactoryAll = new FrameworkElementFactory(typeof(CheckBox));
                        checkBoxFactoryAll.SetValue(FrameworkElement.StyleProperty, Application.Current.Resources["DravovelCheckBox"] as Style);
                        // CheckBox raises the same routed Click event as Button, so this handler
                        // fires on every user click on the box.
                        checkBoxFactoryAll.AddHandler(Button.ClickEvent, new RoutedEventHandler(CbAll));
                        checkBoxFactoryAll.SetBinding(FrameworkElement.TagProperty, new Binding("MySelf"));
                        checkBoxFactoryAll.SetBinding(CheckBox.IsCheckedProperty, new Binding("All"));
                        panelFactoryAll.AppendChild(checkBoxFactoryAll);
                        dataTemplate.VisualTree = panelFactoryAll;
                        templateColumnAll.CellTemplate = dataTemplate;
                        dataGrid.Columns.Add(templateColumnAll);

                        // Keyed by the instance's Index so that the second pass, which fills the
                        // slots, finds the row built for the same instance.
                        var orderedProductInstances = new Dictionary<int, DgRow>();
                        // One slot per label column, as many as the properties have labels of the
                        // product's type.
                        int slots = productProperties.Sum(p => p.Labels?.Count(w => w.Category == category) ?? 0);
                        foreach (var item in worksheetEntry?.Product?.ProductInstances)
                        {
                            // Every array starts with one null entry per slot; a slot stays null
                            // unless the instance has a label record for that column.
                            var row = new DgRow
                            {
                                Index = item.Index + 1,
                                All = false,
                                Product = worksheetEntry,                                
                                CheckBoxes = new bool?[slots],
                                OriginalCheckBoxes = new bool?[slots],
                                ReadyProductLabelIds = new int[slots],
                                DataGrid = dataGrid
                            };

                            for (int i = 0; i < slots; i++)
                            {
                                row.CheckBoxes[i] = null;
                                row.OriginalCheckBoxes[i] = null; 
                            }
                            // The checkbox templates bind Tag to MySelf, which hands the DgRow
                            // object itself to CbAll and CbAny.
                            row.MySelf = row;
                            orderedProductInstances[item.Index] = row;
                        }

                        // columnCounter is both the column position and the slot index into
                        // CheckBoxes, OriginalCheckBoxes and ReadyProductLabelIds. It walks the
                        // properties and labels in the same order and with the same category
                        // filter as the slot count, so it ends equal to slots.
                        int columnCounter = 0;
                        var labels = new Dictionary<int, ProductLabel>();
                        foreach (var productProperty in productProperties)
                        {
                            if (productProperty.Labels is not null)
                            {
                                var labelList = productProperty.Labels.Where(w => w.Category == category).ToList();
                                var list = new List<string>();
                                foreach (var label in labelList)
                                {
                                    list.Add(label.Name);
                                    var templateColumn = new DataGridTemplateColumn
                                    {
                                        Header = label.Name
                                    };

                                    // Each label column gets a cell style with no padding, based
                                    // on the application's cell style.
                                    var style1 = new Style(typeof(DataGridCell), Application.Current.Resources["DravovelDataGridCell"] as Style);
                                    style1.Setters.Add(new Setter(DataGridCell.PaddingProperty, new Thickness()));
                                    var trigger1 = new DataTrigger();
                                    // A cell turns light green when its OriginalCheckBoxes slot is
                                    // false, that is, when the label record was already printed at
                                    // load time. Ticking or unticking the box later does not
                                    // change that color.
                                    var originalCheckBox = new Binding($"OriginalCheckBoxes[{columnCounter}]");
                                    trigger1.Binding = originalCheckBox;
                                    trigger1.Value = false;
                                    trigger1.Setters.Add(new Setter(DataGridCell.BackgroundProperty, System.Windows.Media.Brushes.LightGreen));
                                    style1.Triggers.Add(trigger1);
                                    templateColumn.CellStyle = style1;

                                    dataTemplate = new DataTemplate { DataType = typeof(DataGridCell) };
                                    var panelFactory = new FrameworkElementFactory(typeof(DockPanel));
                                    var checkBoxFactory = new FrameworkElementFactory(typeof(CheckBox));
                                    checkBoxFactory.SetValue(FrameworkElement.StyleProperty, Application.Current.Resources["DravovelCheckBox"] as Style);
                                    // Two-way binding with PropertyChanged writes each click
                                    // straight into the row's CheckBoxes slot, which is what CbAny
                                    // and GenerateQrCodes read.
                                    var checkbox = new Binding($"CheckBoxes[{columnCounter}]");
                                    checkbox.Mode = BindingMode.TwoWay;
                                    checkbox.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                                    checkBoxFactory.SetBinding(CheckBox.IsCheckedProperty, checkbox);
                                    checkBoxFactory.SetBinding(FrameworkElement.TagProperty, new Binding("MySelf"));
                                    checkBoxFactory.AddHandler(Button.ClickEvent, new RoutedEventHandler(CbAny));
                                    panelFactory.AppendChild(checkBoxFactory);
                                    dataTemplate.VisualTree = panelFactory;
                                    templateColumn.CellTemplate = dataTemplate;

                                    dataGrid.Columns.Add(templateColumn);

                                    // labels maps a column's slot index to its ProductLabel; every
                                    // row of this grid is given this same dictionary.
                                    labels[columnCounter] = label;
                                    columnCounter++;
                                }

                                // Adds this property's label names joined by "; " to the text that
                                // lists the labels with a column.
                                labelVisual.Inlines.Add(string.Join("; ", list));
                            }
                        }

                        // When no label of the product's category exists, no rows are added, and
                        // pr stays in Vm.Rows with an empty Rows collection, so it prints nothing.
                        if (columnCounter > 0)
                        {                            
                            foreach (var item in worksheetEntry?.Product?.ProductInstances)
                            {
                                var row = orderedProductInstances[item.Index];
                                row.Labels = labels;

                                // All starts true and drops to false if any record is already
                                // printed; an instance with no label records at all also ends with
                                // All set to true.
                                var all = true;
                                // Each label record of the instance goes into the slot of its own
                                // label's column; a record whose label has no column is not shown.
                                foreach (var label in item.ProductLabel)
                                {
                                    // FirstOrDefault on a dictionary returns a default pair with a
                                    // null Value when no column matches, which is what the null
                                    // check detects.
                                    var column = labels.FirstOrDefault(w => w.Value.Id == label.ProductLabel?.Id);
                                    if (column.Value == null)
                                        continue;
                                    int i = column.Key;
                                    // A label that has not been printed yet starts ticked, and one
                                    // already printed starts unticked. For example, IsPrinted true
                                    // gives false in both arrays, and the cell shows green.
                                    row.CheckBoxes[i] = !label.IsPrinted;
                                    row.OriginalCheckBoxes[i] = !label.IsPrinted;
                                    // The label record's Id is kept per slot; a slot with no
                                    // record keeps the array's default 0.
                                    row.ReadyProductLabelIds[i] = label.Id;

                                    if (label.IsPrinted)
                                    {
                                        all = false;
                                    }
                                }

                                row.All = all;
                                pr.Rows.Add(row);
                            }

                            DockPanel.SetDock(labelVisual, Dock.Top);
                            Vm.Products.Children.Add(labelVisual);

                            DockPanel.SetDock(dataGrid, Dock.Top);
                            Vm.Products.Children.Add(dataGrid);
                        }
                        else
                        {
                            // Placeholder message shown in place of the label list and grid when
                            // the product has no labels of its category.
                            var txt = new TextBlock();
                            txt.FontSize = 16;
                            txt.Foreground = System.Windows.Media.Brushes.Black;
                            txt.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            txt.Padding = new Thickness(5);
                            txt.Margin = new Thickness(40, 0, 0, 0);
                            txt.Inlines.Add(new Run("Ehhez a termékhez nem tartozik címke."));

                            DockPanel.SetDock(txt, Dock.Top);
                            Vm.Products.Children.Add(txt);
                        }
                    }
                }
            }, null, false);

            // The scroll viewer shows the whole DockPanel once every worksheet and entry has been
            // added.
            Vm.Viewer.Content = Vm.Products;
        }

        /// <summary>
        /// Handles a click on one label checkbox and keeps the row's All flag consistent with the
        /// label slots.
        /// </summary>
        private void CbAny(object sender, RoutedEventArgs e)
        {
            if ((sender is CheckBox cb) && (cb.Tag is DgRow dgRow))
            {
                // IsChecked is bound two-way with PropertyChanged, so the slot already holds the
                // new value; unticking any label (false or null) clears All at once.
                if (cb.IsChecked != true)                
                {
                    dgRow.All = false;
                }
                else
                {
                    // When a box is ticked, the remaining slots are scanned; if any filled slot is
                    // unticked, All is left as it was.
                    var allChecked = true;
                    for (int i = 0; i < dgRow.CheckBoxes.Length; i++)
                    {
                        // A null slot has no label record behind it and is passed over.
                        // "All" is set only if every filled slot is ticked.
                        if (dgRow?.CheckBoxes[i].HasValue != true)
                            continue;

                        if (dgRow.CheckBoxes[i] == false)
                        {
                            allChecked = false;
                            break;
                        }
                    }

                    if (allChecked)
                    {
                        dgRow.All = true;
                    }
                }
            }
        }

        /// <summary>
        /// Prints the ticked labels; all of the work is done in GenerateQrCodes.
        /// </summary>
        private void Print_Click(object sender, RoutedEventArgs e)
        {
            GenerateQrCodes();
        }

        /// <summary>
        /// Copies the All checkbox's new value into every slot that has a label record. Null slots
        /// stay null, so labels without a record can never be ticked or printed.
        /// </summary>
        private void CbAll(object sender, RoutedEventArgs e)
        {
            if ((sender is CheckBox cb) && (cb.Tag is DgRow dgRow))
            {
                var value = cb.IsChecked;
                for (int i = 0; i < dgRow.CheckBoxes.Length; i++)
                {
                    if (dgRow.CheckBoxes[i].HasValue)
                    {
                        dgRow.CheckBoxes[i] = value;
                    }
                }

                // Writing array elements raises no change notification, so the grid's items are
                // refreshed to redraw the label checkboxes.
                dgRow.DataGrid.Items.Refresh();
                dgRow.All = value;
            }
        }


        /// <summary>
        /// Collects one label image per ticked slot across all grids, shows them as a PDF, marks
        /// the matching records printed and then leaves this screen.
        /// </summary>
        private void GenerateQrCodes()
        {
            List<byte[]> codes = new List<byte[]>();
            // The image collection is emptied here, and the images built below go into the local
            // list instead.
            Vm.Images.Clear();

            foreach (var row in Vm.Rows)
            {
                foreach (var dgRow in row.Rows)
                {
                    if (dgRow?.Product == null)
                        continue;

                    // Labels are taken from the catalog product's properties without a category
                    // filter; the lookup in dgRow.Labels keeps only those that have a column in
                    // this row's grid.
                    if ((dgRow?.Product?.Product?.Product is ProductEx2 product) && (product.ProductProperties is not null))
                    {
                        foreach (var property in product.ProductProperties)
                        {
                            if ((property is not null) && (property.Labels is not null))
                            {
                                foreach (var label in property.Labels)
                                {
                                    var checkedLabel = dgRow.Labels.FirstOrDefault(w => w.Value.Id == label.Id);
                                    if (checkedLabel.Value == null)
                                        continue;

                                    // Only slots holding true print; false and null (no label
                                    // record) are skipped.
                                    if (dgRow.CheckBoxes[checkedLabel.Key] is not true)
                                        continue;
                                   

                                    // Fabric names are joined with ", "; a product with no ordered
                                    // fabrics leaves this part empty.
                                    var fabrics = "";
                                    if (dgRow?.Product?.Product?.OrderedFabrics is not null)
                                    {
                                        var fabricList = dgRow.Product.Product.OrderedFabrics.Select(s => s.Fabric?.Name).ToList();
                                        fabrics = string.Join(", ", fabricList);
                                    }

                                    // The right side combines the product name with the unit's
                                    // number. For example, a product "Sofa" with unit Index 1
                                    // gives "Sofa (2)".
                                    string qrGenerateRight = $"{product.Name} ({dgRow.Index})";
                                    // The label's own name goes to the left part and the fabric
                                    // list to the middle part.
                                    string qrGenerateLeft = label.Name;
                                    string qrGenerateMiddle = fabrics;
                                    // Formats the order date as month and day, for example 5 March
                                    // gives "03.05."; without an order, this and the next two
                                    // values are null.
                                    string qrGenerateRight2 = dgRow?.Product?.Product?.Order?.Date.ToString("MM.dd.");
                                    string qrGenerateRight3 = dgRow?.Product?.Product?.Order?.Customer?.Name;
                                    string qrGenerateRight4 = dgRow?.Product?.Product?.Order?.ShippingAddress;
                                    // The QR code carries the text stored on the unit's label record.
                                    string qrText = null;
                                    // Runs one query per printed label and matches on ordered
                                    // product, label and instance. dgRow.Index is one above the
                                    // instance's Index, so 1 is subtracted.
                                    Helpers.DbAction(db => qrText = db.ReadyProductLabels
                                        .Where(f => f.OrderedProduct.Id == dgRow.Product.Product.Id && f.ProductLabel.Id == label.Id && f.ProductInstance.Index == dgRow.Index - 1)
                                        .Select(s => s.QrText).FirstOrDefault());
                                    var labelCreator = new LabelCreator(
                                        qrGenerateRight,
                                        qrGenerateLeft,
                                        qrGenerateMiddle,
                                        qrGenerateRight2,
                                        qrGenerateRight3,
                                        qrGenerateRight4,
                                        qrText ?? "");

                                    // Only the first image returned by GeneratePngs is kept, so each
                                    // ticked label adds exactly one page.
                                    codes.Add(labelCreator.GeneratePngs().First());
                                }
                            }
                        }
                    }
                }
            }

            // The PDF is built and shown before any record is marked, using the images gathered
            // above.
            ShowPdf(codes);
            // This second pass repeats the same selection as the image loop, so exactly the labels
            // that went into the PDF get IsPrinted set.
            Helpers.DbAction(db =>
            {
                foreach (var row in Vm.Rows)
                {
                    // Each row shows its unit's Index + 1, so a row printing "(3)" looks up the
                    // unit with Index 2 here.
                    foreach (var dgRow in row.Rows)
                    {
                        // Rows with no ticked slot are skipped without looking at their labels.
                        if (dgRow?.CheckBoxes is not null && !dgRow.CheckBoxes.Any(c => c is not null && c.Value is true))
                            continue;

                        if (dgRow?.Product is null)
                            continue;

                        var orderedProduct = dgRow.Product.Product;
                        if ((orderedProduct?.Product is ProductEx2 {ProductProperties: { } } product))
                        {
                            foreach (var property in product.ProductProperties)
                            {
                                if ((property is not null) && (property.Labels is not null))
                                {
                                    foreach (var label in property.Labels)
                                    {
                                        var checkedLabel = dgRow.Labels.FirstOrDefault(w => w.Value.Id == label.Id);
                                        if (checkedLabel.Value == null)
                                            continue;

                                        if (dgRow.CheckBoxes[checkedLabel.Key] is not true)
                                            continue;
                                        
                                        // Reloads the label record in this database context so
                                        // that the change to IsPrinted is tracked and saved.
                                        var readyLabel = db.ReadyProductLabels.Include(i => i.ProductInstance).FirstOrDefault(f => f.OrderedProduct.Id == orderedProduct.Id && f.ProductLabel.Id == checkedLabel.Value.Id && f.ProductInstance.Index == dgRow.Index - 1);

                                        if (readyLabel is not null)
                                            readyLabel.IsPrinted = true;
                                    }
                                }
                            }

                        }
                    }

                    // Changes are saved once per worksheet entry, after all of its rows are
                    // processed.
                    db.SaveChanges();
                }
            }, null, false);

            // After printing, the main window switches to a newly built production list, so this
            // screen is not shown again with stale checkboxes.
            var p = new ProductionList();
            MainWindow.SetContent(p.Vm, p.ProductionListGrid, null);
        }

        /// <summary>
        /// Lays out every image on its own A6 landscape page, in the order given, and has QuestPDF
        /// generate and show the PDF.
        /// </summary>
        private void ShowPdf(IEnumerable<byte[]> data)
        {
            QuestPDF.Settings.License = LicenseType.Community;
            // Arial is a system font, which QuestPDF uses only when asked to.
            QuestPDF.Settings.UseSystemFonts = true;
            Document.Create(container =>
            {
                container.Page(page =>
                {
                    page.Size(QuestPDF.Helpers.PageSizes.A6.Landscape());
                    page.Margin(0.5f, Unit.Centimetre);
                    page.PageColor("#ffffff");

                    // Default text style for the page; the content itself is images only.
                    page.DefaultTextStyle(x => x.FontSize(16f).FontFamily("Arial"));

                    page.Content()
                       .Column(col =>
                        {
                            // counter is the position of the current image from 1. A page break
                            // follows every image except the last; for example, 3 images give
                            // breaks after the first and second, so 3 pages.
                            int counter = 1;
                            foreach (var d in data)
                            {
                                // FitArea scales each image to fit the space inside the 0.5 cm
                                // margins while keeping its proportions.
                                col.Item().Image(d!).FitArea();
                                if (counter++ != data.Count())
                                    col.Item().PageBreak();
                            }
                        });
                });
            }).GeneratePdfAndShow();
        }

        /// <summary>
        /// State for the screen: Products holds every generated control, Viewer scrolls it, and
        /// Rows lists one ProductRows per worksheet entry for printing.
        /// </summary>
        public class ViewModel : BaseViewModel
        {
            public System.Windows.Controls.DockPanel Products { get; set; } = new DockPanel();
            public System.Windows.Controls.ScrollViewer Viewer { get; set; } = new ScrollViewer();
            public List<ProductRows> Rows { get; set; } = new List<ProductRows>();
            public ObservableCollection<ImageSource> Images { get; set; } = new ObservableCollection<ImageSource>();
        }

        /// <summary>
        /// One grid row per product instance. CheckBoxes holds one slot per label column: null
        /// means the instance has no record for that label, true means print it and false means
        /// skip it. OriginalCheckBoxes is the same state at load time and drives the green cells,
        /// and ReadyProductLabelIds holds each slot's record Id. Labels maps slot index to label
        /// and is shared by all rows of one grid.
        /// </summary>
        public class DgRow : BaseViewModel
        {
            private bool? _All;
            private bool?[] _CheckBoxes;

            public int Index { get; set; }
            /// <summary>
            /// Raises change notification so that the All checkbox follows changes made by CbAny
            /// and CbAll.
            /// </summary>
            public bool? All 
            { 
                get => _All; 
                set
                {
                    _All = value;
                    OnPropertyChanged(nameof(All));
                }
            }
            /// <summary>
            /// Notifies only when the whole array is replaced; element writes need the grid refresh
            /// done in CbAll.
            /// </summary>
            public bool?[] CheckBoxes 
            { 
                get => _CheckBoxes; 
                set
                {
                    _CheckBoxes = value;
                    OnPropertyChanged(nameof(CheckBoxes));
                }
            }            
            public bool?[] OriginalCheckBoxes { get; set; }
            public int[] ReadyProductLabelIds { get; set; }
            /// <summary>
            /// Back-reference to the row's own grid, which CbAll refreshes after changing slots.
            /// </summary>
            public DataGrid DataGrid { get; set; }
            public DgRow MySelf { get;set; }
            public WorksheetProductEntry Product { get; set; }
            public Dictionary<int, ProductLabel> Labels { get; set; } = new Dictionary<int, ProductLabel>();
        }

        public class ProductRows : BaseViewModel
        {
            public Worksheet Worksheet { get; set; }
            public OrderedProduct OrderedProduct { get; set; }
            public ObservableCollection<DgRow> Rows { get; set; } = new ObservableCollection<DgRow>();
        }

        /// <summary>
        /// Turns a nullable flag into a background: true gives light green, while false and null
        /// give white.
        /// </summary>
        public class BackgroundConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (value is null)
                {
                    return System.Windows.Media.Brushes.White;
                }

                bool b = (bool)value;
                return b ? System.Windows.Media.Brushes.LightGreen : System.Windows.Media.Brushes.White;
            }

            /// <summary>
            /// One-way only; converting back throws NotSupportedException.
            /// </summary>
            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

    }
}
