/*
 * Draws a spiral with an arm of 2·Size/3 to its right, then a drop from the arm's end to 1.25
 * spiral widths below the reference point. From there it adds a spring one spiral width long, a
 * stem down to one Size below the reference point, and a hatched base centred under the arm's end.
 * The geometry is rebuilt on each read of DefiningGeometry, and the reaction point sits to the
 * right.
 */
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;
using TorsaRo.WPF.Library.Shapes.Supports;
using System;
using System.Windows;
using System.Windows.Media;

namespace DaldaVo.Graphics.Library.Models.Supports.Shapes.SpringSupports
{
    public class SpringFixedSpringIntermediateSXSSupportShape : SupportShape
    {
        private const double _bottomLineWidthRatio = 1.5;
        private const int _numberOfLines = 6;
        private const double _lineHeightRatio = 1.0 / 6;
        private const double _SpiralRatio = 1.0 / 3;
        public SpringFixedSpringIntermediateSXSSupportShape(Coordinate referenceCoordinate, double size, double rotation)
                                  : base(referenceCoordinate, size, rotation)
        {
        }
        protected override Geometry DefiningGeometry => GenerateGeometry();
        private Geometry GenerateGeometry()
        {
            var streamGeometry = new StreamGeometry();
            using (var context = streamGeometry.Open())
            {
                // Worked example for Size 60: width 20, arm 40, spiral bottom at Y+25, springY at
                // Y+60, and the base running from about X+14.02 to X+65.98.
                var armLength = GetWidth() * 2;
                // Ends of the hatched base, centred under the arm's end.
                var baseLeftX = ReferenceCoordinate.X - GetBottomLineHalfWidth() / 2 + armLength;
                var baseRightX = ReferenceCoordinate.X + GetBottomLineHalfWidth() / 2 + armLength;
                var springY = ReferenceCoordinate.Y + Size;
                GeometryHelpers.AddSpiralToRight(context, ReferenceCoordinate.X, ReferenceCoordinate.Y, GetWidth());
                context.LineTo(new Point(ReferenceCoordinate.X + armLength, ReferenceCoordinate.Y), true, true);
                context.LineTo(new Point(ReferenceCoordinate.X + armLength, ReferenceCoordinate.Y + GetSpiralBottom()), true, true);
                // The spring starts exactly where the drop ended, so the spring and the arm form
                // one continuous column at X+armLength.
                GeometryHelpers.AddSpring(context, ReferenceCoordinate.X + armLength, ReferenceCoordinate.Y + GetSpiralBottom(), GetWidth());
                context.LineTo(new Point(ReferenceCoordinate.X + armLength, springY), true, true);
                GeometryHelpers.AddSupportLine(context, baseLeftX, baseRightX, springY, GetLineHeight(), _numberOfLines);
            }
            return streamGeometry;
        }
        private double GetWidth() => Size * _SpiralRatio;
        private double GetFigureHalfWidth() => Size / Math.Tan(Math.PI / 3.0);
        private double GetBottomLineHalfWidth() => GetFigureHalfWidth() * _bottomLineWidthRatio;
        private double GetSpiralBottom() => Size * _SpiralRatio * 1.25;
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
