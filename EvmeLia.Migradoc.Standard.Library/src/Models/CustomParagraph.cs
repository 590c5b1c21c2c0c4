/*
 * Builds a MigraDoc paragraph from text in which "_{...}" marks a subscript. The known symbols
 * "χLT" and "Mcr" are first rewritten to that markup. The text is then cut into runs of plain and
 * subscript text, and each non-blank run is added as formatted text before the optional style is
 * set.
 */
using MigraDoc.DocumentObjectModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvmeLia.Migradoc.Standard.Library.Models
{
    public class CustomParagraph
    {
        public Paragraph Paragraph { get; }
        public CustomParagraph(string paragraphText, string style=null)
        {
            Paragraph= new Paragraph();
            SetSubscriptText(paragraphText, style);
        }

        private void SetSubscriptText(string paragraphText, string? style)
        {
            paragraphText = ReplaceKnownSubscriptText(paragraphText);
            List<(string Text, bool IsSubscript)> allTexts = GetAllTexts(paragraphText);
            foreach (var item in allTexts)
            {
                if (!string.IsNullOrWhiteSpace(item.Text))
                {
                    if (!item.IsSubscript)
                    {
                        // Plain runs get the Segoe UI Symbol font; subscript runs keep the
                        // paragraph's font.
                        Paragraph.AddFormattedText(item.Text, new Font("Segoe UI Symbol"));
                    }
                    else if (item.IsSubscript)
                    {
                        Paragraph.AddFormattedText(item.Text).Subscript = true;
                    }
                }
            }

            if (style != null)
            {
                Paragraph.Style = style;
            }
        }

        private string ReplaceKnownSubscriptText(string paragraphText)
        {
            string output = ReplaceChiLT(paragraphText);
            output = ReplaceMCr(output);
            return output;
        }

        private string ReplaceChiLT(string paragraphText)
        {
            return paragraphText.Replace("χLT", "χ_{LT}");
        }

        private string ReplaceMCr(string paragraphText)
        {
            return paragraphText.Replace("Mcr", "M_{cr}");
        }

        /// <summary>
        /// Trace of "Mcr = 5": it becomes "M_{cr} = 5", which splits on "_" into "M" and "{cr} =
        /// 5". "M" is plain. The second piece splits on braces into "", "cr" and " = 5", so "cr" is
        /// a subscript and " = 5" goes through the loop again as plain text.
        /// </summary>
        private List<(string Text, bool IsSubscript)> GetAllTexts(string inputText)
        {
            List<(string Text, bool IsSubscript)> output = new List<(string Text, bool IsSubscript)>();
            // Empty or whitespace input yields no runs, so the paragraph stays empty.
            if (!string.IsNullOrWhiteSpace(inputText))
            {
                var allTexts=inputText.Split("_");
                divideStringInSubstrings(allTexts);
                
            }
            return output;

            void divideStringInSubstrings(string[] texts)
            {
                foreach (var text in texts)
                {
                    // Whitespace-only pieces are dropped. An underscore not followed by "{" only
                    // splits the text, so "a_b" gives the plain runs "a" and "b".
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        if (text.StartsWith('{'))
                        {
                            var splittedString = text.Split(new char[] { '{', '}' }).ToList();
                            if (splittedString.Count >= 2)
                            {
                                if (!string.IsNullOrWhiteSpace(splittedString[1]))
                                {
                                    output.Add((splittedString[1], true));
                                }
                            }

                            // Whatever follows the closing brace is fed back through the same
                            // loop, after removing the empty piece before "{" and the subscript
                            // itself.
                            if (splittedString.Count > 2)
                            {
                                splittedString.RemoveAt(1);
                                splittedString.RemoveAt(0);
                                divideStringInSubstrings(splittedString.ToArray());
                            }
                        }
                        else
                        {
                            output.Add((text, false));

                        }
                    }
                }
            }
        }
    }
}
