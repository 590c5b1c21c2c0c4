/*
 * Builds the two preset table layouts, each with centred columns of the given widths in
 * centimetres.
 */
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using EvmeLia.Migradoc.Standard.Library.Extensions;

namespace EvmeLia.Migradoc.Standard.Library.Factories
{
    public static class TableFactory
    {
        /// <summary>
        /// Returns a bordered table that already has one row, shaded light gray; later rows go
        /// below it.
        /// </summary>
        public static Table SetupStandardInputTable(double[] columnwidths)
        {
            Table table = new Table();
            table.SetupTableBorders();
            table.CreateTableColumns(columnwidths, MigraDoc.DocumentObjectModel.ParagraphAlignment.Center);
            table.AddRowsWithIndent();
            table.Rows[0].Shading.Color = Colors.LightGray;
            return table;
        }
        /// <summary>
        /// Has no borders and no rows. KeepTogether keeps the whole table on one page when it fits.
        /// </summary>
        public static Table SetupStandardDesignEquationTable(double[] columnwidths)
        {
            Table table = new Table
            {
                Borders = { Width = 0 },
                KeepTogether = true
            };
            table.CreateTableColumns(columnwidths, MigraDoc.DocumentObjectModel.ParagraphAlignment.Center);
            return table;
        }
    }
}
