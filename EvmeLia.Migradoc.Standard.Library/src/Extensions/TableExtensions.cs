/*
 * Helpers that add columns, rows and borders to MigraDoc tables. TableFactory combines them into
 * its standard tables, and the row helpers fill cells that the table's columns must already
 * provide.
 */
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;

namespace EvmeLia.Migradoc.Standard.Library.Extensions
{
    public static class TableExtensions
    {
        /// <summary>
        /// The table needs at least two columns before this call. A null paragraph leaves its cell
        /// empty and unformatted.
        /// </summary>
        public static Row AddTableRowWithTextLeftLeft(this Table table, Paragraph? paragraph1, Paragraph? paragraph2)
        {
            Row row = table.AddRow();
            if(paragraph1!=null)
            {
                row.Cells[0].Add(paragraph1);
                row.Cells[0].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                row.Cells[0].VerticalAlignment = VerticalAlignment.Center;
            }
            if (paragraph2 != null)
            {
                row.Cells[1].Add(paragraph2);
                row.Cells[1].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                row.Cells[1].VerticalAlignment = VerticalAlignment.Center;
            }
            return row;
        }

        /// <summary>
        /// MergeRight counts extra columns: 0 keeps the text in the first cell, and 2 spans it over
        /// the first three.
        /// </summary>
        public static Row AddTableRowWithBoldHeaderText(this Table table, string text, string headerStyle, int mergeRight=0)
        {
            Row row = table.AddRow();
            Paragraph paragraph = new Paragraph();
            paragraph.AddText(text);
            paragraph.Style = headerStyle;
            row.Cells[0].Add(paragraph);
            row.Cells[0].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Cells[0].VerticalAlignment = VerticalAlignment.Center;
            row.Cells[0].MergeRight = mergeRight;
            return row;
        }

        /// <summary>
        /// Widths are in centimetres, one column per entry, in order. For example, {4, 2.5} gives a
        /// 4 cm column and a 2.5 cm column, and an empty array adds none.
        /// </summary>
        internal static void CreateTableColumns(this Table table, double[] width, MigraDoc.DocumentObjectModel.ParagraphAlignment pAlignment)
        {
            for (int i = 0; i < width.Length; i++)
            {
                table.AddColumn(Unit.FromCentimeter(width[i])).Format.Alignment = pAlignment;
            }
        }

        internal static void AddRowsWithIndent(this Table table)
        {
            // Rows[0] is the first row of the table. It is the row just added only when the table
            // was empty, as in SetupStandardInputTable.
            table.AddRow();
            table.Rows[0].Format.LeftIndent = "0.0cm";
            table.Rows[0].Format.RightIndent = "0.0cm";
        }

        internal static void SetupTableBorders(this Table table)
        {
            table.Borders.Width = 0.75;
        }
    }
}
