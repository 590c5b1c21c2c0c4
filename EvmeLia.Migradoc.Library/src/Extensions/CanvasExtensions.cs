/*
 * Renders a WPF panel into a System.Drawing Bitmap. SaveToBitmap fixes the panel's size, lays it
 * out at that size with Measure and Arrange, and then Render draws it at 128 dpi and turns it into
 * a Bitmap by way of a PNG stream. If either dimension is unset, the panel keeps its actual size
 * as an explicit size afterwards.
 */
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace EvmeLia.Migradoc.Library.Extensions
{
    public static class CanvasExtensions
    {
        public static Bitmap SaveToBitmap(this Panel panel)
        {
            // An unset (NaN) Height or Width makes both dimensions take the current actual size,
            // even when only one of them was missing.
            if (double.IsNaN(panel.Height) || double.IsNaN(panel.Width))
            {
                panel.Height = panel.ActualHeight;
                panel.Width = panel.ActualWidth;
            }

            System.Windows.Size size = new System.Windows.Size
            {
                Height = panel.Height,
                Width = panel.Width
            };

            // Measure and then Arrange at the same size give the visual its layout before it is
            // drawn.
            panel.Measure(size);

            Rect rect = new Rect(size);
            panel.Arrange(rect);
            return Render(panel, size);
        }

        private static Bitmap Render(Visual visual, System.Windows.Size size)
        {
            var dpi = 128;
            // A scale of 128/96 ≈ 1.333 turns a 300×150 panel into 400×200 pixels, and the int
            // cast drops any fraction.
            var scale = dpi / 96.0;
            var bmp = new RenderTargetBitmap(
               (int)(size.Width * scale),
               (int)(size.Height * scale),
               dpi,
               dpi,
               PixelFormats.Pbgra32);

            bmp.Render(visual);

            PngBitmapEncoder enc = new PngBitmapEncoder();
            // The WPF bitmap goes through PNG so System.Drawing can load it; the stream is left
            // open, since that Bitmap reads it for as long as it lives.
            MemoryStream stream = new MemoryStream();
            enc.Frames.Add(BitmapFrame.Create( bmp));
            enc.Save(stream);
            return new Bitmap(stream);
        }
    }
}
