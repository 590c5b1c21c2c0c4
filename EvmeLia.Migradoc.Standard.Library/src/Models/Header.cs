/*
 * Adds a one-row, three-column header table to the document's last section, with an optional image
 * at the far left. Nine text slots, three per column, are each turned into a paragraph by
 * ReplaceShortCodes. That method swaps [title], [name] and [initials] for the title, user name and
 * initials, and turns [page], [pages] and [date] into MigraDoc fields. An image adds its own
 * column and shifts the text cells one to the right.
 */
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using MigraDoc.DocumentObjectModel.Fields;
using System;
using System.Drawing;
using System.Linq;
using EvmeLia.Migradoc.Standard.Library.Extensions;

namespace EvmeLia.Migradoc.Standard.Library.Models
{
    public class Header
    {
        public string? DocumentTitle { get; set; }
        public Bitmap? HeaderImage { get; set; }
        public string? HeaderTopLeft { get; set; }
        public string? HeaderMiddleLeft { get; set; }
        public string? HeaderBottomLeft { get; set; }
        public string? HeaderTopCenter { get; set; }
        public string? HeaderMiddleCenter { get; set; }
        public string? HeaderBottomCenter { get; set; }
        public string? HeaderTopRight { get; set; }
        public string? HeaderMiddleRight { get; set; }
        public string? HeaderBottomRight { get; set; }

        /// <summary>
        /// Fills [name], and its initials fill [initials]. A null or whitespace name gives empty
        /// initials.
        /// </summary>
        public string UserName { get; set; }


        public void AddToDocument(Document document)
        {
            CheckInput(document);

            var header = document.LastSection.Headers.Primary;
            var headerTable = new Table();
            Column column;
            double maxImageCMHeight = 1.3;
            double maxImageCMWidth=3;
            double imageCMWidth = maxImageCMWidth;
            if (HeaderImage != null)
            {
                // The image is fitted into a 3 cm by 1.3 cm box. An image narrower than the box is
                // scaled to 1.3 cm height: 200 by 100 pixels has ratio 2, below 3/1.3 ≈ 2.31, so
                // it gets 200 × 1.3 / 100 = 2.6 cm. A wider image keeps the 3 cm width.
                if((double)HeaderImage.Width/HeaderImage.Height<maxImageCMWidth/maxImageCMHeight)
                {
                    imageCMWidth = HeaderImage.Width*maxImageCMHeight/HeaderImage.Height;
                }   
                // The image column is 0.4 cm wider than the image, and the left text column takes
                // the rest of 5.66 cm. A 2.6 cm image gives columns of 3.0 cm and 2.66 cm, so the
                // table totals 16.99 cm against 17 cm without an image.
                column=headerTable.AddColumn(Unit.FromCentimeter(imageCMWidth+0.4));
                column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Center;
                column=headerTable.AddColumn(Unit.FromCentimeter(5.66-imageCMWidth - 0.4));
            }
            else
            {
                column = headerTable.AddColumn(Unit.FromCentimeter(5.67));
            }
            // This sets the left-text column, which is the second column when an image was added
            // and the first otherwise.
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            column=headerTable.AddColumn(Unit.FromCentimeter(5.66));
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Center;
            column= headerTable.AddColumn(Unit.FromCentimeter(5.67));
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;

            Row row = headerTable.AddRow();
            Cell cell = row.Cells[0];

            int columnOffset = 0;
            if (HeaderImage != null)
            {
                var headerImage = HeaderImage.ConvertToMigraDoc();
                cell.Add(headerImage);
                headerImage.Width = Unit.FromCentimeter(imageCMWidth);
                columnOffset = 1;
            }
            cell = row.Cells[0 + columnOffset];
            // Each slot always adds a paragraph, empty when the slot is blank, which keeps the
            // three slots in order within the column.
            cell.Add(ReplaceShortCodes(HeaderTopLeft));
            cell.Add(ReplaceShortCodes(HeaderMiddleLeft));
            cell.Add(ReplaceShortCodes(HeaderBottomLeft));
            cell = row.Cells[1 + columnOffset];
            cell.Add(ReplaceShortCodes(HeaderTopCenter));
            cell.Add(ReplaceShortCodes(HeaderMiddleCenter));
            cell.Add(ReplaceShortCodes(HeaderBottomCenter));
            cell = row.Cells[2 + columnOffset];
            cell.Add(ReplaceShortCodes(HeaderTopRight));
            cell.Add(ReplaceShortCodes(HeaderMiddleRight));
            cell.Add(ReplaceShortCodes(HeaderBottomRight));


            header.Add(headerTable);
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

        private Paragraph ReplaceShortCodes(string? text)
        {
            var paragraph = new Paragraph();
            if (string.IsNullOrWhiteSpace(text))
            {
                return paragraph;
            }

            string userName = UserName;
            string initials = GetUserInitials(userName);

            // A null DocumentTitle or UserName replaces its short code with nothing, because
            // string.Replace treats a null replacement as empty.
            string[] shortCodes = { "[title]", "[name]", "[initials]" };
            string[] replacements = { DocumentTitle, userName, initials };

            for (int i = 0; i < shortCodes.Length; i++)
            {
                text = text.Replace(shortCodes[i], replacements[i]);
            }

            // [page] is split before [pages], and neither code contains the other. So "Page [page]
            // of [pages]" gives the text "Page ", a page field, the text " of " and a page-count
            // field.
            var lines = text.Split(new[] { "[page]" }, StringSplitOptions.None);
            for (var i = 0; i < lines.Length; i++)
            {
                var line = lines[i];
                var subLines = line.Split(new[] { "[pages]" }, StringSplitOptions.None);
                for (var j = 0; j < subLines.Length; j++)
                {
                    var subLine = subLines[j];
                    var items = subLine.Split(new[] { "[date]" }, StringSplitOptions.None);
                    for (var k = 0; k < items.Length; k++)
                    {
                        paragraph.AddText(items[k]);
                        // A field goes only between consecutive parts, so a code at the very end
                        // still gets its field, followed by an empty trailing text.
                        if (k < items.Length - 1)
                            paragraph.AddDateField("dd/MM-yyyy");
                    }
                    if (j < subLines.Length - 1)
                        paragraph.AddNumPagesField();
                }
                if (i < lines.Length - 1)
                    paragraph.AddPageField();
            }
            return paragraph;
        }

        /// <summary>
        /// Takes the upper-cased first letter of each space-separated word that starts with a
        /// letter. "anna maria smith" gives "AMS", and "j. 2nd" gives "J".
        /// </summary>
        private string GetUserInitials(string userName)
        {
            var initials = "";
            if (!string.IsNullOrWhiteSpace(userName))
            {
                initials = string.Concat(userName
                        .Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Where(x => x.Length >= 1 && char.IsLetter(x[0]))
                        .Select(x => char.ToUpper(x[0])));
            }

            return initials;
        }
    }
}
