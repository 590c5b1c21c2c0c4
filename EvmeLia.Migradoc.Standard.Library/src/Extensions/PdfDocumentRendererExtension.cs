/*
 * Stamps a text watermark on every page of a rendered PDF as a staggered grid of faint blue, bold
 * Verdana text tilted by 22.5 degrees.
 */
using MigraDoc.Rendering;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace EvmeLia.Migradoc.Standard.Library.Extensions
{
    internal static class PdfDocumentRendererExtension
    {
        internal static void CreateWatermarks(this PdfDocumentRenderer renderer, string watermarkText = "Student license")
        {
            renderer.PrepareRenderPages();

            // The page count comes from the formatted document and is used to index
            // PdfDocument.Pages, so the PDF must already hold one page per formatted page.
            for (var idx = 0; idx < renderer.DocumentRenderer!.FormattedDocument.PageCount; idx++)
            {
                PdfPage page = renderer.PdfDocument.Pages[idx];

                XFont fontWaterMark = new XFont("Verdana", 18, XFontStyleEx.Bold);
                using XGraphics gfx = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Append);
                XBrush faintBlue = new XSolidBrush(XColor.FromArgb(17, 0x0, 0x0, 0xff));

                // Translating to the page centre, rotating and translating back turns the drawing
                // around the middle of the page instead of its top-left corner.
                gfx.TranslateTransform(page.Width / 2, page.Height / 2);
                gfx.RotateTransform(-22.5);
                gfx.TranslateTransform(-page.Width / 2, -page.Height / 2);

                XStringFormat drawFormat = new XStringFormat();
                drawFormat.Alignment = XStringAlignment.Near;
                drawFormat.LineAlignment = XLineAlignment.Near;

                bool odd = false;
                for (int x = -100; x < page.Width; x += 200)
                {
                    bool odd2 = false;
                    for (int y = -200; y < page.Height + 200; y += 150)
                    {
                        // Drawing only when both flags match skips every other row and shifts the
                        // rows by one from column to column. On a 595-point-wide page, x takes
                        // -100, 100, 300 and 500.
                        if (odd == odd2)
                        {
                            gfx.DrawString(watermarkText, fontWaterMark, faintBlue, new XPoint(x, y), drawFormat);
                        }
                        odd2 = !odd2;
                    }
                    odd = !odd;
                }
            }
        }
    }
}
