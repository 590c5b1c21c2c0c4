/*
 * Places equation images side by side in a new MigraDoc table row, one image to a cell, and
 * returns that row.
 */
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Shapes;
using MigraDoc.DocumentObjectModel.Tables;
using EvmeLia.Migradoc.Library.Models;
using System.Collections.Generic;

namespace EvmeLia.Migradoc.Library.Extensions
{

    public static class TableExtensions
    {
        /// <summary>
        /// The list always holds four entries, so image4 is passed as null when it is left out.
        /// </summary>
        public static Row AddTableRowWithImages(this Table table, EquationImage image1, EquationImage image2, EquationImage image3, EquationImage image4 = null)
        {
            return AddTableRowWithImages(table, new List<EquationImage> { image1, image2, image3, image4 });
        }

        public static Row AddTableRowWithImages(this Table table, List<EquationImage> images)
        {

            Row row = table.AddRow();

            // Each entry goes by position into cell i, and a null entry leaves its cell empty.
            for (int i = 0; i < images.Count; i++)
            {

                if (images[i] != null)
                {
                    row.Cells[i].AddParagraph().Add(images[i].MigraDocImage);
                    row.Cells[i].Format.Alignment = ParagraphAlignment.Left;
                    row.Cells[i].VerticalAlignment = VerticalAlignment.Center;

                    // The image in the table's last column is right-aligned and every other image
                    // is left-aligned. In a three-column table, for example, index 2 goes right.
                    if (i == table.Columns.Count - 1)
                    {
                        row.Cells[i].Format.Alignment = ParagraphAlignment.Right;
                    }
                }
            }

            return row;

        }
    }
}
