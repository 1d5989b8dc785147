/*
 * Checks generated output end to end. The open-orders test builds a two-line model, renders it
 * with QuestPDF and reads the text back through the external pdftotext tool. The label test
 * renders two labels that differ only in their last argument and compares the PNG bytes. PdfText
 * needs pdftotext on the PATH.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using Dravovel.Controls;
using Dravovel.PdfCreation;
using QuestPDF.Fluent;
using Xunit;

namespace Dravovel.Tests
{
    public class DocumentTests
    {
        private static string PdfText(byte[] pdf)
        {
            var path = Path.GetTempFileName();
            File.WriteAllBytes(path, pdf);
            // The -layout flag keeps the column layout, and the trailing "-" makes pdftotext write
            // the text to standard output rather than to a file.
            using var process = Process.Start(new ProcessStartInfo("pdftotext", $"-layout {path} -") { RedirectStandardOutput = true })!;
            var text = process.StandardOutput.ReadToEnd();
            // Output is read to the end before waiting, so a full pipe buffer cannot block the
            // child while the test waits on it.
            process.WaitForExit();
            return text;
        }

        [Fact]
        public void OpenOrdersDocumentPrintsTheOpenLines()
        {
            QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Community;
            var model = new OpenOrdersModel();
            model.Items.Add(new OpenOrdersModel.OrderModel { Name = "Kanapé 160 Piros", Quantity = "3", Price = "120000" });
            model.Items.Add(new OpenOrdersModel.OrderModel { Name = "Fotel Kék", Quantity = "2", Price = "45000" });

            var text = PdfText(new OpenOrdersDocument(model).GeneratePdf());

            Assert.Contains("Gyártási terv", text);
            Assert.Contains("Kanapé 160 Piros", text);
            // Line totals are expected in the text: 3 × 120000 = 360000 here and 2 × 45000 = 90000
            // below.
            Assert.Contains("360000", text);
            Assert.Contains("90000", text);
        }

        [Fact]
        public void LabelCreatorMakesAPngLabelThatFollowsTheQrText()
        {
            var first = new LabelCreator("Kanapé (1)", "Háttámla", "Szürke", "03.07.", "Bútor Kft", "Szeged", "WILULBL-15-0-0").GeneratePngs().ToList();
            var second = new LabelCreator("Kanapé (1)", "Háttámla", "Szürke", "03.07.", "Bútor Kft", "Szeged", "WILULBL-15-1-0").GeneratePngs().ToList();

            var png = Assert.Single(first);
            // These are the first four bytes of the PNG file signature.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
            // Only the QR text argument differs, so equal bytes would mean the QR content is not
            // reaching the image.
            Assert.NotEqual(png, second.Single());
        }
    }
}
