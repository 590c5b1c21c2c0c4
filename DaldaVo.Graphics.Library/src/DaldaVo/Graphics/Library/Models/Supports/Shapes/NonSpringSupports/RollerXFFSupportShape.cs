/*
 * Draws a roller support with a pentagon body from GeometryHelpers. The body sits between two
 * vertical rails shifted down by 0.2·Size. Each rail carries outward diagonal hatch strokes and
 * two inner circles, and there is no ground line. GetReactionPoint adds the body height, the rail
 * shift and one stroke height plus the margin, then rotates the point.
 */
using TorsaRo.WPF.Library.Enums;
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;
using TorsaRo.WPF.Library.Shapes.Supports;
using System.Windows;
using System.Windows.Media;

namespace DaldaVo.Graphics.Library.Models.Supports.Shapes.NonSpringSupports
{
    public class RollerXFFSupportShape : SupportShape
    {
        /// <summary>
        /// This is declared as a double. It still works as the loop bound and makes the spacing
        /// below a plain floating-point division.
        /// </summary>
        const double _numberOfLines = 6;
        const double _lineHeightRatio = 1.0 / 6.0;

        public RollerXFFSupportShape(Coordinate referenceCoordinate, double size, double rotation) : base(referenceCoordinate, size, rotation)
        {
        }

        protected override Geometry DefiningGeometry { get => GenerateGeometry(); }

        private Geometry GenerateGeometry()
        {
            var geometry = new StreamGeometry();
            using (var geometryContext = geometry.Open())
            {
                GeometryHelpers.AddPentagon(geometryContext, ReferenceCoordinate.X, ReferenceCoordinate.Y, Size);


                var rightRelativeX = Size * 0.8;
                var yDownOffset = GetLineDown();
                GeometryHelpers.AddVerticalLine(geometryContext, ReferenceCoordinate.X + rightRelativeX, ReferenceCoordinate.Y + yDownOffset, ReferenceCoordinate.Y + Size + yDownOffset);
                GeometryHelpers.AddVerticalLine(geometryContext, ReferenceCoordinate.X - rightRelativeX, ReferenceCoordinate.Y + yDownOffset, ReferenceCoordinate.Y + Size + yDownOffset);
                // Five gaps over a rail of length Size put the first and last strokes on the rail
                // ends. For Size 30 the strokes start at Y + 6, 12, …, 36.
                var supportLineSpace = Size / (_numberOfLines - 1);
                var lineLength = _lineHeightRatio * Size;
                for (int i = 0; i < _numberOfLines; i++)
                {

                    geometryContext.BeginFigure(new Point(ReferenceCoordinate.X + rightRelativeX, ReferenceCoordinate.Y + yDownOffset + (supportLineSpace * i)), false, true);
                    geometryContext.LineTo(new Point(ReferenceCoordinate.X + rightRelativeX + lineLength, ReferenceCoordinate.Y + yDownOffset + (supportLineSpace * i) + lineLength), true, true);

                    geometryContext.BeginFigure(new Point(ReferenceCoordinate.X - rightRelativeX, ReferenceCoordinate.Y + yDownOffset + (supportLineSpace * i)), false, true);
                    geometryContext.LineTo(new Point(ReferenceCoordinate.X - rightRelativeX - lineLength, ReferenceCoordinate.Y + yDownOffset + (supportLineSpace * i) + lineLength), true, true);
                }

                // The diameter is the gap between the rail at 0.8·Size and half the body width at
                // 0.5·Size, which is 0.3·Size. The circles sit one radius inside each rail. For
                // Size 30 the centres are at X ∓ 19.5, at Y + 10.5 and at Y + 24.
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

        public override Coordinate GetReactionPoint()
        {
            var lineOffset = PXMarginToReaction;
            var figureHeight = Size;
            // For Size 30 the reaction Y is Y + 30 + 6 + 5 + margin, which equals Y + 41 + margin.
            var reactionYpos = ReferenceCoordinate.Y + figureHeight + GetLineDown() + GetSupportLineHeight() + lineOffset;
            var reactionXpos = ReferenceCoordinate.X;

            return RotateAboutReferenceCoordinate(new Coordinate(reactionXpos, reactionYpos));
        }
    }
}
