/*
 * Builds a two-spring support drawing: a spring hangs from a small rectangle down to a horizontal
 * rolling ground, and a second spring runs sideways to a vertical rolling wall. GenerateGeometry
 * opens one StreamGeometry and hands its context to one of two private drawers, chosen by
 * Rotation. Both drawers draw the same vertical part and differ only in whether the sideways
 * spring, wall, rollers and hatching go to the right or are mirrored to the left. GetReactionPoint
 * uses the same Rotation test, so its point stays beside the wall's hatching on whichever side it
 * was drawn, and then rotates it about the reference.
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

    public class SpringSpringFixedSSXSupport : SupportShape
    {
        private const double _bottomLineWidthRatio = 1.5;
        private const int _numberOfLines = 6;
        private const double _lineHeightRatio = 1.0 / 6.0;
        private const double _SpringRatio = 0.4;        


        public SpringSpringFixedSSXSupport(Coordinate referenceCoordinate, double size, PositionType positionType)
            : base(referenceCoordinate, size, GetRotation(positionType))
        { }

        public SpringSpringFixedSSXSupport(Coordinate referenceCoordinate, double size, double rotation)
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
                // Only an exact Rotation of 180 selects the mirrored drawing; any other value,
                // such as 90 or -180, takes the normal one.
                if (Rotation == 180)
                {
                    GenerateReverseGeometry(gc);
                }
                else
                {
                    GenerateNormalGeometry(gc);
                }
            }

            return geometry;
        }

        /// <summary>
        /// Draws the vertical spring under the reference point and then the sideways spring to the
        /// right, each chain in a figure started with BeginFigure.
        /// </summary>
        private void GenerateNormalGeometry(StreamGeometryContext gc)
        {
            // For Size 60 the horizontal ground runs from about X - 25.98 to X + 25.98, railHeight
            // is about 8.66 and yGround2 is Y + 60.
            double xLeft = ReferenceCoordinate.X - GetBottomLineHalfWidth() / 2;
            double xRight = ReferenceCoordinate.X + GetBottomLineHalfWidth() / 2;
            double railHeight = GetBottomLineHalfWidth() / 6;
            double yGround2 = ReferenceCoordinate.Y + Size;

            Helpers.GeometryHelpers.AddRectangle(gc, ReferenceCoordinate.X, ReferenceCoordinate.Y, Size / 4, GetBottomLineHalfWidth());

            // The vertical chain starts at Y + Size/4, the same value passed to AddRectangle, and
            // reaches the spring at Y + Size/3. For Size 60 that is Y + 15 to Y + 20.
            gc.BeginFigure(new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y + Size / 4), true, false);
            gc.LineTo(new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y + Size / 3), true, true);

            Helpers.GeometryHelpers.AddSpring(gc, ReferenceCoordinate.X, ReferenceCoordinate.Y + Size / 3, GetSpringSize());

            gc.LineTo(new Point(ReferenceCoordinate.X, yGround2), true, true);

            Helpers.GeometryHelpers.AddCircleRound(
                gc,
                xLeft + railHeight,
                yGround2 + GetDiameter() / 2,
                GetDiameter());

            Helpers.GeometryHelpers.AddCircleRound(
                gc,
                xRight - railHeight,
                yGround2 + GetDiameter() / 2,
                GetDiameter());

            Helpers.GeometryHelpers.AddHorizontalLine(
                gc,
                xLeft,
                xRight,
                yGround2);

            Helpers.GeometryHelpers.AddSupportLine(gc, xLeft, xRight, yGround2 + GetDiameter(), GetLineHeight(), _numberOfLines);

            // For Size 60, yGround is about Y + 6.50, and the wall runs from about Y - 19.49 to Y
            // + 32.47 and stands at X + 60.
            double yGround = ReferenceCoordinate.Y + GetBottomLineHalfWidth() / 8;
            double topLine = yGround - GetBottomLineHalfWidth() / 2;
            double bottomLine = yGround + GetBottomLineHalfWidth() / 2;
            double xGround = ReferenceCoordinate.X + Size;

            // The sideways chain begins half the ground length right of the reference, X + 25.98
            // for Size 60, and reaches the spring at X + Size/2, which is X + 30.
            gc.BeginFigure(new Point(ReferenceCoordinate.X + GetBottomLineHalfWidth() / 2, yGround), true, false);
            gc.LineTo(new Point(ReferenceCoordinate.X + Size / 2, yGround), true, true);

            Helpers.GeometryHelpers.AddSpringToRight(gc, ReferenceCoordinate.X + Size / 2, yGround, GetSpringSize());

            gc.LineTo(new Point(xGround, yGround), true, true);

            Helpers.GeometryHelpers.AddCircleRound(
                gc,
                xGround + GetDiameter() / 2,
                topLine + railHeight,
                GetDiameter());

            Helpers.GeometryHelpers.AddCircleRound(
                gc,
                xGround + GetDiameter() / 2,
                bottomLine - railHeight,
                GetDiameter());

            Helpers.GeometryHelpers.AddVerticalLine(
                gc,
                xGround,
                topLine,
                bottomLine);

            // The hatching stands one diameter right of the wall, at X + 80 for Size 60, and is
            // given a positive line height.
            Helpers.GeometryHelpers.AddSupportLineVertical(
                gc,
                xGround + GetDiameter(),
                topLine,
                bottomLine,
                GetLineHeight(),
                _numberOfLines);
        }
        /// <summary>
        /// Repeats the vertical part of GenerateNormalGeometry unchanged and mirrors only the
        /// sideways part about the reference X.
        /// </summary>
        private void GenerateReverseGeometry(StreamGeometryContext gc)
        {
            double xLeft = ReferenceCoordinate.X - GetBottomLineHalfWidth() / 2;
            double xRight = ReferenceCoordinate.X + GetBottomLineHalfWidth() / 2;
            double railHeight = GetBottomLineHalfWidth() / 6;
            double yGround2 = ReferenceCoordinate.Y + Size;

            Helpers.GeometryHelpers.AddRectangle(gc, ReferenceCoordinate.X, ReferenceCoordinate.Y, Size / 4, GetBottomLineHalfWidth());

            gc.BeginFigure(new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y + Size / 4), true, false);
            gc.LineTo(new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y + Size / 3), true, true);

            Helpers.GeometryHelpers.AddSpring(gc, ReferenceCoordinate.X, ReferenceCoordinate.Y + Size / 3, GetSpringSize());

            gc.LineTo(new Point(ReferenceCoordinate.X, yGround2), true, true);

            Helpers.GeometryHelpers.AddCircleRound(
                gc,
                xLeft + railHeight,
                yGround2 + GetDiameter() / 2,
                GetDiameter());

            Helpers.GeometryHelpers.AddCircleRound(
                gc,
                xRight - railHeight,
                yGround2 + GetDiameter() / 2,
                GetDiameter());

            Helpers.GeometryHelpers.AddHorizontalLine(
                gc,
                xLeft,
                xRight,
                yGround2);

            Helpers.GeometryHelpers.AddSupportLine(gc, xLeft, xRight, yGround2 + GetDiameter(), GetLineHeight(), _numberOfLines);

            double yGround = ReferenceCoordinate.Y + GetBottomLineHalfWidth() / 8;
            double topLine = yGround - GetBottomLineHalfWidth() / 2;
            double bottomLine = yGround + GetBottomLineHalfWidth() / 2;
            // xGround is X - Size, which is X - 60 for Size 60, so the wall stands on the left.
            double xGround = ReferenceCoordinate.X - Size;

            gc.BeginFigure(new Point(ReferenceCoordinate.X - GetBottomLineHalfWidth() / 2, yGround), true, false);
            gc.LineTo(new Point(ReferenceCoordinate.X - Size / 2, yGround), true, true);

            // AddSpringToLeft takes the place of the normal drawing's AddSpringToRight and starts
            // at X - Size/2.
            Helpers.GeometryHelpers.AddSpringToLeft(gc, ReferenceCoordinate.X - Size / 2, yGround, GetSpringSize());

            gc.LineTo(new Point(xGround, yGround), true, true);

            // The roller centres move half a diameter left of the wall instead of right, to X - 70
            // for Size 60.
            Helpers.GeometryHelpers.AddCircleRound(
                gc,
                xGround - GetDiameter() / 2,
                topLine + railHeight,
                GetDiameter());

            Helpers.GeometryHelpers.AddCircleRound(
                gc,
                xGround - GetDiameter() / 2,
                bottomLine - railHeight,
                GetDiameter());

            Helpers.GeometryHelpers.AddVerticalLine(
                gc,
                xGround,
                topLine,
                bottomLine);

            // The hatching sits one diameter left of the wall and receives -GetLineHeight(), the
            // sign flipped from the normal drawing's call.
            Helpers.GeometryHelpers.AddSupportLineVertical(
                gc,
                xGround - GetDiameter(),
                topLine,
                bottomLine,
                -GetLineHeight(),
                _numberOfLines);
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

        /// <summary>
        /// This is 0.4 × Size, 24 for Size 60, and it is used for both springs.
        /// </summary>
        private double GetSpringSize()
        {
            return Size * _SpringRatio;
        }

        public override Coordinate GetReactionPoint()
        {
            double y = ReferenceCoordinate.Y;
            double x;
            // For Size 60 the reverse case gives X - 90 - PXMarginToReaction and the normal case X
            // + 90 + PXMarginToReaction, both at the reference Y.
            if (Rotation == 180)
            {
                x = ReferenceCoordinate.X - Size - GetDiameter() - GetLineHeight() - PXMarginToReaction;
            }
            else
            {
                x = ReferenceCoordinate.X + Size + GetDiameter() + GetLineHeight() + PXMarginToReaction;
            }
            return RotateAboutReferenceCoordinate(new Coordinate(x, y));
        }
    }
}
