/*
 * Draws a sectional-force diagram as a polyline: each (y, value) pair is plotted at canvas height
 * y, offset sideways from the start point's X in proportion to the value. The constructor copies
 * the given list and rounds each value. Scaling divides by the largest absolute value, unless
 * ReferenceAbsMaxValue supplies a shared one, and multiplies by a tenth of the vertical span.
 * Derived shapes reuse the stored list, the scale and the axis helpers to draw their own geometry.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using TorsaRo.WPF.Library.Models;

namespace DaldaVo.Graphics.Library.Models.SectionalForces.Shapes;

public class SectionalForcesShape : Shape
{
    private protected List<(double, double)> _Forces;
    private protected static double _Size = .1;
    private protected bool _IsPositiveRightWards = true;

    public SectionalForcesShape(
        Coordinate canvasCoordinateStart,
        Coordinate canvasCoordinateEnd,
        List<(double, double)> forces,
        bool isPositiveRightWards)
    {
        CanvasCoordinateStart = canvasCoordinateStart;
        CanvasCoordinateEnd = canvasCoordinateEnd;
        _Forces = new List<(double, double)>();
        foreach (var (y, value) in forces)
        {
            // Rounding to 10 decimals turns tiny residues into exact zeros, which the value == 0
            // checks then place on the axis.
            _Forces.Add(new(y, Math.Round(value, 10)));
        }

        Default();
        _IsPositiveRightWards = isPositiveRightWards;
    }

    /// <summary>
    /// When set, it replaces the list's own maximum. Shapes given the same value then share one
    /// horizontal scale.
    /// </summary>
    public double? ReferenceAbsMaxValue { get; set; }

    private protected Coordinate CanvasCoordinateStart { get; }
    private protected Coordinate CanvasCoordinateEnd { get; }
    protected override Geometry DefiningGeometry => GenerateGeometry();

    private Geometry GenerateGeometry()
    {
        StreamGeometry geometry = new StreamGeometry();
        using (StreamGeometryContext context = geometry.Open())
        {
            var first = true;
            foreach (var (y, value) in _Forces)
            {
                var valueToUse = value;
                // With isPositiveRightWards true, positive values are negated and drawn to the
                // left of the axis.
                if (_IsPositiveRightWards) valueToUse = -valueToUse;
                // Value 5, maximum 10 and span 200 give 5 / 10 × 200 × 0.1 = 10 px, so the point
                // lands at startX − 10 when negated.
                var x = valueToUse / GetAbsMaxValue() * GetFigureHeight() * _Size + GetXCenter();
                // If every value is 0, the maximum is 0 and the division yields NaN. This check
                // puts such points back on the axis.
                if (valueToUse == 0) x = GetXCenter();

                if (first)
                {
                    context.BeginFigure(new Point(x, y), false, false);
                    first = false;
                    continue;
                }
                context.LineTo(new Point(x, y), isStroked: true, isSmoothJoin: true);
            }
        }
        return geometry;
    }

    private protected double GetAbsMaxValue()
    {
        if (ReferenceAbsMaxValue != null)
        {
            return (double)ReferenceAbsMaxValue;
        }
        // Throws on an empty list unless ReferenceAbsMaxValue is set.
        return _Forces.Max(item => Math.Abs(item.Item2));
    }

    private protected double GetXCenter()
    {
        return CanvasCoordinateStart.X;
    }

    private protected double GetFigureHeight()
    {
        return CanvasCoordinateEnd.Y - CanvasCoordinateStart.Y;
    }

    private void Default()
    {
        StrokeThickness = 1.1;
        Stroke = Brushes.Blue;
    }
}
