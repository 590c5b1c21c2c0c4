using MigraDoc.DocumentObjectModel;
using EvmeLia.Migradoc.Standard.Library.Extensions;
using EvmeLia.Migradoc.Standard.Library.Factories;
using EvmeLia.Migradoc.Standard.Library.Models;
using CyveVik.Tool.Wall.Documentation.Library.Content;
using CyveVik.Tool.Wall.Documentation.Library.Models;

namespace CyveVik.Tool.Wall.Documentation.Library
{
    /// <summary>
    /// Builds the wall report from a DocumentationInput and writes it as a PDF: header and footer,
    /// title and description, wall geometry, openings, and each load combination.
    /// </summary>
    public class DocumentationGenerator
    {
        /// <summary>
        /// The license type name that marks every page of the report with a watermark.
        /// </summary>
        private const string _studentLicenseType = "Student";
        private const string _studentWatermark = "Student license";

        private readonly DocumentationInput _input;

        public DocumentationGenerator(DocumentationInput input)
        {
            _input = input;
        }

        /// <summary>
        /// Writes the report to the input's file name, adding ".pdf" when it lacks that extension.
        /// </summary>
        public void CreatePDF()
        {
            Document document = DocumentFactory.GetDocument();
            _input.Header.AddToDocument(document);
            new Footer
            {
                PolyLogo = _input.PolyLogo,
                LicenseTypeText = _input.LicenseType,
                ProgramNameVersionText = _input.ProgramNameVersionText
            }.AddToDocument(document);

            document.LastSection.AddParagraphNotEmpty(_input.Header.DocumentTitle ?? "", "Heading1");
            document.LastSection.AddParagraphNotEmpty(_input.Header.Description ?? "", "Normal");

            document.LastSection.AddParagraphNotEmpty("Wall geometry", "Heading2");
            WallGeometryGenerator.SetContent(document, _input);
            OpeningsTableGenerator.SetTable(document, _input);
            LoadCombinationsGenerator.SetContent(document, _input);

            var watermark = _input.LicenseType == _studentLicenseType ? _studentWatermark : "";
            document.CreatePdf(_input.FileName, watermark);
        }
    }
}
