/*
 * Builds a printable production sheet for the chosen worksheets and shows it both as a PDF and as
 * an in-window preview. The constructor stores the passed worksheets and then calls Generate,
 * which reloads those worksheets with their related data through Helpers.DbAction. It lays out a
 * landscape A4 QuestPDF table that groups product entries under category banner rows, opens the
 * PDF in the default application, and renders the same document to page images.
 * ConvertToImageSource stacks those page images into one frozen DrawingImage, which is stored on
 * the ViewModel that serves as the window's DataContext.
 */
using QuestPDF.Elements.Table;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using Dravovel.Supplementary;
using Dravovel.Db;
using Dravovel.Models;
using System;
using Microsoft.EntityFrameworkCore;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Interaction logic for WorksheetPrint.xaml
    /// </summary>
    public partial class WorksheetPrint : Window
    {
        /// <summary>
        /// Set as DataContext before Generate runs; its Image holds the stacked page preview.
        /// </summary>
        public ViewModel Vm { get; set; }

        /// <summary>
        /// Only the Ids of these worksheets are used; their contents are reloaded from the database
        /// in Generate.
        /// </summary>
        private List<Worksheet> Sheets { get; set; }

        public WorksheetPrint(List<Worksheet> Worksheets)
        {
            InitializeComponent();
            Vm = new ViewModel();
            DataContext = Vm;

            // Must be assigned before Generate, because the query inside Generate filters by
            // Sheets.
            Sheets = Worksheets;

            Vm.Image = Generate();
        }

        private ImageSource Generate()
        {
            // These are static QuestPDF settings, so setting them here affects every document the
            // process builds.
            QuestPDF.Settings.License = LicenseType.Community;
            // Arial is a system font, which QuestPDF uses only when asked to.
            QuestPDF.Settings.UseSystemFonts = true;

            var Document = QuestPDF.Fluent.Document.Create(Container =>

            Container.Page(Page =>
            {
                Page.Size(PageSizes.A4.Landscape());
                Page.Margin(0.5f, Unit.Centimetre);
                Page.PageColor("#ffffff");
                Page.DefaultTextStyle(x => x.FontSize(10).FontFamily("Arial"));

                // Only the first column gets a fixed width, a tenth of this value; for example 500
                // gives a 50-point column. The other five share the rest in the ratio 2:8:4:3:3,
                // so the third column takes 8/20 of it.
                float width = (float)MainWindow.GetContentSize();

                // The footer prints the page number against the total, such as "3 / 7".
                Page.Footer()
                    .AlignCenter()
                    .Text(text =>
                    {
                        text.CurrentPageNumber();
                        text.Span(" / ");
                        text.TotalPages();
                    });

                Page.Content()
                    .Border(1)
                    .Table(table =>
                {
                    // Six columns, matching the six header cells and the six cells written for
                    // each entry row.
                    table.ColumnsDefinition(columns =>
                    {
                        columns.ConstantColumn(width / 10f);
                        columns.RelativeColumn(2);
                        columns.RelativeColumn(8);
                        columns.RelativeColumn(4);
                        columns.RelativeColumn(3);
                        columns.RelativeColumn(3);
                    });

                    // The header cells are the table's header section, which QuestPDF repeats on
                    // each page the table spans.
                    table.Header(header =>
                    {
                        header.Cell().Element(StyleHeaderCell).AlignLeft().Text("Terméknév");
                        header.Cell().Element(StyleHeaderCell).AlignLeft().Text("Db");
                        header.Cell().Element(StyleHeaderCell).AlignLeft().Text("Szövet");
                        header.Cell().Element(StyleHeaderCell).AlignLeft().Text("Megjegyzés");
                        header.Cell().Element(StyleHeaderCell).AlignLeft().Text("Vevő");
                        header.Cell().Element(StyleHeaderCell).AlignLeft().Text("Bolt");
                    });

                    // The table body is filled inside this callback, using the db context it
                    // receives.
                    Helpers.DbAction((db) =>
                    {
                        // All worksheets are loaded with their product, order, customer, category,
                        // property, fabric-category and fabric data. AsEnumerable moves the Id
                        // filter into memory, so a row is kept when any passed sheet has the same
                        // Id. Duplicate Ids in Sheets do not duplicate rows.
                        List<Worksheet> worksheetsQ = db.Worksheets
                            .Include(i => i.WorksheetProducts)
                            .Include(i => i.WorksheetProducts)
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
                            .ThenInclude(t => t.ProductProperties)
                            .Include(i => i.WorksheetProducts)
                            .ThenInclude(t => t.Product)
                            .ThenInclude(t => t.Product)
                            .ThenInclude(t => t.ProductProperties)
                            .ThenInclude(t => t.Group)
                            .Include(i => i.WorksheetProducts)
                            .ThenInclude(t => t.Product)
                            .ThenInclude(t => t.Product)
                            .ThenInclude(t => t.BaseProduct)
                            .ThenInclude(t => t.FabricCategoryItems)
                            .Include(i => i.WorksheetProducts)
                            .ThenInclude(t => t.Product)
                            .ThenInclude(t => t.OrderedFabrics)
                            .ThenInclude(t => t.Fabric)
                            .AsEnumerable()
                            .Where(w => Sheets.FirstOrDefault(f => f.Id == w.Id) != null)
                            .ToList();

                        
                        // Maps each category to its entries. Keys are compared by ProductCategory
                        // equality, so entries share a group only when they reference equal
                        // category objects.
                        Dictionary<ProductCategory, List<WorksheetProductEntry>> Entries = 
                            new Dictionary<ProductCategory, List<WorksheetProductEntry>>();

                        List<WorksheetProductEntry> productEntries = new List<WorksheetProductEntry>();

                        // Worksheets that are null or have no product collection contribute
                        // nothing.
                        worksheetsQ.ForEach(f =>
                        {
                            if (f == null || f.WorksheetProducts is null) return;
                            productEntries.AddRange(f.WorksheetProducts);
                        });

                        foreach (WorksheetProductEntry productEntry in productEntries)
                        {
                            ProductCategory cat = productEntry.Product.Product.ProductCategory;
                            // Appends to an existing non-null list for the category; otherwise a
                            // new one-item list is stored under that key.
                            if (Entries.ContainsKey(cat) && Entries[cat] != null)
                            {
                                List<WorksheetProductEntry> list = Entries[cat];
                                list.Add(productEntry);

                                Entries[cat] = list;
                            }
                            else
                            {
                                List<WorksheetProductEntry> p = new List<WorksheetProductEntry>();
                                p.Add(productEntry);

                                Entries.Add(cat, p);
                            }
                        }

                        // Rows are placed by explicit numbers starting at 2, with each banner and
                        // entry taking the next number. This counter is also read by StyleRowCell
                        // to choose the stripe colour.
                        uint rowNr = 2;

                        foreach (var item in Entries)
                        {
                            // The category banner spans all six columns and takes a row of its
                            // own.
                            table.Cell().Row(rowNr++).Column(1).ColumnSpan(6).Element(StyleCategoryRow).AlignCenter().Text(item.Key.Name);

                            foreach (WorksheetProductEntry productEntry in item.Value)
                            {
                                Order? order = productEntry?.Product?.Order;
                                string productNameCat = productEntry?.Product?.Name + " " + productEntry?.Product?.Product?.ProductCategory?.Name;
                                Customer? customer = productEntry?.Product?.Order?.Customer;

                                // Szövetek
                                string fabrics = string.Empty;
                                // With no ordered fabrics, the fabric column stays an empty
                                // string.
                                if (productEntry.Product.OrderedFabrics != null)
                                {
                                    // isFirstFabric is false only before the first fabric is
                                    // written, so "; " goes between fabrics and never before the
                                    // first. For example, two fabrics give "A: X; B: Y".
                                    bool isFirstFabric = false;
                                    StringBuilder builder = new StringBuilder();

                                    var orderedFabrics = productEntry.Product.OrderedFabrics.OrderBy(o => o.Index);
                                    // These are the base product's fabric category items whose
                                    // BaseProduct Id matches, ordered by Id. Each ordered fabric's
                                    // Index selects a position in this list; for example, Index 1
                                    // takes the item with the second-lowest Id.
                                    List<FabricCategoryItem> fabricCatItems = productEntry.Product.Product.BaseProduct.FabricCategoryItems
                                        .Where(w => w.BaseProduct.Id == productEntry.Product.Product.BaseProduct.Id).OrderBy(o => o.Id).ToList();
                                    foreach (var fIndex in orderedFabrics)
                                    {
                                        if (isFirstFabric) builder.Append("; ");

                                        // The fabric's Index is used as a position into the base
                                        // product's fabric category list; outside it "<?>" stands.
                                        builder.Append(fIndex.Index >= 0 && fIndex.Index < fabricCatItems.Count ? fabricCatItems[fIndex.Index].Name : "<?>").Append(": ");
                                        // A fabric with a null name appends nothing after the
                                        // "label: " text.
                                        builder.Append(fIndex.Fabric?.Name);
                                        isFirstFabric = true;
                                    }

                                    fabrics = builder.ToString();
                                }

                                // Each property becomes "Group: Name"; a missing group leaves just
                                // ": Name". The list is printed as a second line under the product
                                // name.
                                var props = productEntry?.Product?.Product?.ProductProperties?
                                    .Select(s => $"{s?.Group?.Name}: {s?.Name}").ToList();


                                table.Cell().Row(rowNr).Column(1).Element(StyleRowCell).Text(text =>
                                {
                                    text.Line(productEntry?.Product?.Name ?? string.Empty);
                                    if (props != null)
                                    {
                                        text.Line(string.Join("; ", props));
                                    }
                                });

                                // Column 2 shows the quantity in production, centred.
                                table.Cell().Row(rowNr).Column(2).Element(StyleRowCell).AlignCenter().Text(productEntry.QuantityInProduction.ToString());

                                table.Cell().Row(rowNr).Column(3).Element(StyleRowCell).Text(fabrics);

                                // Columns 4 to 6 show the product comment, the customer's name and
                                // the order's shipping address.
                                table.Cell().Row(rowNr).Column(4).Element(StyleRowCell).Text(productEntry.Product.Comment);

                                table.Cell().Row(rowNr).Column(5).Element(StyleRowCell).Text(customer?.Name);

                                table.Cell().Row(rowNr).Column(6).Element(StyleRowCell).Text(productEntry.Product.Order.ShippingAddress);
                                // The counter advances only after all six cells are placed, so
                                // they share one row.
                                rowNr++;
                            }
                        }

                        // Captures rowNr and reads it when each cell is built. Even rows are white
                        // and odd rows light grey; for example, a banner at row 2 puts its first
                        // entry on row 3 (grey) and the next on row 4 (white).
                        IContainer StyleRowCell(IContainer container) => StyleBodyCell(container, rowNr % 2 == 0 ? "#ffffff" : "#f5f5f5");

                        // Category banners get a bordered cell with no background fill.
                        static IContainer StyleCategoryRow(IContainer container) => StyleBorderedCell(container);
                    });

                    // Header cells take the passed grey as background, with a grey border.
                    static IContainer StyleHeaderCell(IContainer container) => StyleTitleCell(container, "#bdbdbd");

                    // Title cells are centred both horizontally and vertically.
                    static IContainer StyleTitleCell(IContainer container, string backgroundColor) => container.Border(1)
                        .BorderColor("#bdbdbd")
                        .Background(backgroundColor)
                        .PaddingVertical(5)
                        .PaddingHorizontal(10)
                        .AlignCenter().AlignMiddle();

                    // Body cells get a very light border and vertical centring only; each caller
                    // picks its own horizontal alignment.
                    static IContainer StyleBodyCell(IContainer container, string backgroundColor) => container.Border(1)
                        .BorderColor("#fafafa")
                        .Background(backgroundColor)
                        .PaddingVertical(5)
                        .PaddingHorizontal(10)
                        .AlignMiddle();

                    // Taller vertical padding than body cells sets the category banners apart.
                    static IContainer StyleBorderedCell(IContainer container) => container.Border(1)
                        .BorderColor("#e0e0e0")
                        .PaddingVertical(10)
                        .PaddingHorizontal(10)
                        .AlignMiddle();
                });
            }));

            // show in default application
            Document.GeneratePdfAndShow();

            // render pages to images
            var images = Document.GenerateImages();

            // The page images are turned into a single preview for the window.
            return ConvertToImageSource(images);
        }

        /// <summary>
        /// The input holds one encoded image per page, in page order.
        /// </summary>
        private ImageSource ConvertToImageSource(IEnumerable<byte[]> imageData)
        {
            // Each page image is decoded from its own stream, and the pages are stacked top to
            // bottom in one drawing, so the preview shows every page.
            var pages = new DrawingGroup();
            // Holds the running top offset; with two pages of height 1000, the second is drawn at
            // 1000 and the drawing is 2000 high.
            double top = 0;
            foreach (var page in imageData)
            {
                var bitmapImage = new BitmapImage();
                using (var byteStream = new MemoryStream(page))
                {
                    byteStream.Position = 0;

                    bitmapImage.BeginInit();
                    bitmapImage.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                    // OnLoad decodes the whole image during EndInit, so the bitmap stays usable
                    // after the using block disposes the stream.
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.UriSource = null;
                    bitmapImage.StreamSource = byteStream;
                    bitmapImage.EndInit();
                }
                // Width and Height are in device-independent units, so pages are stacked in the
                // units WPF uses for layout.
                pages.Children.Add(new ImageDrawing(bitmapImage, new Rect(0, top, bitmapImage.Width, bitmapImage.Height)));
                top += bitmapImage.Height;
            }
            var image = new DrawingImage(pages);
            // A frozen image can be bound and used from threads other than the one that created
            // it.
            image.Freeze();

            return image;
        }

        /// <summary>
        /// Holds the rendered preview bound by the window.
        /// </summary>
        public class ViewModel : BaseViewModel
        {
            /// <summary>
            /// Assigned once, by the window's constructor.
            /// </summary>
            public ImageSource Image { get; set; }

            public ViewModel()
            {
            }
        }
    }
}
