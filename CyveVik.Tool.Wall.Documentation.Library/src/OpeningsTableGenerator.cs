/*
 * Renders the wall's openings as a table in the document's last section, under an "Openings"
 * heading. SetTable first writes a header row that names each column with the display unit of the
 * matching converter. It then adds one row per opening: four axis coordinates and four stringer
 * offsets, each formatted by those same converters without units. Nothing at all is written when
 * the openings list is null or empty.
 */
using System.Linq;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using EvmeLia.Migradoc.Standard.Library.Extensions;
using EvmeLia.Migradoc.Standard.Library.Factories;
using EvmeLia.Migradoc.Standard.Library.Models;
using CyveVik.Tool.Wall.Documentation.Library.Models;

namespace CyveVik.Tool.Wall.Documentation.Library.Content
{
    internal static class OpeningsTableGenerator
    {
        /// <summary>
        /// Index of the header row that the input-table factory supplies. Cells at this index are
        /// filled without a preceding AddRow, so the factory's table must already contain this row.
        /// </summary>
        private const int _firstRow = 0;

        internal static void SetTable(Document document, DocumentationInput input) 
        {
            // A null or empty list skips the whole part, heading included, so no empty table
            // appears in the document.
            if (input.Openings == null || !input.Openings.Any())
            {
                return;
            }

            var pdfUnitService = input.PDFUnitService;
            document.LastSection.AddParagraphNotEmpty("Openings", "Heading3");

            // Eight widths, one per column filled below: four narrow coordinate columns (4 × 1.3 =
            // 5.2) and four wider offset columns (4 × 2.95 = 11.8), for a total of 17.
            double[] columnWidths = [1.3, 1.3, 1.3, 1.3, 2.95, 2.95, 2.95, 2.95 ];
            var openingTable = TableFactory.SetupStandardInputTable(columnWidths);
            // Doubled braces in the interpolated string emit literal braces, so the header reads
            // like "x_{1} [unit]", with the unit taken from the axes converter.
            openingTable.Rows[_firstRow].Cells[0].Add(new CustomParagraph(paragraphText: $"x_{{1}} [{pdfUnitService.AxesConverter.DisplayUnit}]").Paragraph);
            openingTable.Rows[_firstRow].Cells[1].Add(new CustomParagraph(paragraphText: $"x_{{2}} [{pdfUnitService.AxesConverter.DisplayUnit}]").Paragraph);
            openingTable.Rows[_firstRow].Cells[2].Add(new CustomParagraph(paragraphText: $"y_{{1}} [{pdfUnitService.AxesConverter.DisplayUnit}]").Paragraph);
            openingTable.Rows[_firstRow].Cells[3].Add(new CustomParagraph(paragraphText: $"y_{{2}} [{pdfUnitService.AxesConverter.DisplayUnit}]").Paragraph);
            openingTable.Rows[_firstRow].Cells[4].Add(new CustomParagraph(paragraphText: $"Left Stringer offset [{pdfUnitService.StringersOffsetConverter.DisplayUnit}]").Paragraph);
            openingTable.Rows[_firstRow].Cells[5].Add(new CustomParagraph(paragraphText: $"Top Stringer offset [{pdfUnitService.StringersOffsetConverter.DisplayUnit}]").Paragraph);
            openingTable.Rows[_firstRow].Cells[6].Add(new CustomParagraph(paragraphText: $"Right Stringer offset [{pdfUnitService.StringersOffsetConverter.DisplayUnit}]").Paragraph);
            openingTable.Rows[_firstRow].Cells[7].Add(new CustomParagraph(paragraphText: $"Bottom Stringer offset [{pdfUnitService.StringersOffsetConverter.DisplayUnit}]").Paragraph);

            // Rows follow the order of input.Openings. Each value is formatted by the same
            // converter whose unit its header names, and units are turned off because the header
            // already carries them.
            foreach (var opening in input.Openings)
            {
                var row = openingTable.AddRow();
                row.Cells[0].AddParagraph(pdfUnitService.AxesConverter.GetDisplayString(opening.X1, showUnits: false));
                row.Cells[0].Format.Alignment = ParagraphAlignment.Center;
                row.Cells[1].AddParagraph(pdfUnitService.AxesConverter.GetDisplayString(opening.X2, showUnits: false));
                row.Cells[1].Format.Alignment = ParagraphAlignment.Center;
                row.Cells[2].AddParagraph(pdfUnitService.AxesConverter.GetDisplayString(opening.Y1, showUnits: false));
                row.Cells[2].Format.Alignment = ParagraphAlignment.Center;
                row.Cells[3].AddParagraph(pdfUnitService.AxesConverter.GetDisplayString(opening.Y2, showUnits: false));
                row.Cells[3].Format.Alignment = ParagraphAlignment.Center;
                row.Cells[4].AddParagraph(pdfUnitService.StringersOffsetConverter.GetDisplayString(opening.StringerDistanceLeft, showUnits: false));
                row.Cells[4].Format.Alignment = ParagraphAlignment.Center;
                row.Cells[5].AddParagraph(pdfUnitService.StringersOffsetConverter.GetDisplayString(opening.StringerDistanceTop, showUnits: false));
                row.Cells[5].Format.Alignment = ParagraphAlignment.Center;
                row.Cells[6].AddParagraph(pdfUnitService.StringersOffsetConverter.GetDisplayString(opening.StringerDistanceRight, showUnits: false));
                row.Cells[6].Format.Alignment = ParagraphAlignment.Center;
                row.Cells[7].AddParagraph(pdfUnitService.StringersOffsetConverter.GetDisplayString(opening.StringerDistanceBottom, showUnits: false));
                row.Cells[7].Format.Alignment = ParagraphAlignment.Center;
            }
            // The table is added only after all rows are built. It goes into the last section,
            // which must already exist.
            document.LastSection.Add(openingTable);
        }
    }
}
