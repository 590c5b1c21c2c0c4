/*
 * Draws a block at the reference point, then a separate open figure with a stem from Size/4 to
 * Size/3 below it, a spring of 0.4·Size, and a stem down to one Size below the reference point.
 * Under that it adds two AddCircleRound calls of diameter Size/3, a line, and a hatched base.
 * Callers can set the rotation directly or through a PositionType. The geometry is rebuilt on each
 * read of DefiningGeometry, and the reaction point lies below the base.
 */
using TorsaRo.WPF.Library.Enums;
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;
using TorsaRo.WPF.Library.Shapes.Supports;
using System;
using System.Windows;
using System.Windows.Media;

namespace DaldaVo.Graphics.Library.Models.Supports.Shapes.SpringSupports
{
    public class SpringRollerFixedSFXSupport : SupportShape
    {
        private const double _bottomLineWidthRatio = 1.5;
        private const int _numberOfLines = 6;
        private const double _lineHeightRatio = 1.0 / 6;
        private const double _SpringRatio = 2.0 / 5;
        /// <summary>
        /// Maps the PositionType to an angle with the base's static GetRotation before the base
        /// stores it.
        /// </summary>
        public SpringRollerFixedSFXSupport(Coordinate referenceCoordinate, double size, PositionType positionType)
            : base(referenceCoordinate, size, GetRotation(positionType))
        {
        }
        public SpringRollerFixedSFXSupport(Coordinate referenceCoordinate, double size, double rotation)
                                  : base(referenceCoordinate, size, rotation)
        {
        }
        protected override Geometry DefiningGeometry => GenerateGeometry();
        private Geometry GenerateGeometry()
        {
            var streamGeometry = new StreamGeometry();
            using (var context = streamGeometry.Open())
            {
                // Worked example for Size 60: x3 ≈ X−25.98, x4 ≈ X+25.98, railHeight ≈ 8.66 and
                // mainLineY = Y+60, so everything below is centred on the reference X.
                var x3 = ReferenceCoordinate.X - GetBottomLineHalfWidth() / 2;
                var x4 = ReferenceCoordinate.X + GetBottomLineHalfWidth() / 2;
                var railHeight = GetBottomLineHalfWidth() / 6;
                var mainLineY = ReferenceCoordinate.Y + Size;
                GeometryHelpers.AddRectangle(context, ReferenceCoordinate.X, ReferenceCoordinate.Y, Size / 4, GetBottomLineHalfWidth());
                // Opens a new figure (filled, not closed) at Y+Size/4, which is Y+15 for Size 60,
                // so the stem is separate from the rectangle.
                context.BeginFigure(new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y + Size / 4), true, false);
                context.LineTo(new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y + Size / 3), true, true);
                // The spring starts at Y+Size/3, which is Y+20 for Size 60, and is 24 long; the
                // next LineTo carries the stem on to mainLineY.
                GeometryHelpers.AddSpring(context, ReferenceCoordinate.X, ReferenceCoordinate.Y + Size / 3, Size * _SpringRatio);
                context.LineTo(new Point(ReferenceCoordinate.X, mainLineY), true, true);
                // The circles are inset by railHeight from each base end and centred half a
                // diameter under the line, filling the band down to the base at
                // mainLineY+Diameter.
                GeometryHelpers.AddCircleRound(context, x3 + railHeight, mainLineY + GetDiameter() / 2, GetDiameter());
                GeometryHelpers.AddCircleRound(context, x4 - railHeight, mainLineY + GetDiameter() / 2, GetDiameter());
                GeometryHelpers.AddHorizontalLine(context, x3, x4, mainLineY);
                GeometryHelpers.AddSupportLine(context, x3, x4, mainLineY + GetDiameter(), GetLineHeight(), _numberOfLines);
            }
            return streamGeometry;
        }
        private double GetFigureHalfWidth() => Size / Math.Tan(Math.PI / 3.0);
        private double GetBottomLineHalfWidth() => GetFigureHalfWidth() * _bottomLineWidthRatio;
        private double GetDiameter() => _lineHeightRatio * Size * 2;
        private double GetLineHeight() => _lineHeightRatio * Size;

        public override Coordinate GetReactionPoint()
        {
            // Below the hatch: Size + Diameter + LineHeight + margin under the reference point,
            // which is Y+90+margin for Size 60, then rotated.
            var y = ReferenceCoordinate.Y + Size + GetDiameter() + GetLineHeight() + PXMarginToReaction;
            var x = ReferenceCoordinate.X;
            return RotateAboutReferenceCoordinate(new Coordinate(x, y));
        }
    }
}
