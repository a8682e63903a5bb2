// Stand-in for Telerik document processing's PDF export: replays each page's drawing onto a
// PDFsharp page and returns the saved PDF bytes.
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf.Export;
using Telerik.Windows.Documents.Fixed.Model;

namespace Telerik.Windows.Documents.Fixed.FormatProviders.Pdf
{
    public class PdfFormatProvider
    {
        // Page units are 1/96 inch; PDF points are 1/72 inch.
        private const double PointsPerUnit = 0.75;

        public PdfExportSettings ExportSettings { get; } = new PdfExportSettings();

        // A document with no pages is written as one blank page, since a PDF needs at least one.
        public byte[] Export(RadFixedDocument document)
        {
            using (var pdf = new PdfDocument())
            {
                var pages = document.Pages.Count > 0 ? document.Pages : new[] { new RadFixedPage() };
                foreach (RadFixedPage page in pages)
                {
                    PdfPage pdfPage = pdf.AddPage();
                    pdfPage.Width = XUnit.FromPoint(RadFixedPage.Width * PointsPerUnit);
                    pdfPage.Height = XUnit.FromPoint(RadFixedPage.Height * PointsPerUnit);
                    using (XGraphics g = XGraphics.FromPdfPage(pdfPage))
                    {
                        g.ScaleTransform(PointsPerUnit);
                        foreach (var draw in page.Content)
                        {
                            XGraphicsState state = g.Save();
                            draw(g);
                            g.Restore(state);
                        }
                    }
                }
                var stream = new MemoryStream();
                pdf.Save(stream, false);
                return stream.ToArray();
            }
        }
    }
}

namespace Telerik.Windows.Documents.Fixed.FormatProviders.Pdf.Export
{
    // Images are written as they were given (JPEG data as is, other formats losslessly), which is
    // what High asks for.
    public enum ImageQuality
    {
        High
    }

    public class PdfExportSettings
    {
        public ImageQuality ImageQuality { get; set; } = ImageQuality.High;
    }
}

namespace Telerik.Windows.Documents.Extensibility
{
    public static class FixedExtensibilityManager
    {
        public static Telerik.Documents.ImageUtils.JpegImageConverter JpegImageConverter { get; set; }
    }
}

namespace Telerik.Documents.ImageUtils
{
    // Export needs no converter: PDFsharp reads the JPEG, PNG and BMP images itself.
    public class JpegImageConverter
    {
    }
}
