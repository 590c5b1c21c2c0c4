/*
 * Fills a sectional-force diagram with horizontal hatch lines. Each line runs from the axis to the
 * diagram value at its height. The value at each line's Y is linearly interpolated between the
 * nearest force points above and below, using the same scaling and sign flip as the outline drawn
 * by the base class.
 */
using System.Windows;
using System.Windows.Media;
using TorsaRo.WPF.Library.Models;
namespace DaldaVo.Graphics.Library.Models.SectionalForces.Shapes;

public class SectionalForcesHorizontalLines : SectionalForcesShape
{
    private readonly int _numberOfLines = 19;

    public SectionalForcesHorizontalLines(
        Coordinate canvasCoordinateStart,
        Coordinate canvasCoordinateEnd,
        List<(double, double)> forces,
        bool isPositiveRightWards)
        : base(canvasCoordinateStart, canvasCoordinateEnd, forces, isPositiveRightWards) { }

    protected override Geometry DefiningGeometry => GenerateGeometry();

    private Geometry GenerateGeometry()
    {
        // Sorts by y and stores the list back, since Find and FindLast below rely on ascending y.
        _Forces = _Forces.OrderBy(item => item.Item1).ToList();
        StreamGeometry geometry = new StreamGeometry();
        using (StreamGeometryContext context = geometry.Open())
        {
            // 19 lines split the span into 20 gaps, so neither end gets a line. A span of 200
            // gives 10 px spacing.
            var height = (CanvasCoordinateEnd.Y - CanvasCoordinateStart.Y) / (_numberOfLines + 1);

            for (int i = 1; i < _numberOfLines + 1; i++)
            {
                var YRef = CanvasCoordinateStart.Y + (height * i);
                // Comparing at 8 decimals lets a line that lands on a force point match it. When
                // no point lies on one side, Find or FindLast return the default (0, 0) tuple, and
                // that tuple enters the interpolation.
                var less = _Forces.FindLast(item => Math.Round(item.Item1, 8) <= Math.Round(YRef, 8));
                var greater = _Forces.Find(item => Math.Round(item.Item1, 8) >= Math.Round(YRef, 8));
                // Points (0, 0) and (10, 10) with YRef 4 give 0 + 4 × (10 / 10) = 4. An exact
                // match takes the value directly and avoids division by zero.
                var val = greater.Item1 == less.Item1
                    ? less.Item2
                    : less.Item2 + ((YRef - less.Item1) * ((greater.Item2 - less.Item2) / (greater.Item1 - less.Item1)));
                if (_IsPositiveRightWards) val = -val;
                var X = val / GetAbsMaxValue() * GetFigureHeight() * _Size + GetXCenter();
                // As in the outline, zero sits on the axis even when the max is zero.
                if (val == 0) X = GetXCenter();
                context.BeginFigure(new Point(GetXCenter(), YRef), false, false);
                context.LineTo(new Point(X, YRef), isStroked: true, isSmoothJoin: true);
            }
        }
        return geometry;
    }
}
