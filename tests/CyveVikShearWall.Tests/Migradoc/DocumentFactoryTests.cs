/*
 * Renders MigraDoc documents built by DocumentFactory into PDF bytes and reopens them with
 * PDFsharp to count pages. It covers output with and without a watermark, and a footer with none
 * of its texts set.
 */
using EvmeLia.Migradoc.Standard.Library.Extensions;
using EvmeLia.Migradoc.Standard.Library.Factories;
using EvmeLia.Migradoc.Standard.Library.Models;
using PdfSharp.Pdf.IO;
using Xunit;

namespace CyveVikShearWall.Tests.Migradoc
{
    public class DocumentFactoryTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so the fonts are set up before every one.
        /// </summary>
        public DocumentFactoryTests() => FontSetup.UseFailsafeFonts();

        [Fact]
        public void DocumentWithHeaderAndFooter_RendersToAPdfThatOpensAgain_WithAndWithoutWatermark()
        {
            var plain = RenderReport("");
            var watermarked = RenderReport("Student license");

            // 80 paragraphs overflow the first page, so both PDFs have two pages.
            Assert.Equal(2, PdfReader.Open(new MemoryStream(plain), PdfDocumentOpenMode.Import).PageCount);
            Assert.Equal(2, PdfReader.Open(new MemoryStream(watermarked), PdfDocumentOpenMode.Import).PageCount);
            // The watermark adds content, so that file is larger.
            Assert.True(watermarked.Length > plain.Length);
        }

        [Fact]
        public void FooterWithoutItsTexts_StillRenders()
        {
            var document = DocumentFactory.GetDocument();
            new Footer().AddToDocument(document);

            // A footer with none of its texts set still gives a one-page PDF.
            Assert.Equal(1, PdfReader.Open(new MemoryStream(document.GetPDFAsBytes("")), PdfDocumentOpenMode.Import).PageCount);
        }

        private static byte[] RenderReport(string watermark)
        {
            var document = DocumentFactory.GetDocument();
            new Header { DocumentTitle = "Wall W1", UserName = "anna van berg", HeaderTopLeft = "[title] by [initials]", HeaderTopRight = "Page [page] of [pages], [date]" }.AddToDocument(document);
            new Footer { ProgramNameVersionText = "Program 1.0", LicenseTypeText = "Pro" }.AddToDocument(document);
            for (int i = 0; i < 80; i++)
                document.LastSection.AddParagraph($"Line {i}");
            return document.GetPDFAsBytes(watermark);
        }
    }
}
