/*
 * Writes the wall's geometry inputs into the document's last section as up to three tables.
 * SetContent calls SetGeometry for width and height, then SetStringerOffset for the four stringer
 * offsets, then SetAnchorage for the left and right anchorage distances. It inserts an empty
 * paragraph after each of the first two tables as spacing. Axis values go through the axes
 * converter and offsets through the stringer-offset converter, both from the same unit service.
 * The anchorage table is written only when the input marks anchorage as relevant; when it is
 * skipped, the spacing paragraph after the offset table still remains.
 */
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using EvmeLia.Migradoc.Standard.Library.Factories;
using EvmeLia.Migradoc.Standard.Library.Models;
using CyveVik.Tool.Wall.Documentation.Library.Models;

namespace CyveVik.Tool.Wall.Documentation.Library.Content
{
    internal static class WallGeometryGenerator
    {
        /// <summary>
        /// Index of the first row. In the input tables it is the header row the factory supplies;
        /// in the geometry table it is the single row added by SetGeometry.
        /// </summary>
        private const int _firstRow = 0;

        internal static void SetContent(Document document, DocumentationInput input)
        {
            // geometry
            SetGeometry(document: document, input: input);
            // This empty paragraph keeps the geometry table and the offset table from touching.
            document.LastSection.AddParagraph();

            // offsets
            SetStringerOffset(document: document, input: input);
            document.LastSection.AddParagraph();

            // anchorages
            SetAnchorage(document: document, input: input);
        }

        /// <summary>
        /// Lays width and height side by side in one row: label, value, an empty spacer column,
        /// label, value.
        /// </summary>
        private static void SetGeometry(Document document, DocumentationInput input)
        {
            var pdfUnitService = input.PDFUnitService;

            // Five widths totalling 7. The narrower middle column (width 1) is left empty as a gap
            // between the width pair and the height pair.
            double[] columnWidths = [1.5, 1.5, 1, 1.5, 1.5];
            Table geometryTable = TableFactory.SetupStandardDesignEquationTable(columnwidths: columnWidths);
            // The cells at _firstRow are filled right after this single AddRow, so the code
            // expects the design-equation table to start with no rows.
            geometryTable.AddRow();
            geometryTable.Rows[_firstRow].Cells[0].AddParagraph("Width");
            geometryTable.Rows[_firstRow].Cells[0].Format.Alignment = ParagraphAlignment.Left;
            // Width and height have no header row to name their unit, so their values carry it;
            // the other tables name the unit in their header and show bare numbers.
            geometryTable.Rows[_firstRow].Cells[1].AddParagraph(pdfUnitService.AxesConverter.GetDisplayString(input.WallGeometry.Width, showUnits: true));
            geometryTable.Rows[_firstRow].Cells[1].Format.Alignment = ParagraphAlignment.Center;
            geometryTable.Rows[_firstRow].Cells[3].AddParagraph("Height");
            geometryTable.Rows[_firstRow].Cells[3].Format.Alignment = ParagraphAlignment.Left;
            geometryTable.Rows[_firstRow].Cells[4].AddParagraph(pdfUnitService.AxesConverter.GetDisplayString(input.WallGeometry.Height, showUnits: true));
            geometryTable.Rows[_firstRow].Cells[4].Format.Alignment = ParagraphAlignment.Center;

            document.LastSection.Add(geometryTable);
        }

        /// <summary>
        /// Builds a two-row table. The first is the factory's header row, with units in columns 1
        /// to 4 and cell 0 left empty. The second is one data row labelled in cell 0, holding the
        /// wall's four stringer offsets.
        /// </summary>
        private static void SetStringerOffset(Document document, DocumentationInput input)
        {
            var pdfUnitService = input.PDFUnitService;
            var wallGeometry = input.WallGeometry;

            double[] columnWidths = [3, 3, 3, 3, 3];
            Table table = TableFactory.SetupStandardInputTable(columnwidths: columnWidths);
            table.Rows[_firstRow].Cells[1].Add(new CustomParagraph(paragraphText: $"Left [{pdfUnitService.StringersOffsetConverter.DisplayUnit}]").Paragraph);
            table.Rows[_firstRow].Cells[2].Add(new CustomParagraph(paragraphText: $"Top [{pdfUnitService.StringersOffsetConverter.DisplayUnit}]").Paragraph);
            table.Rows[_firstRow].Cells[3].Add(new CustomParagraph(paragraphText: $"Right [{pdfUnitService.StringersOffsetConverter.DisplayUnit}]").Paragraph);
            table.Rows[_firstRow].Cells[4].Add(new CustomParagraph(paragraphText: $"Bottom [{pdfUnitService.StringersOffsetConverter.DisplayUnit}]").Paragraph);

            var row = table.AddRow();
            row.Cells[0].AddParagraph("Stringer offset");
            row.Cells[0].Format.Alignment = ParagraphAlignment.Left;
            row.Cells[1].AddParagraph(pdfUnitService.StringersOffsetConverter.GetDisplayString(wallGeometry.StringerDistanceLeft, showUnits: false));
            row.Cells[1].Format.Alignment = ParagraphAlignment.Center;
            row.Cells[2].AddParagraph(pdfUnitService.StringersOffsetConverter.GetDisplayString(wallGeometry.StringerDistanceTop, showUnits: false));
            row.Cells[2].Format.Alignment = ParagraphAlignment.Center;
            row.Cells[3].AddParagraph(pdfUnitService.StringersOffsetConverter.GetDisplayString(wallGeometry.StringerDistanceRight, showUnits: false));
            row.Cells[3].Format.Alignment = ParagraphAlignment.Center;
            row.Cells[4].AddParagraph(pdfUnitService.StringersOffsetConverter.GetDisplayString(wallGeometry.StringerDistanceBottom, showUnits: false));
            row.Cells[4].Format.Alignment = ParagraphAlignment.Center;

            document.LastSection.Add(table);
        }

        /// <summary>
        /// Adds a header and one data row for the left and right anchorage x-distances. Its units
        /// come from the axes converter, not from the stringer-offset converter.
        /// </summary>
        private static void SetAnchorage(Document document, DocumentationInput input)
        {
            // Returns before anything is written when the flag equals false, so neither a label
            // nor an empty table appears.
            if (input.IsAnchorageRelevant == false)
            {
                return;
            }

            var pdfUnitService = input.PDFUnitService;
            var wallGeometry = input.WallGeometry;

            double[] columnWidths = [3, 3, 3];
            Table table = TableFactory.SetupStandardInputTable(columnwidths: columnWidths);
            table.Rows[_firstRow].Cells[1].Add(new CustomParagraph(paragraphText: $"Left [{pdfUnitService.AxesConverter.DisplayUnit}]").Paragraph);
            table.Rows[_firstRow].Cells[2].Add(new CustomParagraph(paragraphText: $"Right [{pdfUnitService.AxesConverter.DisplayUnit}]").Paragraph);

            var row = table.AddRow();
            row.Cells[0].AddParagraph("Anchorage");
            row.Cells[0].Format.Alignment = ParagraphAlignment.Left;
            row.Cells[1].AddParagraph(pdfUnitService.AxesConverter.GetDisplayString(wallGeometry.XDistanceLeftAnchorage, showUnits: false));
            row.Cells[1].Format.Alignment = ParagraphAlignment.Center;
            row.Cells[2].AddParagraph(pdfUnitService.AxesConverter.GetDisplayString(wallGeometry.XDistanceRightAnchorage, showUnits: false));
            row.Cells[2].Format.Alignment = ParagraphAlignment.Center;

            document.LastSection.Add(table);
        }
    }
}
