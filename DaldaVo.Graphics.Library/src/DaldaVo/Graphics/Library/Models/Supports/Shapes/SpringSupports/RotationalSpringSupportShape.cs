/*
 * Draws a rotational spring as a single spiral at the reference point with width Size/3, and
 * places its reaction point below it. The geometry is rebuilt on every read of DefiningGeometry.
 */
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;
using TorsaRo.WPF.Library.Shapes.Supports;
using System.Windows;
using System.Windows.Media;

namespace DaldaVo.Graphics.Library.Models.Supports.Shapes.SpringSupports
{
    public class RotationalSpringSupportShape : SupportShape
    {
        private const double _SpiralRatio = 1.0 / 3;
        public RotationalSpringSupportShape(Coordinate referenceCoordinate, double size, double rotation)
                                  : base(referenceCoordinate, size, rotation)
        {
        }
        protected override Geometry DefiningGeometry => GenerateGeometry();
        private Geometry GenerateGeometry()
        {
            var streamGeometry = new StreamGeometry();
            using (var context = streamGeometry.Open())
            {
                GeometryHelpers.AddSpiral(context, ReferenceCoordinate.X, ReferenceCoordinate.Y, GetWidth());
            }
            return streamGeometry;
        }
        private double GetWidth() => Size * _SpiralRatio;


        public override Coordinate GetReactionPoint()
        {
            // 1.25 spiral widths below the reference point plus the margin, which is Y+25+margin
            // for Size 60, before the rotation is applied.
            var y = ReferenceCoordinate.Y + GetWidth() * 1.25 + PXMarginToReaction;
            var x = ReferenceCoordinate.X;
            return RotateAboutReferenceCoordinate(new Coordinate(x, y));
        }
    }
}
