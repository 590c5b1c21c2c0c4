using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;
using TorsaRo.WPF.Library.Shapes.Supports;
using System;
using System.Windows;
using System.Windows.Media;

namespace DaldaVo.Graphics.Library.Models.Supports.Shapes.SpringSupports
{
    /// <summary>
    /// Block with a left arrow feeding a spring that stands on a roller with a hatched base.
    /// </summary>
    public class SpringRollerIntermediateSFFSupport : SupportShape
    {
        private const double _bottomLineWidthRatio = 1.5;
        private const int _numberOfLines = 6;
        private const double _lineHeightRatio = 1.0 / 6;
        private const double _SpringRatio = 2.0 / 5;
        public SpringRollerIntermediateSFFSupport(Coordinate referenceCoordinate, double size) : base(referenceCoordinate, size)
        {
        }
        protected override Geometry DefiningGeometry => GenerateGeometry();
        private Geometry GenerateGeometry()
        {
            var streamGeometry = new StreamGeometry();
            using (var context = streamGeometry.Open())
            {
                // Despite the name this is an X position: the block's left edge, shifted right to
                // leave room for the arrow.
                var mainLineHeight = ReferenceCoordinate.X + GetBottomLineHalfWidth() / 2 + Size * _lineHeightRatio;
                // Despite the name this is the block's top, Size/8 above the reference point.
                var triangleY = ReferenceCoordinate.Y - Size / 8;
                var springX = mainLineHeight + Size / 8;
                var x3 = springX - GetBottomLineHalfWidth() / 2;
                var x4 = springX + GetBottomLineHalfWidth() / 2;
                var railHeight = GetBottomLineHalfWidth() / 6;
                // Despite the name this is the main line under the spring, one Size below the
                // block top.
                var springStartY = triangleY + Size;

                GeometryHelpers.AddRectangleLeftArrow(context, mainLineHeight, triangleY, Size / 4, GetBottomLineHalfWidth(), Size * _lineHeightRatio);
                // A new open figure starting at the block's lower edge so the leg is not joined to
                // the arrow outline.
                context.BeginFigure(new Point(springX, triangleY + Size / 4), true, false);
                context.LineTo(new Point(springX, triangleY + Size / 3), true, true);
                GeometryHelpers.AddSpring(context, springX, triangleY + Size / 3, Size * _SpringRatio);
                context.LineTo(new Point(springX, springStartY), true, true);
                GeometryHelpers.AddCircleRound(context, x3 + railHeight, springStartY + GetDiameter() / 2, GetDiameter());
                GeometryHelpers.AddCircleRound(context, x4 - railHeight, springStartY + GetDiameter() / 2, GetDiameter());
                GeometryHelpers.AddHorizontalLine(context, x3, x4, springStartY);
                // The hatching is pushed down one diameter so it sits below the rollers.
                GeometryHelpers.AddSupportLine(context, x3, x4, springStartY + GetDiameter(), Size * _lineHeightRatio, _numberOfLines);

            }
            return streamGeometry;
        }
        private double GetFigureHalfWidth() => Size / Math.Tan(Math.PI / 3.0);
        private double GetBottomLineHalfWidth() => GetFigureHalfWidth() * _bottomLineWidthRatio;
        private double GetDiameter() => _lineHeightRatio * Size * 2;
        public override Coordinate GetReactionPoint()
        {
            var y = ReferenceCoordinate.Y;
            // The label sits 5 units beyond Size to the right, level with the reference point.
            var x = ReferenceCoordinate.X + Size + 5;
            return RotateAboutReferenceCoordinate(new Coordinate(x, y));
        }
    }
}
