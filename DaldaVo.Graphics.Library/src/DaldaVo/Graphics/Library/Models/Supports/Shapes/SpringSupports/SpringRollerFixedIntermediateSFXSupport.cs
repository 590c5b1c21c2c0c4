/*
 * Draws a square block of side 1.5·Size/√3, a spring of 0.4·Size starting one side below the
 * block's Y, and a stem to the spring's end height. Below that it adds two AddCircleRound calls of
 * diameter Size/3, a line at the stem end, and a hatched base. The spring column is Size/8 right
 * of the block's X, and the base is centred on it. The geometry is rebuilt on each read, and the
 * reaction point lies to the right.
 */
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;
using TorsaRo.WPF.Library.Shapes.Supports;
using System;
using System.Windows;
using System.Windows.Media;

namespace DaldaVo.Graphics.Library.Models.Supports.Shapes.SpringSupports
{
    public class SpringRollerFixedIntermediateSFXSupport : SupportShape
    {
        private const double _bottomLineWidthRatio = 1.5;
        private const int _numberOfLines = 6;
        private const double _lineHeightRatio = 1.0 / 6;
        private const double _SpringRatio = 2.0 / 5;
        public SpringRollerFixedIntermediateSFXSupport(Coordinate referenceCoordinate, double size) : base(referenceCoordinate, size)
        {
        }
        protected override Geometry DefiningGeometry => GenerateGeometry();

        private Geometry GenerateGeometry()
        {
            var streamGeometry = new StreamGeometry();
            using (var context = streamGeometry.Open())
            {
                // Worked example for Size 60: x1 ≈ X+25.98, y1 ≈ Y−25.98, x2 ≈ X+33.48, x3 ≈
                // X+7.5, x4 ≈ X+59.46, railHeight ≈ 8.66, y2 ≈ Y+25.98 and y3 ≈ Y+49.98.
                var x1 = ReferenceCoordinate.X + GetBottomLineHalfWidth() / 2;
                var y1 = ReferenceCoordinate.Y - GetBottomLineHalfWidth() / 2;
                var x2 = x1 + Size / 8;
                var x3 = x2 - GetBottomLineHalfWidth() / 2;
                var x4 = x2 + GetBottomLineHalfWidth() / 2;
                var railHeight = GetBottomLineHalfWidth() / 6;
                var y2 = y1 + GetBottomLineHalfWidth();
                var y3 = y2 + Size * _SpringRatio;
                GeometryHelpers.AddRectangle(context, x1, y1, GetBottomLineHalfWidth(), GetBottomLineHalfWidth());
                GeometryHelpers.AddSpring(context, x2, y2, Size * _SpringRatio);
                context.LineTo(new Point(x2, y3), true, true);
                // The circles are inset by railHeight from each end and centred half a diameter
                // below y3, so they span the band down to the base.
                GeometryHelpers.AddCircleRound(context, x3 + railHeight, y3 + GetDiameter() / 2, GetDiameter());
                GeometryHelpers.AddCircleRound(context, x4 - railHeight, y3 + GetDiameter() / 2, GetDiameter());
                GeometryHelpers.AddHorizontalLine(context, x3, x4, y3);
                // The base sits one Diameter below the line, at about Y+69.98 for Size 60.
                GeometryHelpers.AddSupportLine(context, x3, x4, y3 + GetDiameter(), Size * _lineHeightRatio, _numberOfLines);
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
