/*
 * Draws a fixed roller support as one StreamGeometry. It consists of a square body, two circles
 * resting under it, and a ground line with hatching below the circles. The ground line is 1.5
 * times the half-base of an equilateral triangle of height Size, and the circle diameter is
 * 0.3·Size. GetReactionPoint adds the body, circle and hatch heights below the reference point,
 * then rotates the point.
 */
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;
using TorsaRo.WPF.Library.Shapes.Supports;
using System;
using System.Windows;
using System.Windows.Media;

namespace DaldaVo.Graphics.Library.Models.Supports.Shapes.NonSpringSupports
{
    public class FixedRollerFXXSupportShape : SupportShape
    {
        const double _bottomLineWidthRatio = 1.5;
        const int _numberOfLines = 11;
        const double _lineHeightRatio = 1.0 / 6.0;
        //_numberOfLines need to be odd

        public FixedRollerFXXSupportShape(Coordinate referenceCoordinate, double size, double rotation) : base(referenceCoordinate, size, rotation)
        {
        }

        protected override Geometry DefiningGeometry { get => GenerateGeometry(); }

        private Geometry GenerateGeometry()
        {
            var geometry = new StreamGeometry();
            using (var geometryContext = geometry.Open())
            {
                var bottomLineHalfWidth = GetBottomLineHalfWidth();
                GeometryHelpers.AddSquare(geometryContext, ReferenceCoordinate.X, ReferenceCoordinate.Y, Size);

                var leftPoint = ReferenceCoordinate.X - bottomLineHalfWidth;
                var rightPoint = ReferenceCoordinate.X + bottomLineHalfWidth;
                var height = ReferenceCoordinate.Y + Size;
                // The circles are centred at X ± one third of the ground half-width and one radius
                // below the body. This makes them span exactly from Y + Size down to the ground
                // line at Y + Size + diameter. For Size 30 the centres are at X ± 8.66 and Y +
                // 34.5.
                GeometryHelpers.AddCircleRound(geometryContext, ReferenceCoordinate.X - bottomLineHalfWidth / 3, height + GetCircleDiameter() / 2, GetCircleDiameter());
                GeometryHelpers.AddCircleRound(geometryContext, ReferenceCoordinate.X + bottomLineHalfWidth / 3, height + GetCircleDiameter() / 2, GetCircleDiameter());

                GeometryHelpers.AddHorizontalLine(geometryContext, leftPoint, rightPoint, height + GetCircleDiameter());
                GeometryHelpers.AddSupportLine(geometryContext, leftPoint, rightPoint, height + GetCircleDiameter(), GetLineHeight(), _numberOfLines);
            }
            return geometry;
        }

        private double GetFigureHalfWidth() => Size / Math.Tan(Math.PI / 3);

        private double GetBottomLineHalfWidth() => GetFigureHalfWidth() * _bottomLineWidthRatio;

        private double GetCircleDiameter() => Size * 0.3;

        private double GetLineHeight() => _lineHeightRatio * Size;

        public override Coordinate GetReactionPoint()
        {
            var lineOffset = PXMarginToReaction;
            // For Size 30 the reaction Y is Y + 30 + 9 + 5 + margin, which equals Y + 44 + margin.
            var reactionYpos = ReferenceCoordinate.Y + Size + GetCircleDiameter() + GetLineHeight() + lineOffset;
            var reactionXpos = ReferenceCoordinate.X;

            return RotateAboutReferenceCoordinate(new Coordinate(reactionXpos, reactionYpos));
        }
    }
}
