/*
 * Appends the load combination part of the report to the document's last section, so it prints
 * after whatever was added before the call. SetContent walks input.LoadCombinations in list order
 * and, for each one, writes the name heading, the optional picture and up to four tables. Each
 * table goes through SetTable, which takes a title, the column headers and a lazy sequence of cell
 * texts that are already formatted. input.PDFUnitService must be set before this runs, since every
 * column header and cell is formatted by its converters.
 */
using System.Collections.Generic;
using System.Linq;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using EvmeLia.Migradoc.Standard.Library.Extensions;
using EvmeLia.Migradoc.Standard.Library.Factories;
using EvmeLia.Migradoc.Standard.Library.Models;
using CyveVik.Tool.Wall.Documentation.Library.Models;

namespace CyveVik.Tool.Wall.Documentation.Library.Content
{
    /// <summary>
    /// Writes one part per load combination: its name, its picture and a table for each kind of
    /// load, with coordinates in the axes unit, point and stringer loads in the force unit and
    /// uniform loads in the distributed force unit, as the program's input tables show them.
    /// </summary>
    internal static class LoadCombinationsGenerator
    {
        /// <summary>
        /// Index of the header row that the factory table already holds. SetTable writes the column
        /// titles there and appends the data rows after it.
        /// </summary>
        private const int _firstRow = 0;
        private const double _imageWidthCm = 17;

        internal static void SetContent(Document document, DocumentationInput input)
        {
            // Each converter is fetched once and reused for every combination. Cells pass
            // showUnits: false, so the unit text appears only once, in the column header through
            // DisplayUnit.
            var axes = input.PDFUnitService.AxesConverter;
            var force = input.PDFUnitService.ForceConverter;
            var distributedForce = input.PDFUnitService.DistributedForceConverter;

            // An empty list writes nothing here. Otherwise each combination's part follows the
            // order of the list.
            foreach (var loadCombination in input.LoadCombinations)
            {
                document.LastSection.AddParagraphNotEmpty(loadCombination.Name, "Heading2");
                // The picture is drawn at the full 17 cm text width; its height follows the
                // bitmap's aspect ratio.
                if (loadCombination.image != null)
                {
                    var image = loadCombination.image.ConvertToMigraDoc();
                    image.LockAspectRatio = true;
                    image.Width = Unit.FromCentimeter(_imageWidthCm);
                    document.LastSection.Add(image);
                }

                // The four tables are always tried in this order. A combination with no loads of a
                // kind simply gets no table for that kind.
                SetTable(document, "Point loads",
                    [$"x [{axes.DisplayUnit}]", $"y [{axes.DisplayUnit}]", $"Fx [{force.DisplayUnit}]", $"Fy [{force.DisplayUnit}]"],
                    loadCombination.PointLoads.Select(load => new[]
                    {
                        axes.GetDisplayString(load.X, showUnits: false),
                        axes.GetDisplayString(load.Y, showUnits: false),
                        force.GetDisplayString(load.ForceFx, showUnits: false),
                        force.GetDisplayString(load.ForceFy, showUnits: false)
                    }));

                // In the interpolated string the doubled braces print literal braces, so the first
                // header reads x_{1}, followed by the axes unit in brackets.
                SetTable(document, "Uniform loads",
                    [$"x_{{1}} [{axes.DisplayUnit}]", $"x_{{2}} [{axes.DisplayUnit}]", $"y [{axes.DisplayUnit}]", $"f [{distributedForce.DisplayUnit}]"],
                    loadCombination.UniformLoads.Select(load => new[]
                    {
                        axes.GetDisplayString(load.X1, showUnits: false),
                        axes.GetDisplayString(load.X2, showUnits: false),
                        axes.GetDisplayString(load.Y, showUnits: false),
                        distributedForce.GetDisplayString(load.Force, showUnits: false)
                    }));

                SetTable(document, "Stringer loads Fx",
                    [$"x_{{1}} [{axes.DisplayUnit}]", $"x_{{2}} [{axes.DisplayUnit}]", $"y [{axes.DisplayUnit}]", $"F [{force.DisplayUnit}]"],
                    loadCombination.StringerFxLoads.Select(load => new[]
                    {
                        axes.GetDisplayString(load.X1, showUnits: false),
                        axes.GetDisplayString(load.X2, showUnits: false),
                        axes.GetDisplayString(load.Y, showUnits: false),
                        force.GetDisplayString(load.Force, showUnits: false)
                    }));

                // The columns here run x, y1, y2, F to match the headers, even though the row
                // model declares Y1 and Y2 before X.
                SetTable(document, "Stringer loads Fy",
                    [$"x [{axes.DisplayUnit}]", $"y_{{1}} [{axes.DisplayUnit}]", $"y_{{2}} [{axes.DisplayUnit}]", $"F [{force.DisplayUnit}]"],
                    loadCombination.StringerFyLoads.Select(load => new[]
                    {
                        axes.GetDisplayString(load.X, showUnits: false),
                        axes.GetDisplayString(load.Y1, showUnits: false),
                        axes.GetDisplayString(load.Y2, showUnits: false),
                        force.GetDisplayString(load.Force, showUnits: false)
                    }));
            }
        }

        /// <summary>
        /// Adds a Heading3 title and a table with one header cell per column and one row per entry.
        /// An empty list adds neither, as with the openings table.
        /// </summary>
        private static void SetTable(Document document, string title, string[] headers, IEnumerable<string[]> rows)
        {
            // The rows arrive as a lazy Select. Turning them into a list once lets the emptiness
            // check and the loop below share a single enumeration.
            var rowTexts = rows.ToList();
            if (!rowTexts.Any())
            {
                return;
            }

            document.LastSection.AddParagraphNotEmpty(title, "Heading3");
            // Every column gets the same width of 3.0, so four headers give { 3, 3, 3, 3 }.
            double[] columnWidths = headers.Select(_ => 3.0).ToArray();
            Table table = TableFactory.SetupStandardInputTable(columnwidths: columnWidths);
            for (int i = 0; i < headers.Length; i++)
            {
                // Header texts go into the existing first row, one cell per header, in the same
                // order as the row arrays below.
                table.Rows[_firstRow].Cells[i].Add(new CustomParagraph(paragraphText: headers[i]).Paragraph);
            }

            foreach (var rowText in rowTexts)
            {
                // Each entry becomes a new row below the header. Its cells are filled by position
                // and centred, so each array must line up with the headers.
                var row = table.AddRow();
                for (int i = 0; i < rowText.Length; i++)
                {
                    row.Cells[i].AddParagraph(rowText[i]);
                    row.Cells[i].Format.Alignment = ParagraphAlignment.Center;
                }
            }
            // The table is added after its Heading3 title, so it prints directly beneath it.
            document.LastSection.Add(table);
        }
    }
}
