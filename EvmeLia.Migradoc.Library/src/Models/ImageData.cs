/*
 * Holds a bitmap with a target width and a title for placing it in a MigraDoc document. The
 * constructors either take a bitmap directly or render a Canvas or Panel through SaveToBitmap.
 * GetMigradocImage and GetHeight then give the image at the stored width and its matching height.
 */
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Shapes;
using EvmeLia.Migradoc.Library.Extensions;
using EvmeLia.Migradoc.Standard.Library.Extensions;
using System.Drawing;
using System.Windows.Controls;

namespace EvmeLia.Migradoc.Library.Models
{
    public class ImageData
    {
        public ImageData(string imageTitle, Canvas canvas, Unit imageWidth)
        {
            // Canvas is a Panel, so this uses the same rendering as the Panel constructor.
            this.Image = canvas.SaveToBitmap();
            this.Width = imageWidth;
            this.ImageTitle = imageTitle;

        }

        public ImageData(string imageTitle, Panel panel, Unit imageWidth)
        {
            this.Image = panel.SaveToBitmap();
            this.Width = imageWidth;
            this.ImageTitle = imageTitle;
        }
        public ImageData(Canvas canvas, Unit imageWidth)
        {
            this.Image = canvas.SaveToBitmap();
            this.Width = imageWidth;
            this.ImageTitle = "";
        }

        public ImageData(Bitmap image, Unit imageWidth)
        {
            this.Image = image;
            this.Width = imageWidth;
            this.ImageTitle = "";
        }

        public Unit Width { get; set; }

        public string ImageTitle { get; set; }

        public Bitmap Image { get; }
        /// <summary>
        /// Every call builds a new MigraDoc image from the stored bitmap.
        /// </summary>
        public MigraDoc.DocumentObjectModel.Shapes.Image GetMigradocImage()
        {
            var image = Image.ConvertToMigraDoc();
            image.LockAspectRatio = true;

            // Because the aspect ratio is locked, only the width is set and the height follows
            // from it.
            image.Width = Width;

            return image;
        }

        public double GetHeight()
        {

            double width = Image.Width;
            double height = Image.Height;
            // This is the height in points when the bitmap is scaled to Width. For example, a
            // width of 200 pt and a 400×300 bitmap give 200/400 × 300 = 150 pt.
            return (Width.Point / width) * height;
        }
    }
}
