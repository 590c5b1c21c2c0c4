/*
 * Turns text into a rendered equation. GetEquations rewrites the text into LaTeX, parses it with
 * the WpfMath parser, colors the part after an optional [green] or [red] marker, and renders PNG
 * bytes. GetEquationsAsImage wraps those bytes in a frozen BitmapImage. Null or empty text gives
 * null from both.
 */
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;
using XamlMath;
using WpfMath;

namespace EvmeLia.Migradoc.Library.Factories
{
    public static class EquationImageFactory
    {
        public static byte[] GetEquations(string equation, double Quality = 15d, string textFont = "Segoe UI")
        {

            if (equation != null && equation.Length > 0)
            {
                // The text for infinity and NaN is whatever double.ToString gives under the
                // current culture. Infinity is replaced before NaN, and % is escaped last.
                string latexString = setPercentageSign(changeNaNCharToLatexString(changeInfinityCharToLatexString(equation)));
                XamlMath.TexFormulaParser parser = WpfMath.Parsers.WpfTeXFormulaParser.Instance;

                return setTextColor(latexString,parser).RenderToPng(Quality, 0, 0, textFont);
            }
            return null;
        }

        public static BitmapImage GetEquationsAsImage(string equation, double Quality = 15d, string textFont = "Segoe UI")
        {
            return GetBitmapImage(GetEquations(equation, Quality, textFont));
        }

        /// <summary>
        /// The text is split at the first marker, which is dropped. The part before it keeps the
        /// default color, and the part after it is parsed on its own, colored, and appended.
        /// [green] is checked first, so in text holding both markers the split happens there and
        /// any [red] stays in the text.
        /// </summary>
        private static XamlMath.TexFormula setTextColor(string latexString, XamlMath.TexFormulaParser parser)
        {
            XamlMath.TexFormula formula;
            if (latexString.Contains("[green]"))
            {
                int index = latexString.IndexOf("[green]") + 7;
                // The number 7 is the length of "[green]". For "x=1[green]y", IndexOf gives 3, so
                // index is 10, firstString is "x=1" and secondString is "y".
                string firstString = latexString.Substring(0, index - 7), secondString = latexString.Substring(index, latexString.Length - index);
                firstString = setMathNotCursive(firstString);
                secondString = setMathNotCursive(secondString);
                formula = parser.Parse(firstString);
                XamlMath.TexFormula secondFormula = parser.Parse(secondString);
                secondFormula.SetForeground(WpfMath.Rendering.WpfBrushFactory.Instance.FromColor(XamlMath.Colors.RgbaColor.FromRgb(0, 128, 0)));
                formula.Add(secondFormula);
            }
            else if (latexString.Contains("[red]"))
            {
                int index = latexString.IndexOf("[red]") + 5;
                string firstString = latexString.Substring(0, index - 5), secondString = latexString.Substring(index, latexString.Length - index);
                firstString = setMathNotCursive(firstString);
                secondString = setMathNotCursive(secondString);
                formula = parser.Parse(firstString);
                XamlMath.TexFormula secondFormula = parser.Parse(secondString);
                secondFormula.SetForeground(WpfMath.Rendering.WpfBrushFactory.Instance.FromColor(XamlMath.Colors.RgbaColor.FromRgb(255, 000, 000)));
                formula.Add(secondFormula);
            }
            else
            {
                string firstString = latexString;
                firstString = setMathNotCursive(firstString);
                formula = parser.Parse(firstString);
            }

            return formula;
        }

        private static string changeInfinityCharToLatexString(string latexString)
        {
            return latexString.Replace(double.PositiveInfinity.ToString(), @"\infty ");
        }
        private static string changeNaNCharToLatexString(string latexString)
        {
            return latexString.Replace(double.NaN.ToString(), @"N/A");
        }

        private static string setMathNotCursive(string latexString)
        {
            // Each part is wrapped in \mathrm on its own, so letters render upright and the braces
            // never cross the split.
            return @"\mathrm{" + latexString + "}";
        }

        private static string setPercentageSign(string latexString)
        {
            // An unescaped % would start a LaTeX comment and cut off the rest of the formula.
            return latexString.Replace("%", @"\% ");
        }

        private static BitmapImage GetBitmapImage(byte[] ImageArray)
        {
            if (ImageArray != null && ImageArray.Length > 0)
            {
                BitmapImage image = new BitmapImage();
                MemoryStream memoryStream = new MemoryStream(ImageArray);
                image.BeginInit();
                image.StreamSource = memoryStream;
                image.EndInit();
                // Freezing makes the image read-only, so other threads can use it.
                image.Freeze();

                return image;
            }
            return null;
        }
    }
}
