/*
 * Adds a one-row footer table to the document's last section. It holds an optional logo, the
 * program name and version text, and the license text above a "Page X of Y" line made of MigraDoc
 * page fields, which are filled in per page during rendering.
 */
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using EvmeLia.Migradoc.Standard.Library.Extensions;
using System;
using System.Drawing;

namespace EvmeLia.Migradoc.Standard.Library.Models
{
    public class Footer
    {
        public Bitmap? PolyLogo { get; set; }
        public string? LicenseTypeText { get; set; }
        public string? ProgramNameVersionText { get; set; }

        public void AddToDocument(Document document)
        {
            // Throws ArgumentNullException when the document is null or has no section.
            CheckInput(document);

            var footerTable = new Table();
            // The three widths add up to 17 cm, the same total as the header table without an
            // image.
            footerTable.AddColumn(Unit.FromCentimeter(1.65)).Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Center;
            footerTable.AddColumn(Unit.FromCentimeter(5.75)).Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            footerTable.AddColumn(Unit.FromCentimeter(9.6)).Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
            Row row = footerTable.AddRow();
            Cell cell = row.Cells[0];
            cell.VerticalAlignment = VerticalAlignment.Center;
            if (PolyLogo != null)
            {
                var image = PolyLogo.ConvertToMigraDoc();
                cell.Add(image);
                // Only the width is set, to 1.2 cm, so the logo fits inside the 1.65 cm column.
                image.Width = "1.2cm";

            }

           cell = row.Cells[1];
            cell.VerticalAlignment = VerticalAlignment.Center;
            cell.AddParagraph(ProgramNameVersionText ?? "");

            cell = row.Cells[2];
            cell.VerticalAlignment = VerticalAlignment.Center;
            cell.AddParagraph(LicenseTypeText ?? "");
            // The empty paragraph leaves a blank line between the license text and the page
            // numbers.
            cell.AddParagraph($"");
            var paragraph = cell.AddParagraph();
            paragraph.AddText($"Page ");
            paragraph.AddPageField();
            paragraph.AddText($" of ");
            paragraph.AddNumPagesField();

            document.LastSection.Footers.Primary.Add(footerTable);
        }

        private void CheckInput(Document document)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }
            if (document.LastSection == null)
            {
                throw new ArgumentNullException(nameof(document.LastSection));
            }
        }
    }
}
