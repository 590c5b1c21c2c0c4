/*
 * Helpers that add content to a MigraDoc section and tolerate null input.
 */
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using System.Collections.Generic;

namespace EvmeLia.Migradoc.Standard.Library.Extensions
{
    public static class SectionExtensions
    {
        /// <summary>
        /// Does nothing when either the section or the list is null; otherwise the tables are added
        /// in list order.
        /// </summary>
        public static void Add(this Section section, List<Table>? tables)
        {
            if (tables != null && section != null)
            {
                foreach (var table in tables)
                {
                    section.Add(table);
                }
            }
        }

        /// <summary>
        /// Returns null for empty or whitespace text. AddTableRowWithTextLeftLeft accepts that null
        /// and leaves the matching cell blank.
        /// </summary>
        public static Paragraph? AddParagraphNotEmpty(this Section section, string paragraphText, string style)
        {
            if (!string.IsNullOrWhiteSpace(paragraphText))
            {
                return section.AddParagraph(paragraphText, style);
            }
            return null;
        }
    }
}
