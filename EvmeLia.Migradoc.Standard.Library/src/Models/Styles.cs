/*
 * Default IStyles: sets fonts, sizes, colours and paragraph spacing on the document's Normal and
 * Heading1 to Heading4 styles, and estimates text metrics from the same settings. The metric
 * getters apply a style setter to a throwaway Style instead of reading a document. Their results
 * therefore follow these setters, not later changes to a document's styles. Heading4 has no metric
 * getters.
 */
using MigraDoc.DocumentObjectModel;
using System;

namespace EvmeLia.Migradoc.Standard.Library.Models
{
    public class Styles:IStyles
    {
        public void SetStyles(Document document)
        {

            // Indexing by these names relies on them being built-in styles of every MigraDoc
            // document.
            Style normal = document.Styles["Normal"];
            Style heading1 = document.Styles["Heading1"];
            Style heading2 = document.Styles["Heading2"];
            Style heading3 = document.Styles["Heading3"];
            Style heading4 = document.Styles["Heading4"];

            SetNormalStyle(normal);
            SetHeading1Style(heading1);
            SetHeading2Style(heading2);
            SetHeading3Style(heading3);
            SetHeading4Style(heading4);
        }

        private void SetNormalStyle(Style style)
        {
            style.Font.Name = "Calibri";
            style.Font.Size = 10;
        }
        private void SetHeading1Style(Style style)
        {
            style.Font.Name = "Calibri Light";
            style.Font.Size = 28;
            style.Font.Color = Colors.DarkBlue;
            style.ParagraphFormat.PageBreakBefore = false;
            style.ParagraphFormat.SpaceBefore = 6;
            style.ParagraphFormat.SpaceAfter = 6;
        }

        private void SetHeading2Style(Style style)
        {
            style.Font.Name = "Calibri Light";
            style.Font.Size = 16;
            style.Font.Color = Colors.DarkBlue;
            style.ParagraphFormat.PageBreakBefore = false;
            style.ParagraphFormat.SpaceBefore = 3;
            style.ParagraphFormat.SpaceAfter = 3;
        }

        private void SetHeading3Style(Style style)
        {
            style.Font.Name = "Calibri Light";
            style.Font.Size = 12;
            style.Font.Color = Colors.DarkBlue;
            style.ParagraphFormat.PageBreakBefore = false;
            style.ParagraphFormat.SpaceBefore = 3;
            style.ParagraphFormat.SpaceAfter = 0;
        }

        private void SetHeading4Style(Style style)
        {
            style.Font.Name = "Calibri";
            style.Font.Size = 10;
            style.Font.Color = Colors.Black;
            style.ParagraphFormat.PageBreakBefore = false;
            style.ParagraphFormat.SpaceBefore = 2;
            // Heading4 sets no SpaceAfter, so it keeps whatever the document style already has.
            style.Font.Bold = true;
        }

        public double GetNormalStyleLineHeight()
        {
           return getStyleLineHeight(SetNormalStyle);
        }

        public double GetHeading1StyleLineHeight()
        {
            return getStyleLineHeight(SetHeading1Style);
        }

        public double GetHeading2StyleLineHeight()
        {
            return getStyleLineHeight(SetHeading2Style);
        }

        public double GetHeading3StyleLineHeight()
        {
            return getStyleLineHeight(SetHeading3Style);
        }

        public double GetNormalStyleLetterWidth()
        {
            return getStyleLetterWidth(SetNormalStyle);
        }

        public double GetHeading1StyleLetterWidth()
        {
            return getStyleLetterWidth(SetHeading1Style);
        }

        public double GetHeading2StyleLetterWidth()
        {
            return getStyleLetterWidth(SetHeading2Style);
        }

        public double GetHeading3StyleLetterWidth()
        {
            return getStyleLetterWidth(SetHeading3Style);
        }

        private double getStyleLineHeight(Action<Style> setStyleAction)
        {
            var style = new Style("test", "test");
            setStyleAction.Invoke(style);
            // Line height is 1.22 times the font size plus the spacing before and after. Heading1
            // gives 28 × 1.22 + 6 + 6 = 46.16 points, and Heading3 gives 12 × 1.22 + 3 + 0 =
            // 17.64.
            return style.Font.Size.Point * 1.22+style.ParagraphFormat.SpaceBefore+style.ParagraphFormat.SpaceAfter;
        }

        private double getStyleLetterWidth(Action<Style> setStyleAction)
        {
            var style = new Style("test", "test");
            setStyleAction.Invoke(style);
            // Average letter width is taken as half the font size, which is 5 points for Normal.
            return style.Font.Size.Point * 0.5;
        }

        public int GetEstimatedNumberOfLines(double textblockWidthInPoints, string text, Func<double> getStyleWidthLetterFunc)
        {
            var styleLetterWidth = getStyleWidthLetterFunc.Invoke();
            // Characters per line is the block width divided by the letter width, and the line
            // count is the text length divided by that, rounded up. Empty text gives 0.
            return Convert.ToInt32(Math.Ceiling(text.Length / (textblockWidthInPoints / styleLetterWidth)));
        }

        public int GetEstimatedNumberOfLinesFromCm(double textblockWidthIncm, string text, Func<double> getStyleWidthLetterFunc)
        {
            // There are 28.3464 points per centimetre. A 17 cm block is 481.89 points, which at
            // 5-point letters fits about 96 characters, so 250 characters estimate to 3 lines.
            double textblockWidthInPoints = textblockWidthIncm * 28.3464;
            return GetEstimatedNumberOfLines(textblockWidthInPoints, text, getStyleWidthLetterFunc);
        }
    }
}
