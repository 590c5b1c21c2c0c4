/*
 * Draws a support symbol with a rectangle at the reference point, a short stem, a spring, and a
 * stem down to a hatched horizontal base at Y + Size. DefiningGeometry builds one StreamGeometry
 * per read with no rotation branch. GetReactionPoint applies the rotation to a point below the
 * hatching.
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
    public class VerticalSpringRotationallyFixedShape : SupportShape
    {
        private const double _bottomLineWidthRatio = 1.5;
        private const int _numberOfLines = 6;
        private const double _lineHeightRatio = 1.0 / 6;
        private const double _SpringRatio = 0.4;

        public VerticalSpringRotationallyFixedShape(Coordinate referenceCoordinate, double size, PositionType positionType) : base(referenceCoordinate, size, GetRotation(positionType))
        {
        }

        public VerticalSpringRotationallyFixedShape(Coordinate referenceCoordinate, double size, double rotation) : base(referenceCoordinate, size, rotation)
        {
        }

        protected override Geometry DefiningGeometry => GenerateGeometry();

        private Geometry GenerateGeometry()
        {
            StreamGeometry geometry = new StreamGeometry();
            using (StreamGeometryContext gc = geometry.Open())
            {
                // Passed Size/4 and GetBottomLineHalfWidth, which are 15 and 51.96 for Size 60;
                // the next figure starts at Y + Size/4, the same value passed as the rectangle's
                // first dimension.
                GeometryHelpers.AddRectangle(gc, ReferenceCoordinate.X, ReferenceCoordinate.Y, Size / 4, GetBottomLineHalfWidth());
                gc.BeginFigure(new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y + Size / 4), true, false);
                // A short stem from Y + 15 to Y + 20 for Size 60, followed by a spring of length
                // Size × 0.4 = 24 starting at Y + 20.
                gc.LineTo(new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y + Size / 3), true, true);
                GeometryHelpers.AddSpring(gc, ReferenceCoordinate.X, ReferenceCoordinate.Y + Size/3, Size * _SpringRatio);
                gc.LineTo(new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y + Size), true, true);

                double leftLine = ReferenceCoordinate.X - GetBottomLineHalfWidth() / 2;
                double rightLine = ReferenceCoordinate.X + GetBottomLineHalfWidth() / 2;
                double bottom = ReferenceCoordinate.Y + Size;
                // A hatched base of six lines of height Size/6, spanning X ± 25.98 for Size 60.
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


        private double GetLineHeight()
        {
            return _lineHeightRatio * Size;
        }

        public override Coordinate GetReactionPoint()
        {
            // Y + Size + line height + PXMarginToReaction, which is Y + 70 plus the margin for
            // Size 60, then rotated about the reference point.
            double y = ReferenceCoordinate.Y + Size + GetLineHeight() + PXMarginToReaction;
            double x = ReferenceCoordinate.X;
            return RotateAboutReferenceCoordinate(new Coordinate(x, y));
        }
    }
}
