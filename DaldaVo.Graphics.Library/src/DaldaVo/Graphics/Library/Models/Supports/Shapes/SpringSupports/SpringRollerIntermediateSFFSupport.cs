/*
 * Draws a block with a left arrow, then a separate open figure holding a stem, a spring of
 * 0.4·Size, and a stem down to one Size below the block top. Under that it adds two AddCircleRound
 * calls of diameter Size/3, a line, and a hatched base centred on the spring column. The geometry
 * is rebuilt on each read, and the reaction point lies to the right of the reference point.
 */
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;
using TorsaRo.WPF.Library.Shapes.Supports;
using System;
using System.Windows;
using System.Windows.Media;

namespace DaldaVo.Graphics.Library.Models.Supports.Shapes.SpringSupports
{
    public class SpringRollerIntermediateSFFSupport : SupportShape
    {
        private const double _bottomLineWidthRatio = 1.5;
        private const int _numberOfLines = 6;
        private const double _lineHeightRatio = 1.0 / 6;
        private const double _SpringRatio = 2.0 / 5;
        public SpringRollerIntermediateSFFSupport(Coordinate referenceCoordinate, double size) : base(referenceCoordinate, size)
        {
        }
        protected override Geometry DefiningGeometry => GenerateGeometry();
        private Geometry GenerateGeometry()
        {
            var streamGeometry = new StreamGeometry();
            using (var context = streamGeometry.Open())
            {
                // Block centre, shifted right to leave room for the arrow.
                var blockX = ReferenceCoordinate.X + GetBottomLineHalfWidth() / 2 + Size * _lineHeightRatio;
                // Block top, Size/8 above the reference point.
                var blockY = ReferenceCoordinate.Y - Size / 8;
                // Worked example for Size 60: blockX ≈ X+35.98, blockY = Y−7.5, springX ≈ X+43.48,
                // x3 ≈ X+17.5, x4 ≈ X+69.46, railHeight ≈ 8.66 and mainLineY = Y+52.5.
                var springX = blockX + Size / 8;
                var x3 = springX - GetBottomLineHalfWidth() / 2;
                var x4 = springX + GetBottomLineHalfWidth() / 2;
                var railHeight = GetBottomLineHalfWidth() / 6;
                // Main line under the spring, one Size below the block top.
                var mainLineY = blockY + Size;

                // The last argument, Size/6, is the same as the line height used for the arrow
                // offset in blockX.
                GeometryHelpers.AddRectangleLeftArrow(context, blockX, blockY, Size / 4, GetBottomLineHalfWidth(), Size * _lineHeightRatio);
                // A new figure (filled, not closed) starts at blockY+Size/4 so the stem is not
                // joined to the block outline.
                context.BeginFigure(new Point(springX, blockY + Size / 4), true, false);
                context.LineTo(new Point(springX, blockY + Size / 3), true, true);
                GeometryHelpers.AddSpring(context, springX, blockY + Size / 3, Size * _SpringRatio);
                context.LineTo(new Point(springX, mainLineY), true, true);
                // The circles are inset by railHeight from each base end and centred half a
                // diameter below the line.
                GeometryHelpers.AddCircleRound(context, x3 + railHeight, mainLineY + GetDiameter() / 2, GetDiameter());
                GeometryHelpers.AddCircleRound(context, x4 - railHeight, mainLineY + GetDiameter() / 2, GetDiameter());
                GeometryHelpers.AddHorizontalLine(context, x3, x4, mainLineY);
                // The base lies one Diameter below the line, at Y+72.5 for Size 60.
                GeometryHelpers.AddSupportLine(context, x3, x4, mainLineY + GetDiameter(), Size * _lineHeightRatio, _numberOfLines);

            }
            return streamGeometry;
        }
        private double GetFigureHalfWidth() => Size / Math.Tan(Math.PI / 3.0);
        private double GetBottomLineHalfWidth() => GetFigureHalfWidth() * _bottomLineWidthRatio;
        private double GetDiameter() => _lineHeightRatio * Size * 2;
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
