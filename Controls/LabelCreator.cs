/*
 * Renders a 100 by 60 millimetre label with QuestPDF. A fixed 35 mm left column holds the label
 * name above a QR code of qrText. The remaining width lists product, fabrics, order date, customer
 * and shipping address. GeneratePngs rasterises the page to PNG bytes at 200 DPI, and Generate
 * turns the first image into a frozen bitmap for WPF. A null text prints as an empty line.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using QRCoder;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;

namespace Dravovel.Controls
{
    /// <summary>
    /// Lays out one product label: its texts beside a QR code of qrText.
    /// </summary>
    public class LabelCreator
    {
        private readonly string? product;
        private readonly string? labelName;
        private readonly string? fabrics;
        private readonly string? orderDate;
        private readonly string? customer;
        private readonly string? shippingAddress;
        private readonly string qrText;

        public LabelCreator(string? product, string? labelName, string? fabrics, string? orderDate, string? customer, string? shippingAddress, string qrText)
        {
            this.product = product;
            this.labelName = labelName;
            this.fabrics = fabrics;
            this.orderDate = orderDate;
            this.customer = customer;
            this.shippingAddress = shippingAddress;
            this.qrText = qrText;
        }

        /// <summary>
        /// The label as PNG images, one per page; a label fits on one page.
        /// </summary>
        public IEnumerable<byte[]> GeneratePngs()
        {
            QuestPDF.Settings.License = LicenseType.Community;
            // Q is the second-highest QR error-correction level. GetGraphic(10) draws each module
            // 10 pixels wide, and FitArea later scales the PNG to the column.
            using var qrData = new QRCodeGenerator().CreateQrCode(qrText, QRCodeGenerator.ECCLevel.Q);
            var qrCode = new PngByteQRCode(qrData).GetGraphic(10);

            return Document.Create(container =>
            {
                container.Page(page =>
                {
                    // With 3 mm margins the content area is 94 by 54 mm. The QR column takes 35
                    // mm, leaving 57 mm for the texts after their 2 mm left padding.
                    page.Size(100, 60, Unit.Millimetre);
                    page.Margin(3, Unit.Millimetre);
                    page.PageColor(QuestPDF.Helpers.Colors.White);
                    page.DefaultTextStyle(x => x.FontSize(9));
                    page.Content().Row(row =>
                    {
                        row.ConstantItem(35, Unit.Millimetre).Column(col =>
                        {
                            col.Item().Text(labelName ?? "").Bold().FontSize(12);
                            col.Item().Image(qrCode).FitArea();
                        });
                        row.RelativeItem().PaddingLeft(2, Unit.Millimetre).Column(col =>
                        {
                            col.Item().Text(product ?? "").Bold().FontSize(11);
                            col.Item().Text(fabrics ?? "");
                            col.Item().Text(orderDate ?? "");
                            col.Item().Text(customer ?? "");
                            col.Item().Text(shippingAddress ?? "");
                        });
                    });
                });
            }).GenerateImages(new ImageGenerationSettings { ImageFormat = ImageFormat.Png, RasterDpi = 200 }).ToList();
        }

        /// <summary>
        /// The label as an image for a WPF preview.
        /// </summary>
        public ImageSource Generate()
        {
            var image = new BitmapImage();
            image.BeginInit();
            // OnLoad reads the whole stream during EndInit, so the image does not depend on the
            // MemoryStream after this method returns.
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = new MemoryStream(GeneratePngs().First());
            image.EndInit();
            // A frozen bitmap is read-only and can be used from threads other than the one that
            // created it.
            image.Freeze();
            return image;
        }
    }
}
