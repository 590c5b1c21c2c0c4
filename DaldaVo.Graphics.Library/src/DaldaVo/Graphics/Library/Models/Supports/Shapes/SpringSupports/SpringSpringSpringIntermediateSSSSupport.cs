/*
 * Draws a support symbol whose reference point sits at the start of a sideways branch. A spiral
 * and a spring lead right to a vertical base with two circles and hatching, and a spring hanging
 * at the same x as that base leads down to a horizontal base with circles and hatching. There is
 * no rotation branch, so the layout is always built to the right of the reference point, and only
 * GetReactionPoint applies the rotation. All lengths are fractions of Size taken through the
 * helper methods.
 */
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;
using TorsaRo.WPF.Library.Shapes.Supports;
using System;
using System.Windows;
using System.Windows.Media;

namespace DaldaVo.Graphics.Library.Models.Supports.Shapes.SpringSupports
{
    public class SpringSpringSpringIntermediateSSSSupport : SupportShape
    {
        private const double _bottomLineWidthRatio = 1.5;
        private const int _numberOfLines = 6;
        private const double _lineHeightRatio = 1.0 / 6;
        private const double _SpringRatio = 0.4;
        /// <summary>
        /// Spiral width as a share of Size, 20 for Size 60.
        /// </summary>
        private const double _SpiralRatio = 1.0 / 3;

        public SpringSpringSpringIntermediateSSSSupport(Coordinate referenceCoordinate, double size, double rotation) : base(referenceCoordinate, size, rotation)
        {
        }

        protected override Geometry DefiningGeometry => GenerateGeometry();

        private Geometry GenerateGeometry()
        {
            StreamGeometry geometry = new StreamGeometry();
            using (StreamGeometryContext gc = geometry.Open())
            {
                // With Size 60 the downward branch sits at X + 60, starts at Y + 25.98 (the lower
                // end of the vertical base) and reaches its horizontal base at Y + 55.98.
                double right = ReferenceCoordinate.X + Size;
                double leftLine = right - GetBottomLineHalfWidth() / 2;
                double rightLine = right + GetBottomLineHalfWidth() / 2;
                double railHeight = GetBottomLineHalfWidth() / 6;
                double top = ReferenceCoordinate.Y + GetBottomLineHalfWidth() / 2;
                double bottom = top + Size / 2;

                // The spring is added directly at top with no stem before it, with length
                // GetSpringSize (24 for Size 60); the next line runs on to bottom.
                GeometryHelpers.AddSpring(gc, right, top, GetSpringSize());
                gc.LineTo(new Point(right, bottom), true, true);
                GeometryHelpers.AddCircleRound(gc, leftLine + railHeight, bottom + GetDiameter() / 2, GetDiameter());
                GeometryHelpers.AddCircleRound(gc, rightLine - railHeight, bottom + GetDiameter() / 2, GetDiameter());
                GeometryHelpers.AddHorizontalLine(gc, leftLine, rightLine, bottom);
                GeometryHelpers.AddSupportLine(gc, leftLine, rightLine, bottom + GetDiameter(), GetLineHeight(), _numberOfLines);

                double topLine = ReferenceCoordinate.Y - GetBottomLineHalfWidth() / 2;
                double bottomLine = ReferenceCoordinate.Y + GetBottomLineHalfWidth() / 2;                

                // Starts the sideways branch at the reference point; the spring is added at X +
                // Size/3, and the following line carries the path on to the vertical base at
                // right.
                GeometryHelpers.AddSpiralToRight(gc, ReferenceCoordinate.X, ReferenceCoordinate.Y, GetSpiralWidth());
                GeometryHelpers.AddSpringToRight(gc, ReferenceCoordinate.X + Size / 3, ReferenceCoordinate.Y, GetSpringSize());
                gc.LineTo(new Point(right, ReferenceCoordinate.Y), true, true);
                GeometryHelpers.AddCircleRound(gc, right + GetDiameter() / 2, topLine + railHeight, GetDiameter());
                GeometryHelpers.AddCircleRound(gc, right + GetDiameter() / 2, bottomLine - railHeight, GetDiameter());
                GeometryHelpers.AddVerticalLine(gc, right, topLine, bottomLine);
                GeometryHelpers.AddSupportLineVertical(gc, right + GetDiameter(), topLine, bottomLine, GetLineHeight(), _numberOfLines);

            }
            return geometry;
        }

        private double GetSpiralWidth()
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
            // Always measured to the right, past the base, its circles (GetDiameter) and its
            // hatching (GetLineHeight) plus PXMarginToReaction, then rotated about the reference
            // point with the shape's rotation.
            double x = ReferenceCoordinate.X + Size + GetDiameter() + GetLineHeight() + PXMarginToReaction;
            return RotateAboutReferenceCoordinate(new Coordinate(x, y));
        }
    }
}
