/*
 * Draws a roller support as one StreamGeometry. A triangle from GeometryHelpers sits with two
 * circles below it, and beneath the circles are a ground line and its hatching. Horizontal extents
 * derive from Size / √3, the half-base of an equilateral triangle of height Size. GetReactionPoint
 * stacks the triangle, circle and hatch heights under the reference point and rotates the result.
 */
using DaldaVo.Graphics.Library.Models.Supports.Shapes;
using TorsaRo.WPF.Library.Enums;
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;
using TorsaRo.WPF.Library.Shapes.Supports;
using System;
using System.Windows;
using System.Windows.Media;

namespace DaldaVo.Graphics.Library.Models.Supports.Shapes.NonSpringSupports
{
    public class RollerSupportShape : SupportShape
    {
        const double _bottomLineWidthRatio = 1.5;
        /// <summary>
        /// An odd count puts a stroke at the middle of the ground line (see AddSupportLine).
        /// </summary>
        const int _numberOfLines = 11;
        //_numberOfLines need to be odd
        const double _lineHeightRatio = 1.0 / 6.0;

        public RollerSupportShape(Coordinate referenceCoordinate, double size, PositionType positionType) : base(referenceCoordinate, size, GetRotation(positionType))
        {
        }

        public RollerSupportShape(Coordinate referenceCoordinate, double size, double rotation) : base(referenceCoordinate, size, rotation)
        {
        }


        protected override Geometry DefiningGeometry { get => GenerateGeometry(); }

        private Geometry GenerateGeometry()
        {
            var geometry = new StreamGeometry();
            using (var geometryContext = geometry.Open())
            {
                var bottomLineHalfWidth = GetBottomLineHalfWidth();
                // The ground half-width is read once into bottomLineHalfWidth and reused for the
                // circle positions and both ends of the ground line. For Size 30 it is about
                // 25.98.
                GeometryHelpers.AddTriangleEqualLeg(geometryContext, ReferenceCoordinate.X, ReferenceCoordinate.Y, Size);

                var leftPoint = ReferenceCoordinate.X - bottomLineHalfWidth;
                var rightPoint = ReferenceCoordinate.X + bottomLineHalfWidth;
                var height = ReferenceCoordinate.Y + Size;
                // The circles are centred at X ± bottomLineHalfWidth / 3, which is about ±8.66 for
                // Size 30. They sit one radius below the triangle's base, so they fill the band
                // between Y + Size and the ground line at Y + Size + diameter.
                GeometryHelpers.AddCircleRound(geometryContext, ReferenceCoordinate.X - bottomLineHalfWidth / 3, height + GetCircleDiameter() / 2, GetCircleDiameter());
                GeometryHelpers.AddCircleRound(geometryContext, ReferenceCoordinate.X + bottomLineHalfWidth / 3, height + GetCircleDiameter() / 2, GetCircleDiameter());

                GeometryHelpers.AddHorizontalLine(geometryContext, leftPoint, rightPoint, height + GetCircleDiameter());
                GeometryHelpers.AddSupportLine(geometryContext, leftPoint, rightPoint, height + GetCircleDiameter(), GetSupportLineHeight(), _numberOfLines);
            }
            return geometry;
        }

        private double GetFigureHalfWidth() => Size / Math.Tan(Math.PI / 3);

        private double GetBottomLineHalfWidth() => GetFigureHalfWidth() * _bottomLineWidthRatio;

        private double GetCircleDiameter() => Size * 0.3;

        private double GetSupportLineHeight() => Size * _lineHeightRatio;

        public override Coordinate GetReactionPoint()
        {
            var lineOffset = PXMarginToReaction;
            var figureHeight = Size;
            // For Size 30 the reaction Y is Y + 30 + 9 + 5 + margin, which equals Y + 44 + margin.
            var reactionYpos = ReferenceCoordinate.Y + figureHeight + GetCircleDiameter() + GetSupportLineHeight() + lineOffset;
            var reactionXpos = ReferenceCoordinate.X;

            return RotateAboutReferenceCoordinate(new Coordinate(reactionXpos, reactionYpos));
        }
    }
}
