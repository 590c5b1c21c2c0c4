/*
 * Builds a two-spring support drawing. One spring runs down to a horizontal rolling ground centred
 * at X + Size, and a second runs right from a small rectangle to a vertical rolling wall, also at
 * X + Size. The geometry is rebuilt on each read of DefiningGeometry and written as a sequence of
 * helper calls into one StreamGeometryContext. The horizontal chain opens its own figure with
 * BeginFigure, so it is not joined to the ground hatching drawn before it. All sizes are fixed
 * ratios of Size, and GetReactionPoint sits to the right of the wall's hatching.
 */
namespace DaldaVo.Graphics.Library.Models.Supports.Shapes.SpringSupports
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using TorsaRo.WPF.Library.Models;
    using TorsaRo.WPF.Library.Shapes.Supports;
    using Helpers = TorsaRo.WPF.Library.Helpers;

    public class SpringSpringFixedIntermediateSSXSupportShape : SupportShape
    {
        private const double _bottomLineWidthRatio = 1.5;
        private const int _numberOfLines = 6;
        private const double _lineHeightRatio = 1.0 / 6.0;
        private const double _SpringRatio = 0.4;

        public SpringSpringFixedIntermediateSSXSupportShape(Coordinate referenceCoordinate, double size, double rotation)
            : base(referenceCoordinate, size, rotation)
        { }

        protected override Geometry DefiningGeometry
        {
            get { return GenerateGeometry(); }
        }

        private Geometry GenerateGeometry()
        {
            StreamGeometry geometry = new StreamGeometry();
            using (StreamGeometryContext gc = geometry.Open())
            {
                // For Size 60, attachmentX is X + 60 and the ground runs from about X + 34.02 to X
                // + 85.98. railHeight is about 8.66, yBottom about Y + 25.98 and yAxis about Y +
                // 55.98.
                double attachmentX = ReferenceCoordinate.X + Size;
                double xLeft = attachmentX - GetBottomLineHalfWidth() / 2;
                double xRight = attachmentX + GetBottomLineHalfWidth() / 2;
                double railHeight = GetBottomLineHalfWidth() / 6;
                // yBottom has the same value as bottomLine, so the vertical spring starts at the
                // lower end of the wall line drawn later.
                double yBottom = ReferenceCoordinate.Y + (GetBottomLineHalfWidth() / 2);
                double yAxis = yBottom + Size / 2;

                Helpers.GeometryHelpers.AddSpring(gc, attachmentX, yBottom, GetSpringSize());

                gc.LineTo(new Point(attachmentX, yAxis), true, true);

                Helpers.GeometryHelpers.AddCircleRound(
                    gc,
                    xLeft + railHeight,
                    yAxis + GetDiameter() / 2,
                    GetDiameter());

                Helpers.GeometryHelpers.AddCircleRound(
                    gc,
                    xRight - railHeight,
                    yAxis + GetDiameter() / 2,
                    GetDiameter());

                Helpers.GeometryHelpers.AddHorizontalLine(
                    gc,
                    xLeft,
                    xRight,
                    yAxis);

                Helpers.GeometryHelpers.AddSupportLine(gc, xLeft, xRight, yAxis + GetDiameter(), GetLineHeight(), _numberOfLines);

                // These are the ends of the vertical wall, centred on the reference Y.
                double topLine = ReferenceCoordinate.Y - GetBottomLineHalfWidth() / 2;
                double bottomLine = ReferenceCoordinate.Y + (GetBottomLineHalfWidth() / 2);
                // xAxis equals attachmentX, so the wall's vertical line and the vertical spring
                // share X + Size.
                double xAxis = ReferenceCoordinate.X + Size;

                // The rectangle starts at X + Size/8 and at the reference Y less half the ground
                // length. Its other two arguments are the ground length and Size/4.
                Helpers.GeometryHelpers.AddRectangle(gc, ReferenceCoordinate.X + Size / 8, ReferenceCoordinate.Y - GetBottomLineHalfWidth() / 2, GetBottomLineHalfWidth(), Size / 4);

                // A fresh figure starts here at X + Size/4. For Size 60 the line runs from X + 15
                // to X + 20, then comes the spring, then a line to X + 60.
                gc.BeginFigure(new Point(ReferenceCoordinate.X + Size / 4, ReferenceCoordinate.Y), true, false);
                gc.LineTo(new Point(ReferenceCoordinate.X + Size / 3, ReferenceCoordinate.Y), true, true);

                Helpers.GeometryHelpers.AddSpringToRight(gc, ReferenceCoordinate.X + Size / 3, ReferenceCoordinate.Y, GetSpringSize());

                gc.LineTo(new Point(xAxis, ReferenceCoordinate.Y), true, true);

                // The rollers sit to the right of the wall line, their centres half a diameter out
                // and inset from each end by railHeight.
                Helpers.GeometryHelpers.AddCircleRound(
                    gc,
                    xAxis + GetDiameter() / 2,
                    topLine + railHeight,
                    GetDiameter());

                Helpers.GeometryHelpers.AddCircleRound(
                    gc,
                    xAxis + GetDiameter() / 2,
                    bottomLine - railHeight,
                    GetDiameter());

                Helpers.GeometryHelpers.AddVerticalLine(
                    gc,
                    xAxis,
                    topLine,
                    bottomLine);

                // The vertical hatching sits one diameter right of the wall, which is X + 80 for
                // Size 60.
                Helpers.GeometryHelpers.AddSupportLineVertical(
                    gc,
                    xAxis + GetDiameter(),
                    topLine,
                    bottomLine,
                    GetLineHeight(),
                    _numberOfLines);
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

        private double GetDiameter()
        {
            return _lineHeightRatio * Size * 2;
        }

        private double GetLineHeight()
        {
            return _lineHeightRatio * Size;
        }

        private double GetSpringSize()
        {
            return Size * _SpringRatio;
        }

        public override Coordinate GetReactionPoint()
        {
            double y = ReferenceCoordinate.Y;
            // For Size 60 this is X + 90 plus PXMarginToReaction at the reference Y, just past the
            // vertical hatching.
            double x = ReferenceCoordinate.X + Size + GetDiameter() + GetLineHeight() + PXMarginToReaction;
            return RotateAboutReferenceCoordinate(new Coordinate(x, y));
        }
    }
}
