/*
 * Draws a support symbol made of two sprung branches that share one reference point. One branch
 * runs down to a horizontal base and the other runs sideways to a vertical base, and each ends in
 * two circles and a hatched line. DefiningGeometry rebuilds the whole StreamGeometry on every
 * read. It calls GenerateReverseGeometry when Rotation is exactly 180 and GenerateNormalGeometry
 * otherwise. All lengths come from Size through the ratio helpers, so the drawing scales
 * uniformly, and GetReactionPoint uses the same offsets to place a point just beyond the sideways
 * base, on the side where that branch was drawn.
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
    public class SpringSpringFreeSSFSupportShape : SupportShape
    {
        /// <summary>
        /// Multiplies GetFigureHalfWidth; with Size 60 the base span is 60 / tan(60°) × 1.5 ≈
        /// 51.96, and half of it lies on each side of the branch.
        /// </summary>
        private const double _bottomLineWidthRatio = 1.5;
        private const int _numberOfLines = 6;
        /// <summary>
        /// Serves twice: GetLineHeight is Size × 1/6 and GetDiameter is twice that, so Size 60
        /// gives a hatch height of 10 and a circle diameter of 20.
        /// </summary>
        private const double _lineHeightRatio = 1.0 / 6;
        /// <summary>
        /// Spring length as a share of Size, e.g. 24 for Size 60.
        /// </summary>
        private const double _SpringRatio = 0.4;

        /// <summary>
        /// The rotation comes from the base class's GetRotation for the given position, so only a
        /// position that maps to exactly 180 takes the mirrored path.
        /// </summary>
        public SpringSpringFreeSSFSupportShape(Coordinate referenceCoordinate, double size, PositionType positionType) : base(referenceCoordinate, size, GetRotation(positionType))
        {

        }

        public SpringSpringFreeSSFSupportShape(Coordinate referenceCoordinate, double size, double rotation) : base(referenceCoordinate, size, rotation)
        {
        }

        /// <summary>
        /// WPF reads this when it measures and renders the shape, and each read builds a fresh
        /// geometry from the current ReferenceCoordinate, Size and Rotation.
        /// </summary>
        protected override Geometry DefiningGeometry => GenerateGeometry();

        private Geometry GenerateGeometry()
        {
            StreamGeometry geometry = new StreamGeometry();
            // Disposing the context at the end of the using block closes the stream and commits
            // the figures to the geometry that is returned.
            using (StreamGeometryContext gc = geometry.Open())
            {
                // This is an exact comparison on a double: 180.0 mirrors the sideways branch,
                // while any other value, including values near 180, draws it to the right.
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
            // With Size 60 the base runs from X − 25.98 to X + 25.98, and railHeight is 8.66,
            // which insets the two circles from the base ends.
            double leftLine = ReferenceCoordinate.X - GetBottomLineHalfWidth() / 2;
            double rightLine = ReferenceCoordinate.X + GetBottomLineHalfWidth() / 2;
            double railHeight = GetBottomLineHalfWidth() / 6;
            double bottom = ReferenceCoordinate.Y + Size;
            
            // The figure is filled but left open; the stem reaches Y + Size/3 (Y + 20 for Size 60)
            // before the spring is added there.
            gc.BeginFigure(new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y), true, false);
            gc.LineTo(new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y + Size / 3), true, true);
            GeometryHelpers.AddSpring(gc, ReferenceCoordinate.X, ReferenceCoordinate.Y + Size / 3, GetSpringSize());
            gc.LineTo(new Point(ReferenceCoordinate.X, bottom), true, true);
            // Circle centres sit half a diameter below the base, so the circles end at bottom +
            // GetDiameter(), which is where the hatched line starts.
            GeometryHelpers.AddCircleRound(gc, leftLine + railHeight, bottom + GetDiameter() / 2, GetDiameter());
            GeometryHelpers.AddCircleRound(gc, rightLine - railHeight, bottom + GetDiameter() / 2, GetDiameter());
            GeometryHelpers.AddHorizontalLine(gc, leftLine, rightLine, bottom);
            GeometryHelpers.AddSupportLine(gc, leftLine, rightLine, bottom + GetDiameter(), GetLineHeight(), _numberOfLines);

            // The same layout turned a quarter: the vertical base is centred on Y and placed at X
            // + Size, with the circles and hatching on its right.
            double topLine = ReferenceCoordinate.Y - GetBottomLineHalfWidth() / 2;
            double bottomLine = ReferenceCoordinate.Y + GetBottomLineHalfWidth() / 2;
            double right = ReferenceCoordinate.X + Size;
            
            gc.BeginFigure(new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y), true, false);
            gc.LineTo(new Point(ReferenceCoordinate.X + Size / 3, ReferenceCoordinate.Y), true, true);
            GeometryHelpers.AddSpringToRight(gc, ReferenceCoordinate.X + Size / 3, ReferenceCoordinate.Y, GetSpringSize());
            gc.LineTo(new Point(right, ReferenceCoordinate.Y), true, true);
            GeometryHelpers.AddCircleRound(gc, right + GetDiameter() / 2, topLine + railHeight, GetDiameter());
            GeometryHelpers.AddCircleRound(gc, right + GetDiameter() / 2, bottomLine - railHeight, GetDiameter());
            GeometryHelpers.AddVerticalLine(gc, right, topLine, bottomLine);
            // A positive line height puts the hatching on the far side of the circles, to the
            // right.
            GeometryHelpers.AddSupportLineVertical(gc, right + GetDiameter(), topLine, bottomLine, GetLineHeight(), _numberOfLines);

            
        }

        /// <summary>
        /// The downward branch is identical to the normal case; only the sideways branch is
        /// mirrored to the left of the reference point.
        /// </summary>
        private void GenerateReverseGeometry(StreamGeometryContext gc)
        {
            double leftLine = ReferenceCoordinate.X - GetBottomLineHalfWidth() / 2;
            double rightLine = ReferenceCoordinate.X + GetBottomLineHalfWidth() / 2;
            double railHeight = GetBottomLineHalfWidth() / 6;
            double bottom = ReferenceCoordinate.Y + Size;
            
            gc.BeginFigure(new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y), true, false);
            gc.LineTo(new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y + Size / 3), true, true);
            GeometryHelpers.AddSpring(gc, ReferenceCoordinate.X, ReferenceCoordinate.Y + Size / 3, GetSpringSize());
            gc.LineTo(new Point(ReferenceCoordinate.X, bottom), true, true);
            GeometryHelpers.AddCircleRound(gc, leftLine + railHeight, bottom + GetDiameter() / 2, GetDiameter());
            GeometryHelpers.AddCircleRound(gc, rightLine - railHeight, bottom + GetDiameter() / 2, GetDiameter());
            GeometryHelpers.AddHorizontalLine(gc, leftLine, rightLine, bottom);
            GeometryHelpers.AddSupportLine(gc, leftLine, rightLine, bottom + GetDiameter(), GetLineHeight(), _numberOfLines);

            double topLine = ReferenceCoordinate.Y - GetBottomLineHalfWidth() / 2;
            double bottomLine = ReferenceCoordinate.Y + GetBottomLineHalfWidth() / 2;
            // Mirrored x positions: the base sits at X − Size, and the circle centres sit half a
            // diameter further left.
            double left = ReferenceCoordinate.X - Size;

            gc.BeginFigure(new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y), true, false);
            gc.LineTo(new Point(ReferenceCoordinate.X - Size / 3, ReferenceCoordinate.Y), true, true);
            GeometryHelpers.AddSpringToLeft(gc, ReferenceCoordinate.X - Size / 3, ReferenceCoordinate.Y, GetSpringSize());
            gc.LineTo(new Point(left, ReferenceCoordinate.Y), true, true);
            GeometryHelpers.AddCircleRound(gc, left - GetDiameter() / 2, topLine + railHeight, GetDiameter());
            GeometryHelpers.AddCircleRound(gc, left - GetDiameter() / 2, bottomLine - railHeight, GetDiameter());
            GeometryHelpers.AddVerticalLine(gc, left, topLine, bottomLine);
            // The line height is negated so the hatching extends leftwards, away from the circles,
            // mirroring the positive value used in GenerateNormalGeometry.
            GeometryHelpers.AddSupportLineVertical(gc, left - GetDiameter(), topLine, bottomLine, -GetLineHeight(), _numberOfLines);


        }

        private double GetFigureHalfWidth()
        {
            // tan(π/3) is √3, so this is about 0.577 × Size, e.g. 34.64 for Size 60.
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


        /// <summary>
        /// Offsets past the sideways base by its circles (GetDiameter), its hatching
        /// (GetLineHeight) and PXMarginToReaction. For Size 60 that is X ± 90 plus the margin, with
        /// the sign taken from Rotation, and the point is then rotated about the reference point.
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
