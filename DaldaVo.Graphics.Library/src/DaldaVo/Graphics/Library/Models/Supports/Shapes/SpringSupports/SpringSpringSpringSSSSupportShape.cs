/*
 * Draws a support symbol that combines a spiral at the reference point with two spring branches. A
 * downward spring leads to a horizontal base and a sideways spring leads to a vertical base, and
 * each base carries two circles and a hatched line. DefiningGeometry rebuilds a StreamGeometry on
 * each read. An exact Rotation of 180 selects GenerateReverseGeometry, which mirrors only the
 * sideways branch to the left, and every other value selects GenerateNormalGeometry. All sizes are
 * ratios of Size, and GetReactionPoint places the reaction point beyond the sideways base on the
 * side that was drawn.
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
    public class SpringSpringSpringSSSSupportShape : SupportShape
    {
        private const double _bottomLineWidthRatio = 1.5;
        private const int _numberOfLines = 6;
        private const double _lineHeightRatio = 1.0 / 6;
        private const double _SpringRatio = 0.4;
        /// <summary>
        /// Spiral width as a share of Size, 15 for Size 60.
        /// </summary>
        private const double _SpiralRatio = 1.0 / 4;
        /// <summary>
        /// Rotation is taken from the base class's GetRotation for the position, so the mirrored
        /// layout appears only if that mapping yields exactly 180.
        /// </summary>
        public SpringSpringSpringSSSSupportShape(Coordinate referenceCoordinate, double size, PositionType positionType) : base(referenceCoordinate, size, GetRotation(positionType))
        {


        }

        public SpringSpringSpringSSSSupportShape(Coordinate referenceCoordinate, double size, double rotation) : base(referenceCoordinate, size, rotation)
        {
        }

        /// <summary>
        /// Each read builds a new geometry from the current ReferenceCoordinate, Size and Rotation.
        /// </summary>
        protected override Geometry DefiningGeometry => GenerateGeometry();

        private Geometry GenerateGeometry()
        {
            StreamGeometry geometry = new StreamGeometry();
            // Disposing the context at the end of the using block closes the stream and commits
            // the figures to the returned geometry.
            using (StreamGeometryContext gc = geometry.Open())
            {
                // This is an exact double comparison; any other rotation, such as 0, 90 or 270,
                // draws the sideways branch to the right.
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

        private void GenerateNormalGeometry(StreamGeometryContext gc)
        {
            // The spiral is added at the reference point before the spring, with width Size/4 (15
            // for Size 60).
            GeometryHelpers.AddSpiral(gc, ReferenceCoordinate.X, ReferenceCoordinate.Y, GetSpiralWidth());
            double leftLine = ReferenceCoordinate.X - GetBottomLineHalfWidth() / 2;
            double rightLine = ReferenceCoordinate.X + GetBottomLineHalfWidth() / 2;
            double railHeight = GetBottomLineHalfWidth() / 6;
            // Size 60 gives a base from X − 25.98 to X + 25.98 at Y + 60, with the circles inset
            // by a railHeight of 8.66.
            double bottom = ReferenceCoordinate.Y + Size;

            // The spring begins at Y + Size/3 (Y + 20 for Size 60), and the next line runs on from
            // there down to the base.
            GeometryHelpers.AddSpring(gc, ReferenceCoordinate.X, ReferenceCoordinate.Y + Size / 3, GetSpringSize());
            gc.LineTo(new Point(ReferenceCoordinate.X, bottom), true, true);
            GeometryHelpers.AddCircleRound(gc, leftLine + railHeight, bottom + GetDiameter() / 2, GetDiameter());
            GeometryHelpers.AddCircleRound(gc, rightLine - railHeight, bottom + GetDiameter() / 2, GetDiameter());
            GeometryHelpers.AddHorizontalLine(gc, leftLine, rightLine, bottom);
            // Hatching starts one diameter below the base, at the bottom of the circles, whose
            // centres lie half a diameter below it.
            GeometryHelpers.AddSupportLine(gc, leftLine, rightLine, bottom + GetDiameter(), GetLineHeight(), _numberOfLines);


            double topLine = ReferenceCoordinate.Y - GetBottomLineHalfWidth() / 2;
            double bottomLine = ReferenceCoordinate.Y + GetBottomLineHalfWidth() / 2;
            double right = ReferenceCoordinate.X + Size;

            // A separate open, filled figure starting at the reference point carries the sideways
            // branch: a stem to X + Size/3, the spring, then a line to the vertical base at X +
            // Size.
            gc.BeginFigure(new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y), true, false);
            gc.LineTo(new Point(ReferenceCoordinate.X + Size / 3, ReferenceCoordinate.Y), true, true);
            GeometryHelpers.AddSpringToRight(gc, ReferenceCoordinate.X + Size / 3, ReferenceCoordinate.Y, GetSpringSize());
            gc.LineTo(new Point(right, ReferenceCoordinate.Y), true, true);
            GeometryHelpers.AddCircleRound(gc, right + GetDiameter() / 2, topLine + railHeight, GetDiameter());
            GeometryHelpers.AddCircleRound(gc, right + GetDiameter() / 2, bottomLine - railHeight, GetDiameter());
            GeometryHelpers.AddVerticalLine(gc, right, topLine, bottomLine);
            // A positive line height puts the hatching to the right of the circles.
            GeometryHelpers.AddSupportLineVertical(gc, right + GetDiameter(), topLine, bottomLine, GetLineHeight(), _numberOfLines);


        }

        /// <summary>
        /// The spiral and the downward branch match GenerateNormalGeometry exactly; only the
        /// sideways branch is placed at X − Size.
        /// </summary>
        private void GenerateReverseGeometry(StreamGeometryContext gc)
        {
            GeometryHelpers.AddSpiral(gc, ReferenceCoordinate.X, ReferenceCoordinate.Y, GetSpiralWidth());
            double leftLine = ReferenceCoordinate.X - GetBottomLineHalfWidth() / 2;
            double rightLine = ReferenceCoordinate.X + GetBottomLineHalfWidth() / 2;
            double railHeight = GetBottomLineHalfWidth() / 6;
            double bottom = ReferenceCoordinate.Y + Size;

            GeometryHelpers.AddSpring(gc, ReferenceCoordinate.X, ReferenceCoordinate.Y + Size / 3, GetSpringSize());
            gc.LineTo(new Point(ReferenceCoordinate.X, bottom), true, true);
            GeometryHelpers.AddCircleRound(gc, leftLine + railHeight, bottom + GetDiameter() / 2, GetDiameter());
            GeometryHelpers.AddCircleRound(gc, rightLine - railHeight, bottom + GetDiameter() / 2, GetDiameter());
            GeometryHelpers.AddHorizontalLine(gc, leftLine, rightLine, bottom);
            GeometryHelpers.AddSupportLine(gc, leftLine, rightLine, bottom + GetDiameter(), GetLineHeight(), _numberOfLines);

            double topLine = ReferenceCoordinate.Y - GetBottomLineHalfWidth() / 2;
            double bottomLine = ReferenceCoordinate.Y + GetBottomLineHalfWidth() / 2;
            double left = ReferenceCoordinate.X - Size;

            gc.BeginFigure(new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y), true, false);
            gc.LineTo(new Point(ReferenceCoordinate.X - Size / 3, ReferenceCoordinate.Y), true, true);
            GeometryHelpers.AddSpringToLeft(gc, ReferenceCoordinate.X - Size / 3, ReferenceCoordinate.Y, GetSpringSize());
            gc.LineTo(new Point(left, ReferenceCoordinate.Y), true, true);
            GeometryHelpers.AddCircleRound(gc, left - GetDiameter() / 2, topLine + railHeight, GetDiameter());
            GeometryHelpers.AddCircleRound(gc, left - GetDiameter() / 2, bottomLine - railHeight, GetDiameter());
            GeometryHelpers.AddVerticalLine(gc, left, topLine, bottomLine);
            // The negated line height turns the hatching leftwards, away from the circles.
            GeometryHelpers.AddSupportLineVertical(gc, left - GetDiameter(), topLine, bottomLine, -GetLineHeight(), _numberOfLines);


        }

        private double GetSpiralWidth()
        {
            return Size * _SpiralRatio;
        }

        private double GetFigureHalfWidth()
        {
            // Size divided by √3, about 34.64 for Size 60; GetBottomLineHalfWidth scales it by
            // 1.5.
            return Size / Math.Tan(Math.PI / 3);
        }

        private double GetBottomLineHalfWidth()
        {
            return GetFigureHalfWidth() * _bottomLineWidthRatio;
        }

        private double GetDiameter()
        {
            // Twice the hatch height, so 20 for Size 60; it is also the offset from a base to the
            // start of its hatching.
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


        /// <summary>
        /// The reaction point lies past the sideways base by GetDiameter, GetLineHeight and
        /// PXMarginToReaction. For Size 60 that is X ± 90 plus the margin, with the sign taken from
        /// Rotation, and the point is then rotated about the reference point.
        /// </summary>
        public override Coordinate GetReactionPoint()
        {
            double y = ReferenceCoordinate.Y;
            double x;
            if (Rotation == 180)
                x = ReferenceCoordinate.X - Size - GetDiameter() - GetLineHeight() - PXMarginToReaction;
            else
                x = ReferenceCoordinate.X + Size + GetDiameter() + GetLineHeight() + PXMarginToReaction;
            return RotateAboutReferenceCoordinate(new Coordinate(x, y));
        }
    }
}
