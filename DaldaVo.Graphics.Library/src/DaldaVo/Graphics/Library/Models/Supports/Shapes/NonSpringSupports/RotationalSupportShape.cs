/*
 * Draws a rotational support with no body. A horizontal line lies on the reference Y, two circles
 * hang just below it, and hatching sits one diameter lower. The hatching side depends on the
 * rotation. All sizes come from Size: the diameter is Size / 3, the hatch height is Size / 6, and
 * the half-width is 1.5·Size/√3. GetReactionPoint offsets the marker past the circles and the
 * hatching, then rotates it.
 */
using DaldaVo.Graphics.Library.Models.Supports.Shapes;
using TorsaRo.WPF.Library.Enums;
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;
using TorsaRo.WPF.Library.Shapes.Supports;
using System;
using System.Windows.Media;

namespace DaldaVo.Graphics.Library.Models.Supports.Shapes.NonSpringSupports
{
    public class RotationalSupportShape : SupportShape
    {
        const double _bottomLineWidthRatio = 1.5;
        const int _numberOfLines = 10;
        const double _lineHeightRatio = 1d / 6;

        public RotationalSupportShape(Coordinate referenceCoordinate, double size, PositionType positionType) : base(referenceCoordinate, size, GetRotation(positionType))
        {
        }

        public RotationalSupportShape(Coordinate referenceCoordinate, double size, double rotation) : base(referenceCoordinate, size, rotation)
        {
        }


        protected override Geometry DefiningGeometry { get => GenerateGeometry(); }

        private Geometry GenerateGeometry()
        {
            var geometry = new StreamGeometry();
            using (var geometryContext = geometry.Open())
            {
                // The circles are centred at X ± half the ground half-width and one hatch height
                // (Size / 6) below the reference. That equals their radius, so they span from Y
                // down to Y + Size / 3. For Size 30 the centres are at X ± 12.99 and Y + 5, with
                // diameter 10.
                GeometryHelpers.AddCircleRound(geometryContext, ReferenceCoordinate.X + (GetBottomLineHalfWidth() / 2), ReferenceCoordinate.Y + GetLineHeight(), GetDiameter());
                GeometryHelpers.AddCircleRound(geometryContext, ReferenceCoordinate.X - (GetBottomLineHalfWidth() / 2), ReferenceCoordinate.Y + GetLineHeight(), GetDiameter());
                var leftPoint = ReferenceCoordinate.X - GetBottomLineHalfWidth();
                var rightPoint = ReferenceCoordinate.X + GetBottomLineHalfWidth();
                // The hatch baseline sits one diameter below the reference, which puts it where
                // the circles end. For Size 30 this is Y + 10.
                var height = ReferenceCoordinate.Y + GetDiameter();

                GeometryHelpers.AddHorizontalLine(geometryContext, leftPoint, rightPoint, ReferenceCoordinate.Y);
                // At -90 or 270 degrees the hatching flips side.
                if (Rotation == -90 || Rotation == 270)
                {
                    GeometryHelpers.AddSupportLine(geometryContext, leftPoint, rightPoint, height, GetLineHeight(), _numberOfLines);
                }
                else
                {
                    GeometryHelpers.AddSupportLineNegative(geometryContext, leftPoint, rightPoint, height, GetLineHeight(), _numberOfLines);
                }
            }
            return geometry;
        }

        private double GetFigureHalfWidth() => Size / Math.Tan(Math.PI / 3);

        private double GetBottomLineHalfWidth() => GetFigureHalfWidth() * _bottomLineWidthRatio;

        private double GetDiameter() => _lineHeightRatio * Size * 2;

        private double GetLineHeight() => _lineHeightRatio * Size;

        public override TorsaRo.WPF.Library.Models.Coordinate GetReactionPoint()
        {
            var lineOffset = PXMarginToReaction;
            // For Size 30 the reaction Y is Y + 10 + 5 + margin, which equals Y + 15 + margin.
            var reactionYpos = ReferenceCoordinate.Y + GetDiameter() + GetLineHeight() + lineOffset;
            var reactionXpos = ReferenceCoordinate.X;

            return RotateAboutReferenceCoordinate(new TorsaRo.WPF.Library.Models.Coordinate(reactionXpos, reactionYpos));
        }
    }
}
