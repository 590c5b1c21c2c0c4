/*
 * Draws a support symbol with a spiral at the reference point and a straight stem down to a
 * hatched horizontal base at Y + Size, with no spring. DefiningGeometry rebuilds the
 * StreamGeometry on each read without any rotation branch. GetReactionPoint rotates a point under
 * the hatching about the reference point.
 */
using TorsaRo.WPF.Library.Enums;
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;
using TorsaRo.WPF.Library.Shapes.Supports;
using System;
using System.Windows;
using System.Windows.Media;

namespace DaldaVo.Graphics.Library.Models.Supports.Shapes.SpringSupports
{
    public class VerticallyFixedRotationalSpringSupportShape : SupportShape
    {
        private const double _bottomLineWidthRatio = 1.5;
        private const int _numberOfLines = 6;
        private const double _lineHeightRatio = 1.0 / 6;
        private const double _SpiralRatio = 1.0 / 3;
        public VerticallyFixedRotationalSpringSupportShape(Coordinate referenceCoordinate, double size, PositionType positionType) : base(referenceCoordinate, size, GetRotation(positionType))
        {
        }

        public VerticallyFixedRotationalSpringSupportShape(Coordinate referenceCoordinate, double size, double rotation) : base(referenceCoordinate, size, rotation)
        {
        }

        protected override Geometry DefiningGeometry => GenerateGeometry();

        private Geometry GenerateGeometry()
        {
            StreamGeometry geometry = new StreamGeometry();
            using (StreamGeometryContext gc = geometry.Open())
            {
                // The spiral width is Size/3, 20 for Size 60; the stem line then runs from the
                // current path point down to Y + Size.
                GeometryHelpers.AddSpiral(gc, ReferenceCoordinate.X, ReferenceCoordinate.Y, GetSpiralSize());
                gc.LineTo(new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y + Size), true, true);

                double leftLine = ReferenceCoordinate.X - GetBottomLineHalfWidth() / 2;
                double rightLine = ReferenceCoordinate.X + GetBottomLineHalfWidth() / 2;
                double bottom = ReferenceCoordinate.Y + Size;
                // For Size 60 the base spans X ± 25.98, with six hatch lines of height 10.
                GeometryHelpers.AddSupportLine(gc, leftLine, rightLine, bottom, GetLineHeight(), _numberOfLines);
            }
            return geometry;
        }

        private double GetFigureHalfWidth()
        {
            return Size / Math.Tan(Math.PI / 3);
        }

        private double GetBottomLineHalfWidth()
        {
            return GetFigureHalfWidth() * _bottomLineWidthRatio;
        }

        private double GetSpiralSize()
        {
            return Size * _SpiralRatio;
        }

        private double GetLineHeight()
        {
            return _lineHeightRatio * Size;
        }

        public override Coordinate GetReactionPoint()
        {
            // Y + 60 + 10 plus PXMarginToReaction for Size 60, then rotated about the reference
            // point with the shape's rotation.
            double y = ReferenceCoordinate.Y + Size + GetLineHeight() + PXMarginToReaction;
            double x = ReferenceCoordinate.X;
            return RotateAboutReferenceCoordinate(new Coordinate(x, y));
        }
    }
}
