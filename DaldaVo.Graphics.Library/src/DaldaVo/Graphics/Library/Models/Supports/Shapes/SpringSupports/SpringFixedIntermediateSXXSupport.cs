/*
 * Draws a square block, a spring that starts one side length below the block's Y, a stem to the
 * spring's end height, and a hatched base there. The block side is 1.5·Size/√3, and the spring
 * column is offset right of blockX by Size/8. The geometry is rebuilt on each read of
 * DefiningGeometry, and the reaction point lies to the right of the reference point.
 */
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;
using TorsaRo.WPF.Library.Shapes.Supports;
using System;
using System.Windows;
using System.Windows.Media;

namespace DaldaVo.Graphics.Library.Models.Supports.Shapes.SpringSupports
{
    public class SpringFixedIntermediateSXXSupport : SupportShape
    {
        private const double _bottomLineWidthRatio = 1.5;
        private const int _numberOfLines = 6;
        private const double _lineHeightRatio = 1.0 / 6;
        private const double _SpringRatio = 2.0 / 5;
        /// <summary>
        /// Uses the base constructor that takes no rotation argument.
        /// </summary>
        public SpringFixedIntermediateSXXSupport(Coordinate referenceCoordinate, double size) : base(referenceCoordinate, size)
        {
        }
        protected override Geometry DefiningGeometry => GenerateGeometry();
        private Geometry GenerateGeometry()
        {
            var streamGeometry = new StreamGeometry();
            using (var context = streamGeometry.Open())
            {
                // Worked example for Size 60: side ≈ 51.96, blockX ≈ X+25.98, blockY ≈ Y−25.98,
                // springX ≈ X+33.48, springTopY ≈ Y+25.98 and springEndY ≈ Y+49.98.
                var blockX = ReferenceCoordinate.X + GetBottomLineHalfWidth() / 2;
                var blockY = ReferenceCoordinate.Y - GetBottomLineHalfWidth() / 2;
                // The spring runs down a vertical line one eighth of Size to the right of the
                // block's centre.
                var springX = blockX + Size / 8;
                var x3 = springX - GetBottomLineHalfWidth() / 2;
                var x4 = springX + GetBottomLineHalfWidth() / 2;
                var springTopY = blockY + GetBottomLineHalfWidth();
                var springEndY = springTopY + Size * _SpringRatio;

                GeometryHelpers.AddRectangle(context, blockX, blockY, GetBottomLineHalfWidth(), GetBottomLineHalfWidth());
                GeometryHelpers.AddSpring(context, springX, springTopY, Size * _SpringRatio);
                // Brings the figure to springEndY, the height at which AddSupportLine draws the
                // base.
                context.LineTo(new Point(springX, springEndY), true, true);
                GeometryHelpers.AddSupportLine(context, x3, x4, springEndY, Size * _lineHeightRatio, _numberOfLines);
            }

            return streamGeometry;
        }
        private double GetFigureHalfWidth() => Size / Math.Tan(Math.PI / 3.0);
        private double GetBottomLineHalfWidth() => GetFigureHalfWidth() * _bottomLineWidthRatio;
        public override Coordinate GetReactionPoint()
        {
            var y = ReferenceCoordinate.Y;
            // Reaction point at the reference Y, Size plus the margin to the right, then rotated
            // with the shape.
            var x = ReferenceCoordinate.X + Size + PXMarginToReaction;
            return RotateAboutReferenceCoordinate(new Coordinate(x, y));
        }
    }
}
