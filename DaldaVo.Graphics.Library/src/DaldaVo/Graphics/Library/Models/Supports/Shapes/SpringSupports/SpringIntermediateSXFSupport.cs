/*
 * Draws a block with a left arrow (AddRectangleLeftArrow), then a separate open figure holding a
 * short stem, a spring of 0.4·Size, a stem down to y2, and a hatched base. The block is shifted
 * right by half the base half-width plus one line height, and the spring column lies Size/8
 * further right. The geometry is rebuilt on each read, and the reaction point is to the right of
 * the reference point.
 */
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;
using TorsaRo.WPF.Library.Shapes.Supports;
using System;
using System.Windows;
using System.Windows.Media;

namespace DaldaVo.Graphics.Library.Models.Supports.Shapes.SpringSupports
{
    public class SpringIntermediateSXFSupport : SupportShape
    {
        private const double _bottomLineWidthRatio = 1.5;
        private const int _numberOfLines = 6;
        private const double _lineHeightRatio = 1.0 / 6;
        private const double _SpringRatio = 2.0 / 5;
        public SpringIntermediateSXFSupport(Coordinate referenceCoordinate, double size) : base(referenceCoordinate, size)
        {
        }
        protected override Geometry DefiningGeometry => GenerateGeometry();

        private Geometry GenerateGeometry()
        {
            var streamGeometry = new StreamGeometry();
            using (var context = streamGeometry.Open())
            {
                // Worked example for Size 60: x2 ≈ X+35.98, y = Y−7.5, springX ≈ X+43.48, x3 ≈
                // X+17.5, x4 ≈ X+69.46 and y2 = Y+52.5.
                var x2 = ReferenceCoordinate.X + GetBottomLineHalfWidth() / 2 + GetLineHeight();
                var y = ReferenceCoordinate.Y - Size / 8;
                var springX = x2 + Size / 8;
                var x3 = springX - GetBottomLineHalfWidth() / 2;
                var x4 = springX + GetBottomLineHalfWidth() / 2;
                var y2 = y + Size;

                GeometryHelpers.AddRectangleLeftArrow(context, x2, y, Size / 4, GetBottomLineHalfWidth(), GetLineHeight());
                // Starts a new figure (filled, not closed) at y+Size/4 so the stem is not joined
                // to the block's outline.
                context.BeginFigure(new Point(springX, y + Size / 4), true, false);
                context.LineTo(new Point(springX, y + Size / 3), true, true);
                // The spring starts at y+Size/3, which is Y+12.5 for Size 60, and is 0.4·Size long
                // (24).
                GeometryHelpers.AddSpring(context, springX, y + Size / 3, Size * _SpringRatio);
                context.LineTo(new Point(springX, y2), true, true);
                GeometryHelpers.AddSupportLine(context, x3, x4, y2, GetLineHeight(), _numberOfLines);
            }
            return streamGeometry;
        }
        private double GetFigureHalfWidth() => Size / Math.Tan(Math.PI / 3.0);
        private double GetBottomLineHalfWidth() => GetFigureHalfWidth() * _bottomLineWidthRatio;
        private double GetLineHeight() => _lineHeightRatio * Size;
        public override Coordinate GetReactionPoint()
        {
            var y = ReferenceCoordinate.Y;
            // Reaction point at the reference Y, Size plus the margin to the right, rotated with
            // the shape.
            var x = ReferenceCoordinate.X + Size + PXMarginToReaction;
            return RotateAboutReferenceCoordinate(new Coordinate(x, y));
        }
    }
}
