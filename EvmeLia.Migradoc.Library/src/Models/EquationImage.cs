using MigraDoc.DocumentObjectModel.Shapes;
using EvmeLia.Migradoc.Library.Factories;
using EvmeLia.Migradoc.Standard.Library.Extensions;
using System.IO;
using System.Drawing;

namespace EvmeLia.Migradoc.Library.Models
{
    public class EquationImage
    {
        public EquationImage(string latexString)
        {
            this.LatexString = latexString;
            ByteArr = EquationImageFactory.GetEquations(LatexString, 30d, "Segoe UI");
            // Empty text gives no image, as the factory renders none for it.
            if (ByteArr == null)
                return;

            // The stream is left open, since the Bitmap reads it for as long as it lives.
            this.Image = new Bitmap(new MemoryStream(ByteArr));
            this.MigraDocImage = Image.ConvertToMigraDoc();
            MigraDocImage.LockAspectRatio = true;
            // Width is a third of the pixel width because the formula renders at scale 30, so the
            // page size stays close to ordinary text.
            MigraDocImage.Width = Image.Width / 3d;
        }

        public MigraDoc.DocumentObjectModel.Shapes.Image? MigraDocImage { get; }
        private string LatexString { get; }
        private byte[]? ByteArr { get; }
        private Bitmap? Image { get; }
    }
}
