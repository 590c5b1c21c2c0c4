/*
 * Draws a simple (pinned) support as one StreamGeometry. It is a triangle from GeometryHelpers
 * with a ground line along its base at Y + Size and hatching below that line. GetReactionPoint
 * places the marker below the hatching and rotates it with the shape.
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
    public class SimpleSupportShape : SupportShape
    {
        const double _bottomLineWidthRatio = 1.5;
        const int _numberOfLines = 11;
        //_numberOfLines need to be odd
        const double _lineHeightRatio = 1.0 / 6.0;

        public SimpleSupportShape(Coordinate referenceCoordinate, double size, PositionType positionType) : base(referenceCoordinate, size, GetRotation(positionType))
        {
        }

        public SimpleSupportShape(Coordinate referenceCoordinate, double size, double rotation) : base(referenceCoordinate, size, rotation)
        {
        }


        protected override Geometry DefiningGeometry { get => GetGeometry(); }

        private Geometry GetGeometry()
        {
            var geometry = new StreamGeometry();
            using (var geometryContext = geometry.Open())
            {
                var bottomLineHalfWidth = GetBottomLineHalfWidth();
                GeometryHelpers.AddTriangleEqualLeg(geometryContext, ReferenceCoordinate.X, ReferenceCoordinate.Y, Size);
                GeometryHelpers.AddHorizontalLine(geometryContext, ReferenceCoordinate.X - bottomLineHalfWidth, ReferenceCoordinate.X + bottomLineHalfWidth, ReferenceCoordinate.Y + Size);

                var leftPoint = ReferenceCoordinate.X - bottomLineHalfWidth;
                var rightPoint = ReferenceCoordinate.X + bottomLineHalfWidth;
                var height = ReferenceCoordinate.Y + Size;
                GeometryHelpers.AddSupportLine(geometryContext, leftPoint, rightPoint, height, GetSupportLineHeight(), _numberOfLines);
            }
            return geometry;
        }

        /// <summary>
        /// An equilateral triangle of height Size has a half-base of Size / √3. The ground line is
        /// 1.5 times wider on each side: for Size 30 that is about 17.32 for the triangle and 25.98
        /// for the ground line.
        /// </summary>
        private double GetFigureHalfWidth() => Size / Math.Tan(Math.PI / 3);

        private double GetBottomLineHalfWidth() => GetFigureHalfWidth() * _bottomLineWidthRatio;

        private double GetSupportLineHeight() => Size * _lineHeightRatio;

        public override TorsaRo.WPF.Library.Models.Coordinate GetReactionPoint()
        {
            var lineOffset = PXMarginToReaction;
            var figureHeight = Size;
            // For Size 30 the reaction Y is Y + 30 + 5 + margin, which equals Y + 35 + margin.
            var reactionYpos = ReferenceCoordinate.Y + figureHeight + GetSupportLineHeight() + lineOffset;
            var reactionXpos = ReferenceCoordinate.X;

            return RotateAboutReferenceCoordinate(new TorsaRo.WPF.Library.Models.Coordinate(reactionXpos, reactionYpos));
        }
    }
}
