/*
 * Builds the outline of a fixed intermediate support as a WPF StreamGeometry. It is a square-style
 * body drawn by GeometryHelpers at the reference coordinate, with a ground line at Y + Size and
 * hatching beneath it. Every width and height scales with Size. GetReactionPoint places the
 * reaction marker just below the hatching, then rotates it with the shape's rotation.
 */
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;
using TorsaRo.WPF.Library.Shapes.Supports;
using System;
using System.Windows.Media;

namespace DaldaVo.Graphics.Library.Models.Supports.Shapes.NonSpringSupports
{
    public class FixedIntermediateSupportShape : SupportShape
    {
        const double _bottomLineWidthRatio = 1.5;
        const int _numberOfLines = 11;
        const double _lineHeightRatio = 1.0 / 6.0;

        public FixedIntermediateSupportShape(Coordinate referenceCoordinate, double size, double rotation) : base(referenceCoordinate, size, rotation)
        {
        }

        /// <summary>
        /// The getter calls GenerateGeometry on every read, so each access returns a new
        /// StreamGeometry. Changes to ReferenceCoordinate or Size show up the next time the shape
        /// is measured or rendered.
        /// </summary>
        protected override Geometry DefiningGeometry { get => GenerateGeometry(); }

        private Geometry GenerateGeometry()
        {
            var geometry = new StreamGeometry();
            using (var geometryContext = geometry.Open())
            {
                GeometryHelpers.AddSquareEqualLeg(geometryContext, ReferenceCoordinate.X, ReferenceCoordinate.Y, Size);
                GeometryHelpers.AddHorizontalLine(geometryContext, ReferenceCoordinate.X - GetBottomLineHalfWidth(), ReferenceCoordinate.X + GetBottomLineHalfWidth(), ReferenceCoordinate.Y + Size);

                var leftPoint = ReferenceCoordinate.X - GetBottomLineHalfWidth();
                var rightPoint = ReferenceCoordinate.X + GetBottomLineHalfWidth();
                var height = ReferenceCoordinate.Y + Size;
                GeometryHelpers.AddSupportLine(geometryContext, leftPoint, rightPoint, height, GetSupportLineHeight(), _numberOfLines);
            }
            return geometry;
        }

        /// <summary>
        /// Size / tan(60°) equals Size / √3. For Size 30 this gives about 17.32, and the ground
        /// line half-width becomes about 25.98.
        /// </summary>
        private double GetFigureHalfWidth() => Size / Math.Tan(Math.PI / 3);

        private double GetBottomLineHalfWidth() => GetFigureHalfWidth() * _bottomLineWidthRatio;

        private double GetSupportLineHeight() => Size * _lineHeightRatio;

        /// <summary>
        /// The reaction point sits below the ground line by the hatch height plus the inherited
        /// margin. For Size 30 that is Y + 30 + 5 + margin, on the unrotated X. It is then rotated
        /// about the reference coordinate.
        /// </summary>
        public override Coordinate GetReactionPoint()
        {
            var lineOffset = PXMarginToReaction;
            var figureHeight = Size;
            var reactionYpos = ReferenceCoordinate.Y + figureHeight + GetSupportLineHeight() + lineOffset;
            var reactionXpos = ReferenceCoordinate.X;

            return RotateAboutReferenceCoordinate(new Coordinate(reactionXpos, reactionYpos));
        }
    }
}
