/*
 * Draws a vertical spring support as one StreamGeometry. A straight lead runs down from the
 * reference point, GeometryHelpers.AddSpring draws a spring section, and a second lead continues
 * to Y + Size. Short hatching sits there, half as wide as on the other supports. GetReactionPoint
 * places the marker one hatch height plus the margin below the bottom and rotates it.
 */
using DaldaVo.Graphics.Library.Models.Supports.Shapes;
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Shapes.Supports;
using System;
using System.Windows;
using System.Windows.Media;

namespace DaldaVo.Graphics.Library.Models.Supports.Shapes.SpringSupports
{
    public class VerticalSpringSupportShape : SupportShape
    {
        const double _bottomLineWidthRatio = 1.5;
        const int _numberOfLines = 6;
        const double _lineHeightRatio = 1.0 / 6.0;

        const double _SpringRatio = 0.4;

        public VerticalSpringSupportShape(TorsaRo.WPF.Library.Models.Coordinate referenceCoordinate, double size, TorsaRo.WPF.Library.Enums.PositionType positionType) : base(referenceCoordinate, size, GetRotation(positionType))
        {
        }

        public VerticalSpringSupportShape(TorsaRo.WPF.Library.Models.Coordinate referenceCoordinate, double size, double rotation) : base(referenceCoordinate, size, rotation)
        {
        }

        protected override Geometry DefiningGeometry { get => GenerateGeometry(); }

        private Geometry GenerateGeometry()
        {
            var geometry = new StreamGeometry();
            using (var geometryContext = geometry.Open())
            {
                // The first lead starts a figure at the reference point and descends Size / 3,
                // where the spring begins. The spring's size argument is 0.4·Size, which is 12 for
                // Size 30.
                geometryContext.BeginFigure(new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y), true, false);

                geometryContext.LineTo(new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y + (Size / 3)), true, true);
                GeometryHelpers.AddSpring(geometryContext, ReferenceCoordinate.X, ReferenceCoordinate.Y + (Size / 3), Size * _SpringRatio);
                // This LineTo adds to the current figure, so it runs from the point the path holds
                // after AddSpring down to Y + Size.
                geometryContext.LineTo(new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y + Size), true, true);

                // The ground half-width is halved here. For Size 30 the hatching spans X ± 12.99
                // instead of X ± 25.98.
                var bottomLineLeftPoint = ReferenceCoordinate.X - (GetBottomLineHalfWidth() / 2);
                var bottomLineRightPoint = ReferenceCoordinate.X + (GetBottomLineHalfWidth() / 2);
                var bottomLineHeight = ReferenceCoordinate.Y + Size;
                GeometryHelpers.AddSupportLine(geometryContext, bottomLineLeftPoint, bottomLineRightPoint, bottomLineHeight, GetLineHeight(), _numberOfLines);
            }
            return geometry;
        }

        private double GetFigureHalfWidth() => Size / Math.Tan(Math.PI / 3);

        private double GetBottomLineHalfWidth() => GetFigureHalfWidth() * _bottomLineWidthRatio;

        private double GetLineHeight() => _lineHeightRatio * Size;

        public override TorsaRo.WPF.Library.Models.Coordinate GetReactionPoint()
        {
            var lineOffset = PXMarginToReaction;
            // For Size 30 the reaction Y is Y + 30 + 5 + margin, which equals Y + 35 + margin.
            var reactionYpos = ReferenceCoordinate.Y + Size + GetLineHeight() + lineOffset;
            var reactionXpos = ReferenceCoordinate.X;

            return RotateAboutReferenceCoordinate(new TorsaRo.WPF.Library.Models.Coordinate(reactionXpos, reactionYpos));
        }
    }
}
