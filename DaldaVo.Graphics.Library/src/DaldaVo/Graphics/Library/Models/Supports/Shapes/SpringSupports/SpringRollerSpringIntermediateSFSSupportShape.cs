/*
 * Builds the outline of a spring support that first runs right along a spiral from the reference
 * point, then drops through a spring to a rolling ground. The geometry is rebuilt on every read of
 * DefiningGeometry. It is drawn into one StreamGeometry in a fixed order: spiral, connector lines,
 * vertical spring, stem, two rollers, ground line and hatched support line. All dimensions come
 * from Size through the small ratio helpers, and GetReactionPoint places its point to the right of
 * the reference on the same Y before rotating it.
 */
namespace DaldaVo.Graphics.Library.Models.Supports.Shapes.SpringSupports
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using TorsaRo.WPF.Library.Models;
    using TorsaRo.WPF.Library.Shapes.Supports;
    using Helpers = TorsaRo.WPF.Library.Helpers;

    public class SpringRollerSpringIntermediateSFSSupportShape : SupportShape
    {
        private const double _bottomLineWidthRatio = 1.5;
        private const int _numberOfLines = 6;
        private const double _lineHeightRatio = 1.0 / 6.0;
        private const double _SpiralRatio = 1.0 / 3.0;
        

        public SpringRollerSpringIntermediateSFSSupportShape(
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
                // With Size 60, GetWidth() is 20, so spiralOffset is 40 and the spring's column
                // sits at X + 40.
                double spiralOffset = GetWidth() * 2;
                // Both ends of the ground line are shifted by spiralOffset so the ground stays
                // centred under the spring.
                double groundLeftPoint = ReferenceCoordinate.X - GetBottomLineHalfWidth() / 2 + spiralOffset;
                double groundRightPoint = ReferenceCoordinate.X + GetBottomLineHalfWidth() / 2 + spiralOffset;
                // railHeight insets each roller from an end of the ground. For Size 60,
                // GetBottomLineHalfWidth() is about 51.96, so the inset is about 8.66 and the
                // ground runs from about X + 14.02 to X + 65.98.
                double railHeight = GetBottomLineHalfWidth() / 6;
                double groundYAxis = ReferenceCoordinate.Y + Size;

                Helpers.GeometryHelpers.AddSpiralToRight(gc, ReferenceCoordinate.X, ReferenceCoordinate.Y, GetWidth());

                // These two LineTo calls draw from the context's current point, so they depend on
                // where AddSpiralToRight leaves it. They go across to the spring column and then
                // down to GetSpiralBottom().
                gc.LineTo(new Point(ReferenceCoordinate.X + spiralOffset, ReferenceCoordinate.Y), true, true);
                gc.LineTo(new Point(ReferenceCoordinate.X + spiralOffset, ReferenceCoordinate.Y + GetSpiralBottom()), true, true);

                Helpers.GeometryHelpers.AddSpring(gc, ReferenceCoordinate.X + spiralOffset, ReferenceCoordinate.Y + GetSpiralBottom(), GetWidth());

                gc.LineTo(new Point(ReferenceCoordinate.X + spiralOffset, groundYAxis), true, true);

                Helpers.GeometryHelpers.AddCircleRound(
                    gc,
                    groundLeftPoint + railHeight,
                    groundYAxis + GetDiameter() / 2,
                    GetDiameter());

                Helpers.GeometryHelpers.AddCircleRound(
                    gc,
                    groundRightPoint - railHeight,
                    groundYAxis + GetDiameter() / 2,
                    GetDiameter());

                Helpers.GeometryHelpers.AddHorizontalLine(
                    gc,
                    groundLeftPoint,
                    groundRightPoint,
                    groundYAxis);

                // Hatching starts one full GetDiameter() below the ground line, twice the offset
                // used for the roller centres.
                Helpers.GeometryHelpers.AddSupportLine(gc, groundLeftPoint, groundRightPoint, groundYAxis + GetDiameter(), GetLineHeight(), _numberOfLines);
            }

            return geometry;
        }

        private double GetWidth()
        {
            return Size * _SpiralRatio;
        }

        private double GetFigureHalfWidth()
        {
            // Size divided by tan(60°), that is Size/√3, which is about 34.64 for Size 60.
            return Size / Math.Tan(Math.PI / 3);
        }

        private double GetBottomLineHalfWidth()
        {
            return GetFigureHalfWidth() * _bottomLineWidthRatio;
        }

        private double GetSpiralBottom()
        {
            // For Size 60 this is 60 × 1/3 × 1.25 = 25, the Y offset where the spring begins.
            return Size * _SpiralRatio * 1.25;
        }

        private double GetDiameter()
        {
            return _lineHeightRatio * Size * 2;
        }

        private double GetLineHeight()
        {
            return _lineHeightRatio * Size;
        }

        public override Coordinate GetReactionPoint()
        {
            double y = ReferenceCoordinate.Y;
            // For Size 60 the unrotated point is X + 60 + 20 + PXMarginToReaction at the reference
            // Y. It is then passed to the base class's RotateAboutReferenceCoordinate.
            double x = ReferenceCoordinate.X + Size + GetDiameter() + PXMarginToReaction;
            return RotateAboutReferenceCoordinate(new Coordinate(x, y));
        }
    }
}
