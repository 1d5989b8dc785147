/*
 * Builds a QuestPDF document that lists order items in a table. Compose defines one page layout
 * with a header, a content area and a footer. The content area holds a table built from
 * Model.Items, and the shared cell-style helpers format each cell. OpenOrdersDocumentDataSource
 * fills a model with eight random items, taking their names from Placeholders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;

namespace Dravovel.PdfCreation
{
    /// <summary>
    /// QuestPDF calls Compose when the document is generated. Model must be set before that
    /// happens.
    /// </summary>
    public class OpenOrdersDocument : IDocument
    {
        public OpenOrdersModel Model { get; }
        public OpenOrdersDocument(OpenOrdersModel model)
        {
            Model = model;
        }
        public void Compose(IDocumentContainer container)
        {
            container
                .Page(page =>
                {
                    page.Margin(50);

                    // The header and footer have fixed heights. The content area takes the rest of
                    // the page, and QuestPDF repeats the header and footer on every page when the
                    // content runs over.
                    page.Header().Height(100).Background("#bdbdbd").Element(ComposeHeader);
                    page.Content().Background("#eeeeee").Element(ComposeContent);
                    page.Footer().Height(50).Background("#bdbdbd").Element(ComposeFooter);
                });
        }

        void ComposeHeader(IContainer container)
        {
            var titleStyle = TextStyle.Default
                .FontSize(20)
                .SemiBold()
                .FontColor("#2196f3");

            container.Row(row =>
            {
                row.RelativeItem().Column(column =>
                {
                    column.Item().Text("Gyártási terv").Style(titleStyle);
                });
            });
        }

        void ComposeFooter(IContainer container)
        {
            container.Row(row =>
            {
                row.RelativeItem().Column(column =>
                {
                    column.Item().Text("Lorem ipsum");
                });
            });
        }

        void ComposeContent(IContainer container)
        {
            // The column spacing only has an effect between items, and this column holds just the
            // table.
            container.PaddingVertical(40).Column(column =>
            {
                column.Spacing(5);

                column.Item().Element(ComposeTable);
            });
        }

        void ComposeTable(IContainer container)
        {
            container.Table(table =>
            {
                // The first column has a fixed width of 25 points for the row number. The
                // remaining width is split in a 3:1:1:1 ratio. For example, if 470 points remain,
                // the product column gets 235 points and each other column about 78.3 points.
                table.ColumnsDefinition(columns =>
                {
                    columns.ConstantColumn(25);
                    columns.RelativeColumn(3);
                    columns.RelativeColumn();
                    columns.RelativeColumn();
                    columns.RelativeColumn();
                });
                // The header row is repeated at the top of each page when the table breaks across
                // pages.
                table.Header(header =>
                {
                    header.Cell().Element(HeaderCellStyle).Text("#");
                    header.Cell().Element(HeaderCellStyle).Text("Termék");
                    header.Cell().Element(HeaderCellStyle).AlignRight().Text("Egységár");
                    header.Cell().Element(HeaderCellStyle).AlignRight().Text("Mennyiség");
                    header.Cell().Element(HeaderCellStyle).AlignRight().Text("Összesen");
                });
                foreach (var item in Model.Items)
                {
                    // IndexOf finds the first occurrence of the item. If the same OrderModel
                    // instance appears twice in Items, both rows show the same number.
                    table.Cell().Element(BodyCellStyle).Text(Model.Items.IndexOf(item) + 1);
                    table.Cell().Element(BodyCellStyle).Text(item.Name);
                    // The price is printed as the stored string with a currency suffix, without
                    // any parsing.
                    table.Cell().Element(BodyCellStyle).AlignCenter().Text(item.Price + " Ft");
                    table.Cell().Element(BodyCellStyle).AlignCenter().Text(item.Quantity);
                    // A failed parse leaves the value 0, so the subtotal becomes 0. Both parsing
                    // and the random generator use the current culture. For example, Price "12.5"
                    // and Quantity "3" give "37.5", while Quantity "2.5" fails the int parse and
                    // gives 0.
                    decimal.TryParse(item.Price, out var subtot1);
                    int.TryParse(item.Quantity, out var subtot2);
                    table.Cell().Element(BodyCellStyle).AlignCenter().Text($"{subtot1 * subtot2}");
                }
            });
        }

        /// <summary>
        /// The header cell has semibold text, 5 points of vertical padding and a black bottom
        /// border. It returns the styled container so the caller can chain alignment and text onto
        /// it.
        /// </summary>
        internal static IContainer HeaderCellStyle(IContainer container)
        {
            return container
                .DefaultTextStyle(x => x.SemiBold())
                .PaddingVertical(5)
                .BorderBottom(1)
                .BorderColor("#000000");
        }
        internal static IContainer BodyCellStyle(IContainer container)
        {
            return container
                .BorderBottom(1)
                .BorderColor("#e0e0e0")
                .PaddingVertical(5);
        }
    }
    /// <summary>
    /// Produces sample data so the document can be rendered without real orders.
    /// </summary>
    public static class OpenOrdersDocumentDataSource
    {
        /// <summary>
        /// A single instance is reused across calls, so values created in quick succession do not
        /// repeat from the same seed.
        /// </summary>
        private static System.Random Random = new System.Random();
        public static OpenOrdersModel GetOrdersDetail()
        {
            // Range(1, 8) yields eight items, and the index itself is ignored.
            var items = Enumerable.Range(1, 8)
                .Select(i => GenerateRandomOrderItem())
                .ToList();

            return new OpenOrdersModel() { Items = items };
        }
        private static OpenOrdersModel.OrderModel GenerateRandomOrderItem()
        {
            // Price is NextDouble() times 100, rounded to two decimals, giving a value from 0 to
            // 100; for example, 0.4567 becomes "45.67". Next(1, 10) gives a quantity from 1 to 9.
            return new OpenOrdersModel.OrderModel()
            {
                Name = Placeholders.Name(),
                Price = Math.Round(Random.NextDouble() * 100, 2).ToString(),
                Quantity = Random.Next(1, 10).ToString()
            };
        }
    }

    public class OpenOrdersModel
    {
        public class OrderModel
        {
            public string Name { get; set; }
            public string Quantity { get; set; }
            public string Price { get; set; }
            public string Fabric { get; set; }
            public string Comment { get; set; }
            public string Customer { get; set; }
            public string Store { get; set; }
            public string OrderDate { get; set; }
        }

        /// <summary>
        /// Items starts as an empty list, so a new model renders a table with only its header row.
        /// </summary>
        public List<OrderModel> Items { get; set; } = new List<OrderModel>();
    }

    public static class Placeholders
    {
        private static System.Random Random = new System.Random();

        private static string[] Customers =  { "Jozsi Kft", "SzuperButor Bt.", "RS Butor" };

        private static string[] Names =
        {
            "Alpine kanape",
            "Betadin hevero",
            "Cegled kapane",
            "Dezso franciaagy",
        };

        public static string Customer()
        {
            // Next(Length) returns a value from 0 to Length - 1, so the index is always within the
            // array.
            var x = Random.Next(Customers.Length);
            return Customers[x];
        }
        public static string Name()
        {
            var x = Random.Next(Names.Length);
            return Names[x];
        }
    }
}
