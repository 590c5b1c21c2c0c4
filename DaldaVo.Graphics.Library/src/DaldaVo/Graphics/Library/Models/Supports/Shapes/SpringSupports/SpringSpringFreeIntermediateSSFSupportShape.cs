/*
 * Builds a two-spring support drawing. One spring runs down to a horizontal rolling ground centred
 * at X + Size, and a second runs right from the reference point itself to a vertical rolling wall
 * at X + Size. Each read of DefiningGeometry regenerates the geometry. It writes the vertical part
 * and then a separately begun horizontal figure into one StreamGeometryContext. Every dimension is
 * a fixed ratio of Size, and GetReactionPoint lies to the right of the wall's hatching at the
 * reference Y.
 */
namespace DaldaVo.Graphics.Library.Models.Supports.Shapes.SpringSupports
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using TorsaRo.WPF.Library.Models;
    using TorsaRo.WPF.Library.Shapes.Supports;
    using Helpers = TorsaRo.WPF.Library.Helpers;

    public class SpringSpringFreeIntermediateSSFSupportShape : SupportShape
    {
        private const double _bottomLineWidthRatio = 1.5;
        private const int _numberOfLines = 6;
        private const double _lineHeightRatio = 1.0 / 6.0;
        private const double _SpringRatio = 0.4;

        public SpringSpringFreeIntermediateSSFSupportShape(
            Coordinate referenceCoordinate,
            double size,
            double rotation)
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
                // For Size 60, attachmentX is X + 60 and the ground spans about X + 34.02 to X +
                // 85.98. railHeight is about 8.66, yBottom about Y + 25.98 and yAxis about Y +
                // 55.98.
                double attachmentX = ReferenceCoordinate.X + Size;
                double xLeft = attachmentX - GetBottomLineHalfWidth() / 2;
                double xRight = attachmentX + GetBottomLineHalfWidth() / 2;
                double railHeight = GetBottomLineHalfWidth() / 6;
                // yBottom equals the bottomLine computed later, so the vertical spring starts at
                // the lower end of the wall line.
                double yBottom = ReferenceCoordinate.Y + GetBottomLineHalfWidth() / 2;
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

                // Hatching begins one diameter below the horizontal ground, and the roller centres
                // sit half that distance down.
                Helpers.GeometryHelpers.AddSupportLine(gc, xLeft, xRight, yAxis + GetDiameter(), GetLineHeight(), _numberOfLines);

                //Free side

                double topLine = ReferenceCoordinate.Y - GetBottomLineHalfWidth() / 2;
                double bottomLine = ReferenceCoordinate.Y + GetBottomLineHalfWidth() / 2;
                double xAxis = ReferenceCoordinate.X + Size;

                // No rectangle is drawn here, unlike the fixed variant. The line starts at the
                // reference point and runs to X + Size/3, which is X + 20 for Size 60, before the
                // spring.
                gc.BeginFigure(new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y), true, false);
                gc.LineTo(new Point(ReferenceCoordinate.X + Size / 3, ReferenceCoordinate.Y), true, true);

                Helpers.GeometryHelpers.AddSpringToRight(gc, ReferenceCoordinate.X + Size / 3, ReferenceCoordinate.Y, GetSpringSize());

                gc.LineTo(new Point(xAxis, ReferenceCoordinate.Y), true, true);

                // The rollers sit to the right of the wall and are inset by railHeight from its ends.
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

                // The vertical hatching sits one diameter right of the wall, at X + 80 for Size
                // 60.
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
            // This is 0.4 × Size, 24 for Size 60, and it is used for both springs.
            return Size * _SpringRatio;
        }

        public override Coordinate GetReactionPoint()
        {
            double y = ReferenceCoordinate.Y;
            // For Size 60 this is X + 90 plus PXMarginToReaction, just past the vertical hatching.
            double x = ReferenceCoordinate.X + Size + GetDiameter() + GetLineHeight() + PXMarginToReaction;
            return RotateAboutReferenceCoordinate(new Coordinate(x, y));
        }
    }
}
