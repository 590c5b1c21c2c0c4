/*
 * Renders a MigraDoc document to PDF, either into a byte array or onto disk, with an optional
 * tiled watermark. Both public methods go through RenderDocument, which registers code-page
 * encodings, sets up fonts on Windows, lays the document out and then stamps the watermark over
 * the rendered pages. CreatePdf first makes the path end in ".pdf" and creates its folder, then
 * returns a PdfFile that can open the result.
 */
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using MigraDoc.Rendering;
using EvmeLia.Migradoc.Standard.Library.Models;
using System.IO;
using System.Text;

namespace EvmeLia.Migradoc.Standard.Library.Extensions
{
    public static class DocumentExtensions
    {
        /// <summary>
        /// An empty or whitespace watermark means no watermark is drawn. The PDF is saved to
        /// memory, so nothing is written to disk.
        /// </summary>
        public static byte[] GetPDFAsBytes(this Document document, string watermarkText= "")
        {
            MigraDoc.Rendering.PdfDocumentRenderer renderer = RenderDocument(document, watermarkText);
            byte[] file;
            using (var ms = new MemoryStream())
            {
                renderer.PdfDocument.Save(ms);
                file = ms.ToArray();
            }
            return file;
        }

        public static PdfFile CreatePdf(this Document document, string fileName, string watermarkText = "")
        {
            fileName= AddPdfExtension(fileName);
            CreateFolderForFile(fileName);
            MigraDoc.Rendering.PdfDocumentRenderer renderer = RenderDocument(document, watermarkText);
            renderer.PdfDocument.Save(fileName);
            return new PdfFile(fileName);
        }

        static MigraDoc.Rendering.PdfDocumentRenderer RenderDocument(Document document, string watermarkText)
        {
            // See links for more information: http://www.pdfsharp.net/wiki/CodePagesSample.ashx?AspxAutoDetectCookieSupport=1
            //                              or http://www.pdfsharp.net/wiki/PDFsharpFAQ.ashx#CodePageNotRegisteredX
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            // PDFsharp 6 finds no fonts by itself; on Windows it is pointed at the installed ones,
            // and the families its platform resolver does not know are read from the fonts folder.
            if (OperatingSystem.IsWindows())
            {
                PdfSharp.Fonts.GlobalFontSettings.UseWindowsFontsUnderWindows = true;
                // A resolver that is already set is kept; one is installed only when none exists.
                if (PdfSharp.Fonts.GlobalFontSettings.FontResolver == null)
                    PdfSharp.Fonts.GlobalFontSettings.FontResolver = new WindowsFontResolver();
            }

            MigraDoc.Rendering.PdfDocumentRenderer renderer = new(true);
            renderer.Document = document;
            renderer.RenderDocument();
            // Watermarks are drawn only after RenderDocument, because CreateWatermarks draws onto
            // the PDF pages that rendering produced.
            if (!string.IsNullOrWhiteSpace(watermarkText))
            {
                renderer.CreateWatermarks(watermarkText);
            }
            return renderer;
        }

        static void CreateFolderForFile(string fileName)
        {
            var directoryName = Path.GetDirectoryName(fileName);
            // A bare name such as "report.pdf" has no directory part, so the file lands in the
            // current working directory and no folder is created.
            if (!string.IsNullOrEmpty(directoryName))
            {
                System.IO.Directory.CreateDirectory(directoryName);
            }
        }

        static string AddPdfExtension(string fileName)
        {
            // The check is case-sensitive: "report" becomes "report.pdf", and "report.PDF" becomes
            // "report.PDF.pdf".
            if (Path.GetExtension(fileName) != ".pdf")
            {
                return fileName + ".pdf";
            }
            else
            {
                return fileName;
            }
        }
    }
}
