/*
 * Builds the geometry for two spring-support symbols that follow one recipe. The steps are a
 * spiral, a stem down to a line one Size below the reference point, two AddCircleRound calls of
 * diameter Size/3 hanging under that line, and a hatched base under them. The intermediate variant
 * uses the to-the-right spiral helper and runs an arm of 2·Size/3 before the stem drops, so
 * everything below is shifted right by that arm. The plain variant drops the stem straight from
 * the reference point. Both rebuild their geometry on every read of DefiningGeometry.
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
    public class FixedFreeSpringIntermediateXFSSupportShape : SupportShape
    {
        /// <summary>
        /// Shared proportions: the base spans 1.5 times the figure half-width, AddSupportLine gets
        /// six strokes each Size/6 high, and the spiral width is Size/3.
        /// </summary>
        private const double _bottomLineWidthRatio = 1.5;
        private const int _numberOfLines = 6;
        private const double _lineHeightRatio = 1.0 / 6;
        private const double _SpiralRatio = 1.0 / 3;
        public FixedFreeSpringIntermediateXFSSupportShape(Coordinate referenceCoordinate, double size, double rotation)
                                  : base(referenceCoordinate, size, rotation)
        {
        }
        /// <summary>
        /// Expression-bodied, so every read builds a fresh StreamGeometry from the current
        /// ReferenceCoordinate and Size; nothing is cached.
        /// </summary>
        protected override Geometry DefiningGeometry => GenerateGeometry();
        private Geometry GenerateGeometry()
        {
            var streamGeometry = new StreamGeometry();
            // The stream geometry is only finished once the context is disposed at the end of the
            // using block, so the return has to stay after that block.
            using (var context = streamGeometry.Open())
            {
                // Worked example for Size 60: width 20 and arm 40. The bottom half-width is
                // 60/√3·1.5 ≈ 51.96, giving x3 ≈ X+14.02, x4 ≈ X+65.98, railHeight ≈ 8.66 and
                // mainLineY = Y+60.
                var armLength = GetWidth() * 2;
                var x3 = ReferenceCoordinate.X - GetBottomLineHalfWidth() / 2 + armLength;
                var x4 = ReferenceCoordinate.X + GetBottomLineHalfWidth() / 2 + armLength;
                var railHeight = GetBottomLineHalfWidth() / 6;
                var mainLineY = ReferenceCoordinate.Y + Size;
                GeometryHelpers.AddSpiralToRight(context, ReferenceCoordinate.X, ReferenceCoordinate.Y, GetWidth());
                context.LineTo(new Point(ReferenceCoordinate.X + armLength, ReferenceCoordinate.Y), true, true);
                context.LineTo(new Point(ReferenceCoordinate.X + armLength, mainLineY), true, true);
                // The circles are inset by railHeight from each base end and centred Diameter/2
                // below mainLineY, so they fill the band between the line and the base.
                GeometryHelpers.AddCircleRound(context, x3 + railHeight, mainLineY + GetDiameter() / 2, GetDiameter());
                GeometryHelpers.AddCircleRound(context, x4 - railHeight, mainLineY + GetDiameter() / 2, GetDiameter());
                GeometryHelpers.AddHorizontalLine(context, x3, x4, mainLineY);
                // The base sits one Diameter under the line, at Y+80 for Size 60, so it touches
                // the bottom of the circles.
                GeometryHelpers.AddSupportLine(context, x3, x4, mainLineY + GetDiameter(), GetLineHeight(), _numberOfLines);
            }

            return streamGeometry;
        }
        private double GetWidth() => Size * _SpiralRatio;
        /// <summary>
        /// Size/tan(60°) equals Size/√3, about 34.64 for Size 60.
        /// </summary>
        private double GetFigureHalfWidth() => Size / Math.Tan(Math.PI / 3.0);
        private double GetBottomLineHalfWidth() => GetFigureHalfWidth() * _bottomLineWidthRatio;
        private double GetSpiralBottom() => Size * _SpiralRatio * 1.25;
        /// <summary>
        /// Twice the line height, that is Size/3 (20 for Size 60), which is also the height of the
        /// band between the line and the base.
        /// </summary>
        private double GetDiameter() => _lineHeightRatio * Size * 2;
        private double GetLineHeight() => _lineHeightRatio * Size;
        /// <summary>
        /// Beside the symbol at the reference Y, one Size plus one Diameter plus the margin to the
        /// right, X+80+margin for Size 60. The point is computed unrotated and handed to
        /// RotateAboutReferenceCoordinate.
        /// </summary>
        public override Coordinate GetReactionPoint()
        {
            var y = ReferenceCoordinate.Y;
            var x = ReferenceCoordinate.X + Size + GetDiameter() + PXMarginToReaction;
            return RotateAboutReferenceCoordinate(new Coordinate(x, y));
        }
    }
    public class FixedFreeSpringXFSSupportShape : SupportShape
    {
        private const double _bottomLineWidthRatio = 1.5;
        private const int _numberOfLines = 6;
        private const double _lineHeightRatio = 1.0 / 6;
        private const double _SpiralRatio = 1.0 / 3;
        /// <summary>
        /// Lets callers pass a PositionType instead of an angle; the base's static GetRotation
        /// turns it into the rotation.
        /// </summary>
        public FixedFreeSpringXFSSupportShape(Coordinate referenceCoordinate, double size, PositionType positionType)
            : base(referenceCoordinate, size, GetRotation(positionType))
        {
        }
        public FixedFreeSpringXFSSupportShape(Coordinate referenceCoordinate, double size, double rotation)
                                  : base(referenceCoordinate, size, rotation)
        {
        }
        protected override Geometry DefiningGeometry => GenerateGeometry();
        private Geometry GenerateGeometry()
        {
            var streamGeometry = new StreamGeometry();
            using (var context = streamGeometry.Open())
            {
                var x3 = ReferenceCoordinate.X - GetBottomLineHalfWidth() / 2;
                var x4 = ReferenceCoordinate.X + GetBottomLineHalfWidth() / 2;
                var railHeight = GetBottomLineHalfWidth() / 6;
                var mainLineY = ReferenceCoordinate.Y + Size;
                GeometryHelpers.AddSpiral(context, ReferenceCoordinate.X, ReferenceCoordinate.Y, GetWidth());
                // With no arm, the stem runs straight down from the reference X to mainLineY, so
                // the line, circles and base are centred under the reference point.
                context.LineTo(new Point(ReferenceCoordinate.X, mainLineY), true, true);
                GeometryHelpers.AddCircleRound(context, x3 + railHeight, mainLineY + GetDiameter() / 2, GetDiameter());
                GeometryHelpers.AddCircleRound(context, x4 - railHeight, mainLineY + GetDiameter() / 2, GetDiameter());
                GeometryHelpers.AddHorizontalLine(context, x3, x4, mainLineY);
                GeometryHelpers.AddSupportLine(context, x3, x4, mainLineY + GetDiameter(), GetLineHeight(), _numberOfLines);
            }
            return streamGeometry;
        }
        private double GetWidth() => Size * _SpiralRatio;
        private double GetFigureHalfWidth() => Size / Math.Tan(Math.PI / 3.0);
        private double GetBottomLineHalfWidth() => GetFigureHalfWidth() * _bottomLineWidthRatio;
        private double GetDiameter() => _lineHeightRatio * Size * 2;
        private double GetLineHeight() => _lineHeightRatio * Size;
        /// <summary>
        /// Below the hatched base: Size + Diameter + LineHeight + margin under the reference point,
        /// which is Y+90+margin for Size 60, then rotated with the shape.
        /// </summary>
        public override Coordinate GetReactionPoint()
        {
            var y = ReferenceCoordinate.Y + Size + GetDiameter() + GetLineHeight() + PXMarginToReaction;
            var x = ReferenceCoordinate.X;
            return RotateAboutReferenceCoordinate(new Coordinate(x, y));
        }
    }
}
