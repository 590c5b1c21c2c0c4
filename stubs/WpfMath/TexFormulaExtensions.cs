// Stand-in for the XamlMath/WpfMath TeX renderer (not served by any registry): draws the
// formula's source text, part by part in its colours, and encodes it as PNG.
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using XamlMath;

namespace WpfMath
{
    public static class TexFormulaExtensions
    {
        /// <summary>
        /// scale is the font size in pixels; x and y move the text away from the top left corner.
        /// </summary>
        public static byte[] RenderToPng(this TexFormula formula, double scale, double x, double y, string systemTextFontName)
        {
            var typeface = new Typeface(systemTextFontName);
            var visual = new DrawingVisual();
            double left = x, height = 0;
            using (var context = visual.RenderOpen())
            {
                foreach (var (text, foreground) in formula.Parts)
                {
                    var formattedText = new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                        typeface, scale, foreground ?? Brushes.Black, 1.0);
                    context.DrawText(formattedText, new Point(left, y));
                    left += formattedText.WidthIncludingTrailingWhitespace;
                    height = Math.Max(height, formattedText.Height);
                }
            }

            var bitmap = new RenderTargetBitmap((int)Math.Ceiling(Math.Max(left, 1)), (int)Math.Ceiling(Math.Max(y + height, 1)), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using var stream = new MemoryStream();
            encoder.Save(stream);
            return stream.ToArray();
        }
    }
}
