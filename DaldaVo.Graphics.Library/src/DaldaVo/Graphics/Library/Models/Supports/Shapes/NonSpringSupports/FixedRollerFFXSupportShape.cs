/*
 * Draws a fixed roller support as one StreamGeometry. A square body sits between two vertical side
 * rails. Each rail carries outward diagonal hatch strokes and two circles on its inner side. Below
 * the body are a short ground line, its hatching and two more circles. The same stroke count is
 * used for the side hatching and the bottom hatching, and all offsets are fractions of Size.
 * GetReactionPoint stacks the body, circle and hatch heights under the reference point and rotates
 * the result.
 */
using TorsaRo.WPF.Library.Enums;
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;
using TorsaRo.WPF.Library.Shapes.Supports;
using System.Windows;
using System.Windows.Media;

namespace DaldaVo.Graphics.Library.Models.Supports.Shapes.NonSpringSupports
{
    public class FixedRollerFFXSupportShape : SupportShape
    {
        const int _numberOfLines = 6;
        const double _lineHeightRatio = 1.0 / 6.0;

        /// <summary>
        /// This overload turns a PositionType into a rotation angle through the inherited
        /// GetRotation before the base constructor runs.
        /// </summary>
        public FixedRollerFFXSupportShape(Coordinate referenceCoordinate, double size, PositionType positionType) : base(referenceCoordinate, size, GetRotation(positionType))
        {
        }

        public FixedRollerFFXSupportShape(Coordinate referenceCoordinate, double size, double rotation) : base(referenceCoordinate, size, rotation)
        {
        }

        protected override Geometry DefiningGeometry { get => GenerateGeometry(); }

        private Geometry GenerateGeometry()
        {
            var geometry = new StreamGeometry();
            using (var geometryContext = geometry.Open())
            {
                GeometryHelpers.AddSquare(geometryContext, ReferenceCoordinate.X, ReferenceCoordinate.Y, Size);

                // The rails stand 0.8·Size left and right of the reference X and are shifted down
                // by 0.2·Size. For Size 30 they run at X ± 24 from Y + 6 to Y + 36.
                var rightRelativeX = Size * 0.8;
                var yDownOffset = Size * 0.2;
                GeometryHelpers.AddVerticalLine(geometryContext, ReferenceCoordinate.X + rightRelativeX, ReferenceCoordinate.Y + yDownOffset, ReferenceCoordinate.Y + Size + yDownOffset);
                GeometryHelpers.AddVerticalLine(geometryContext, ReferenceCoordinate.X - rightRelativeX, ReferenceCoordinate.Y + yDownOffset, ReferenceCoordinate.Y + Size + yDownOffset);
                // There are _numberOfLines - 1 gaps over a rail length of Size, so the first and
                // last strokes land on the rail ends. For Size 30 and 6 lines the gap is 6,
                // putting strokes at Y + 6, 12, …, 36. The expression is floating-point because
                // Size is a double.
                var supportLineSpace = Size / (_numberOfLines - 1);
                var lineLength = _lineHeightRatio * Size;
                for (int i = 0; i < _numberOfLines; i++)
                {

                    // Each stroke is its own unfilled figure. The stroke on the right rail runs
                    // lineLength right and lineLength down, and the stroke on the left rail
                    // mirrors it to the left.
                    geometryContext.BeginFigure(new Point(ReferenceCoordinate.X + rightRelativeX, ReferenceCoordinate.Y + yDownOffset + (supportLineSpace * i)), false, true);
                    geometryContext.LineTo(new Point(ReferenceCoordinate.X + rightRelativeX + lineLength, ReferenceCoordinate.Y + yDownOffset + (supportLineSpace * i) + lineLength), true, true);

                    geometryContext.BeginFigure(new Point(ReferenceCoordinate.X - rightRelativeX, ReferenceCoordinate.Y + yDownOffset + (supportLineSpace * i)), false, true);
                    geometryContext.LineTo(new Point(ReferenceCoordinate.X - rightRelativeX - lineLength, ReferenceCoordinate.Y + yDownOffset + (supportLineSpace * i) + lineLength), true, true);
                }

                // The inner circles hug each rail. The centre is offset inward by one radius, and
                // the first circle sits one radius below the rail top. The second circle's Y uses
                // rightRelativeX (0.8·Size) as its vertical offset. For Size 30 the centres are at
                // X ∓ 19.5, at Y + 10.5 and at Y + 24.
                GeometryHelpers.AddCircleRound(geometryContext, ReferenceCoordinate.X - rightRelativeX + (GetCircleDiameter() / 2), ReferenceCoordinate.Y + (GetCircleDiameter() / 2) + yDownOffset, GetCircleDiameter());
                GeometryHelpers.AddCircleRound(geometryContext, ReferenceCoordinate.X - rightRelativeX + (GetCircleDiameter() / 2), ReferenceCoordinate.Y + rightRelativeX, GetCircleDiameter());

                GeometryHelpers.AddCircleRound(geometryContext, ReferenceCoordinate.X + rightRelativeX - (GetCircleDiameter() / 2), ReferenceCoordinate.Y + (GetCircleDiameter() / 2) + yDownOffset, GetCircleDiameter());
                GeometryHelpers.AddCircleRound(geometryContext, ReferenceCoordinate.X + rightRelativeX - (GetCircleDiameter() / 2), ReferenceCoordinate.Y + rightRelativeX, GetCircleDiameter());

                // The ground line spans only Size wide (X ± 0.5·Size) and sits one circle diameter
                // below the body. For Size 30 it is at Y + 39.
                GeometryHelpers.AddHorizontalLine(geometryContext, ReferenceCoordinate.X - Size * 0.5, ReferenceCoordinate.X + Size * 0.5, ReferenceCoordinate.Y + Size + GetCircleDiameter());
                GeometryHelpers.AddSupportLine(geometryContext, ReferenceCoordinate.X - Size * 0.5, ReferenceCoordinate.X + Size * 0.5, ReferenceCoordinate.Y + Size + GetCircleDiameter(), GetLineHeight(), _numberOfLines);

                GeometryHelpers.AddCircleRound(geometryContext, ReferenceCoordinate.X - (Size / 3.3), ReferenceCoordinate.Y + Size + GetCircleDiameter() / 2, GetCircleDiameter());
                GeometryHelpers.AddCircleRound(geometryContext, ReferenceCoordinate.X + (Size / 3.3), ReferenceCoordinate.Y + Size + GetCircleDiameter() / 2, GetCircleDiameter());
            }
            return geometry;
        }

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
