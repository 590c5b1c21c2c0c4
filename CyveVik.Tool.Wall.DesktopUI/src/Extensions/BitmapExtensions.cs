/*
 * Turns a System.Drawing Bitmap or raw image bytes into a WPF ImageSource. For a Bitmap, the image
 * is first encoded as PNG into memory and those bytes are then loaded. Both overloads return null
 * for null input.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Mixpanel;
using Exceptionless;
using CyveVik.Tool.Wall.DesktopUI.Services;

namespace CyveVik.Tool.Wall.DesktopUI.Extensions;

internal static class BitmapExtensions
{
    internal static System.Windows.Media.ImageSource ConvertToImageSource(this Bitmap image)
    {
        if (image is null)
        {
            return null;
        }

        byte[] byteArray;
        using (MemoryStream ms = new())
        {
            // PNG is lossless and keeps alpha, so the pixels reach WPF unchanged.
            image.Save(ms, ImageFormat.Png);
            byteArray = ms.ToArray();
        }

        BitmapImage newImage = new();
        // BitmapImage accepts StreamSource only between BeginInit and EndInit, and the image keeps
        // referencing the new stream.
        newImage.BeginInit();
        newImage.StreamSource = new MemoryStream(byteArray);
        newImage.EndInit();

        return newImage;
    }

    internal static System.Windows.Media.ImageSource ConvertToImageSource(this byte[] image)
    {
        if (image is null)
        {
            return null;
        }

        BitmapImage newImage = new();
        newImage.BeginInit();
        newImage.StreamSource = new MemoryStream(image);
        newImage.EndInit();

        return newImage;
    }
}
