/*
 * Draws a fixed (clamped) support as hatching only. There is no body: the hatch baseline lies
 * directly on the reference Y, with a half-width of 1.5·Size/√3. The current rotation decides
 * whether GeometryHelpers.AddSupportLine or AddSupportLineNegative draws it. GetReactionPoint
 * offsets the marker one hatch height plus the margin from the reference point and rotates it.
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
    public class FixedSupportShape : SupportShape
    {
        const double _bottomLineWidthRatio = 1.5;
        const int _numberOfLines = 10;
        const double _lineHeightRatio = 1.0 / 6.0;

        public FixedSupportShape(Coordinate referenceCoordinate, double size, PositionType positionType) : base(referenceCoordinate, size, GetRotation(positionType))
        {
        }

        public FixedSupportShape(Coordinate referenceCoordinate, double size, double rotation) : base(referenceCoordinate, size, rotation)
        {
        }


        protected override Geometry DefiningGeometry { get => GenerateGeometry(); }

        private Geometry GenerateGeometry()
        {
            var geometry = new StreamGeometry();
            using (var geometryContext = geometry.Open())
            {
                var bottomLineLeftPoint = ReferenceCoordinate.X - GetBottomLineHalfWidth();
                var bottomLineRightPoint = ReferenceCoordinate.X + GetBottomLineHalfWidth();
                var bottomLineHeight = ReferenceCoordinate.Y;

                // The test is an exact double comparison. Only rotations of exactly -90 or 270
                // take the first branch, and every other value, including 90 and -270, uses the
                // negative variant.
                if (Rotation == -90 || Rotation == 270)
                {
                    GeometryHelpers.AddSupportLine(geometryContext, bottomLineLeftPoint, bottomLineRightPoint, bottomLineHeight, GetSupportLineHeight(), _numberOfLines);
                }
                else
                {
                    GeometryHelpers.AddSupportLineNegative(geometryContext, bottomLineLeftPoint, bottomLineRightPoint, bottomLineHeight, GetSupportLineHeight(), _numberOfLines);
                }
            }
            return geometry;
        }

        private double GetFigureHalfWidth() => Size / Math.Tan(Math.PI / 3);

        private double GetBottomLineHalfWidth() => GetFigureHalfWidth() * _bottomLineWidthRatio;

        private double GetSupportLineHeight() => Size * _lineHeightRatio;

        public override Coordinate GetReactionPoint()
        {
            var lineOffset = PXMarginToReaction;
            // For Size 30 the reaction Y is Y + 5 + margin. No body height is added because this
            // shape has no body.
            var reactionYpos = ReferenceCoordinate.Y + GetSupportLineHeight() + lineOffset;
            var reactionXpos = ReferenceCoordinate.X;

            return RotateAboutReferenceCoordinate(new Coordinate(reactionXpos, reactionYpos));
        }
    }
}
