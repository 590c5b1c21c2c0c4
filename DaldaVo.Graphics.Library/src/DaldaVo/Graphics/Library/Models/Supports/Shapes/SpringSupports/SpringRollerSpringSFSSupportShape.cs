/*
 * Builds the outline of a spring support drawn straight down from the reference point: a spiral, a
 * spring, a stem to the ground, two rollers, the ground line and its hatching. The geometry is
 * regenerated on each read of DefiningGeometry, and every dimension is a fixed ratio of Size taken
 * from the private helpers. One constructor takes an explicit rotation, and the other derives it
 * from a PositionType through the base class's GetRotation. GetReactionPoint places its point
 * directly below the hatching and then rotates it.
 */
namespace DaldaVo.Graphics.Library.Models.Supports.Shapes.SpringSupports
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using TorsaRo.WPF.Library.Enums;
    using TorsaRo.WPF.Library.Models;
    using TorsaRo.WPF.Library.Shapes.Supports;
    using Helpers = TorsaRo.WPF.Library.Helpers;

    public class SpringRollerSpringSFSSupportShape : SupportShape
    {
        private const double _bottomLineWidthRatio = 1.5;
        private const int _numberOfLines = 6;
        private const double _lineHeightRatio = 1.0 / 6.0;
        private const double _SpiralRatio = 1.0 / 3.0;

        /// <summary>
        /// The rotation comes from GetRotation(positionType), which is evaluated in the constructor
        /// initializer before the base constructor runs, so it can only be a static call.
        /// </summary>
        public SpringRollerSpringSFSSupportShape(
            Coordinate referenceCoordinate,
            double size,
            PositionType positionType)
            : base(referenceCoordinate, size, GetRotation(positionType))
        { }

        public SpringRollerSpringSFSSupportShape(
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
                // The ground is centred on the reference X.
                double groundLeftPoint = ReferenceCoordinate.X - GetBottomLineHalfWidth() / 2;
                double groundRightPoint = ReferenceCoordinate.X + GetBottomLineHalfWidth() / 2;
                // For Size 60 the ground spans about 51.96 in total, and each roller centre is
                // inset about 8.66 from its end.
                double railHeight = GetBottomLineHalfWidth() / 6;
                double groundYAxis = ReferenceCoordinate.Y + Size;

                Helpers.GeometryHelpers.AddSpiral(gc, ReferenceCoordinate.X, ReferenceCoordinate.Y, GetWidth());

                // AddSpring starts GetSpiralBottom() below the reference point, which is 25 for
                // Size 60, leaving room for the spiral above it.
                Helpers.GeometryHelpers.AddSpring(gc, ReferenceCoordinate.X, ReferenceCoordinate.Y + GetSpiralBottom(), GetWidth());

                // Draws from wherever AddSpring leaves the current point down to the ground line
                // at Y + Size.
                gc.LineTo(new Point(ReferenceCoordinate.X, groundYAxis), true, true);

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

                Helpers.GeometryHelpers.AddSupportLine(
                    gc,
                    groundLeftPoint,
                    groundRightPoint,
                    groundYAxis + GetDiameter(),
                    GetLineHeight(),
                    _numberOfLines);
            }

            return geometry;
        }

        private double GetWidth()
        {
            return Size * _SpiralRatio;
        }

        private double GetFigureHalfWidth()
        {
            return Size / Math.Tan(Math.PI / 3);
        }

        private double GetBottomLineHalfWidth()
        {
            return GetFigureHalfWidth() * _bottomLineWidthRatio;
        }

        private double GetSpiralBottom()
        {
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
            // For Size 60 the offset below the reference is 60 + 20 + 10 = 90 plus
            // PXMarginToReaction, which clears the ground, the rollers and the hatching.
            double y = ReferenceCoordinate.Y + Size + GetDiameter() + GetLineHeight() + PXMarginToReaction;
            double x = ReferenceCoordinate.X;
            return RotateAboutReferenceCoordinate(new Coordinate(x, y));
        }
    }
}
