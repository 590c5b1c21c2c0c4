/*
 * Turns a System.Drawing bitmap into a MigraDoc image. It encodes the bitmap as PNG and passes the
 * bytes as a "base64:" string, which MigraDoc reads as inline image data rather than as a file
 * path.
 */
using MigraDoc.DocumentObjectModel.Shapes;
using System;
using System.Drawing.Imaging;
using System.IO;

namespace EvmeLia.Migradoc.Standard.Library.Extensions
{
    public static class BitmapExtensions
    {
        public static Image ConvertToMigraDoc(this System.Drawing.Bitmap bitmap)
        {
            return new Image(ConvertToBase64(bitmap));
        }

        public static string ConvertToBase64(this System.Drawing.Bitmap bitmap)
        {
            byte[] pngBytes;
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                pngBytes = stream.ToArray();
            }
            return "base64:" + Convert.ToBase64String(pngBytes);
        }
    }
}
