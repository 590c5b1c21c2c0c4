/*
 * Draws an intermediate rotational support as one StreamGeometry. It is a square body between two
 * vertical rails shifted down by 0.2·Size. Six outward diagonal strokes sit on each rail, and two
 * circles sit inside each rail. There is no ground line below the body. GetReactionPoint places
 * the marker below the rail ends plus one stroke height and the margin, then rotates it about the
 * reference coordinate.
 */
using DaldaVo.Graphics.Library.Models.Supports.Shapes;
using TorsaRo.WPF.Library.Enums;
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;
using TorsaRo.WPF.Library.Shapes.Supports;
using System.Windows;
using System.Windows.Media;

namespace DaldaVo.Graphics.Library.Models.Supports.Shapes.NonSpringSupports
{
    public class IntermediateRotationalSupportShape : SupportShape
    {
        const double _numberOfLines = 6 * 2;
        const double _lineHeightRatio = 1.0 / 6.0;

        public IntermediateRotationalSupportShape(Coordinate referenceCoordinate, double size, PositionType positionType) : base(referenceCoordinate, size, GetRotation(positionType))
        {
        }

        public IntermediateRotationalSupportShape(Coordinate referenceCoordinate, double size, double rotation) : base(referenceCoordinate, size, rotation)
        {
        }

        protected override Geometry DefiningGeometry { get => GenerateGeometry(); }

        private Geometry GenerateGeometry()
        {
            var geometry = new StreamGeometry();
            using (var geometryContext = geometry.Open())
            {
                GeometryHelpers.AddSquare(geometryContext, ReferenceCoordinate.X, ReferenceCoordinate.Y, Size);

                var rightRelativeX = Size * 0.8;
                // This is the same downward shift that GetReactionPoint adds. Both read
                // GetLineDown, so the rails and the reaction marker stay aligned.
                var yDownOffset = GetLineDown();
                GeometryHelpers.AddVerticalLine(geometryContext, ReferenceCoordinate.X + rightRelativeX, ReferenceCoordinate.Y + yDownOffset, ReferenceCoordinate.Y + Size + yDownOffset);
                GeometryHelpers.AddVerticalLine(geometryContext, ReferenceCoordinate.X - rightRelativeX, ReferenceCoordinate.Y + yDownOffset, ReferenceCoordinate.Y + Size + yDownOffset);
                // The loop below always draws 6 strokes per rail, so Size / 5 makes the five gaps
                // cover the rail length exactly. For Size 30 the strokes start at Y + 6, 12, …,
                // 36.
                var supportLineSpace = Size / 5;
                var lineLength = GetSupportLineHeight();
                for (int i = 0; i < 6; i++)
                {
                    geometryContext.BeginFigure(new Point(ReferenceCoordinate.X + rightRelativeX, ReferenceCoordinate.Y + yDownOffset + (supportLineSpace * i)), false, true);
                    geometryContext.LineTo(new Point(ReferenceCoordinate.X + rightRelativeX + lineLength, ReferenceCoordinate.Y + yDownOffset + (supportLineSpace * i) + lineLength), true, true);

                    geometryContext.BeginFigure(new Point(ReferenceCoordinate.X - rightRelativeX, ReferenceCoordinate.Y + yDownOffset + (supportLineSpace * i)), false, true);
                    geometryContext.LineTo(new Point(ReferenceCoordinate.X - rightRelativeX - lineLength, ReferenceCoordinate.Y + yDownOffset + (supportLineSpace * i) + lineLength), true, true);
                }

                // The diameter is the gap between the rail (0.8·Size) and half the body width
                // (0.5·Size), which is 0.3·Size. For Size 30 it is 9. The centres are at X ∓ 19.5,
                // and vertically at Y + 10.5 and Y + 24.
                var diameter = rightRelativeX - (Size / 2);
                GeometryHelpers.AddCircleRound(geometryContext, ReferenceCoordinate.X - rightRelativeX + (diameter / 2), ReferenceCoordinate.Y + (diameter / 2) + yDownOffset, diameter);
                GeometryHelpers.AddCircleRound(geometryContext, ReferenceCoordinate.X - rightRelativeX + (diameter / 2), ReferenceCoordinate.Y + rightRelativeX, diameter);

                GeometryHelpers.AddCircleRound(geometryContext, ReferenceCoordinate.X + rightRelativeX - (diameter / 2), ReferenceCoordinate.Y + (diameter / 2) + yDownOffset, diameter);
                GeometryHelpers.AddCircleRound(geometryContext, ReferenceCoordinate.X + rightRelativeX - (diameter / 2), ReferenceCoordinate.Y + rightRelativeX, diameter);
            }
            return geometry;
        }


        private double GetLineDown() => Size * 0.2;

        private double GetSupportLineHeight() => Size * _lineHeightRatio;

        public override TorsaRo.WPF.Library.Models.Coordinate GetReactionPoint()
        {
            var lineOffset = PXMarginToReaction;
            var figureHeight = Size;
            // For Size 30 the reaction Y is Y + 30 + 6 + 5 + margin, which equals Y + 41 + margin.
            var reactionYpos = ReferenceCoordinate.Y + figureHeight + GetLineDown() + GetSupportLineHeight() + lineOffset;
            var reactionXpos = ReferenceCoordinate.X;

            return RotateAboutReferenceCoordinate(new TorsaRo.WPF.Library.Models.Coordinate(reactionXpos, reactionYpos));
        }
    }
}
