/*
 * Draws a moment symbol: a short arc above the given point with a two-line arrowhead at one end,
 * all scaled by size and weight. The constructor stores the point, rotates the shape about it
 * through the base class, and turns a negative weight into a positive one plus the Inverse flag.
 * GenerateGeometry reads those values through the Get* helpers each time WPF reads
 * DefiningGeometry, so a new StreamGeometry is built on every read. GetHeight reports the arc
 * radius.
 */
using System.Windows;
using System.Windows.Media;
using TorsaRo.WPF.Library.Models;
using Shape = System.Windows.Shapes.Shape;

namespace TorsaRo.WPF.Library.Shapes.Loads;

public class CenterMomentLoadShape : LoadShape
{
    static readonly double _Radius = 0.4;
    static readonly double _ArrowSize = 0.1;
    static readonly double _MinWeight = 0.2;

    public Coordinate CanvasCoordinate { get; }
    private bool Inverse { get; }
    internal double Weight { get; }

    public CenterMomentLoadShape(Coordinate canvasCoordinate, double weight, double size, double rotation = 0) : base(size)
    {
        CanvasCoordinate = canvasCoordinate;
        RotateFigure(canvasCoordinate, rotation);

        // A negative weight keeps its magnitude for sizing. Its sign only moves the arrowhead from
        // the left end of the arc to the right end.
        if (weight < 0)
        {
            weight = -weight;
            Inverse = true;
        }

        Weight = weight;
    }

    protected override Geometry DefiningGeometry => GenerateGeometry();

    private Geometry GenerateGeometry()
    {
        StreamGeometry streamGeometry = new StreamGeometry();
        // Disposing the context when the method ends closes it, which commits the figures into
        // streamGeometry before it is returned.
        using var geometryContext = streamGeometry.Open();
        const double _ArrowRotation = Math.PI / 3;
        // dx and dy are sin 60° ≈ 0.866 and cos 60° = 0.5, which give the slanted arrowhead line.
        var (dx, dy) = (Math.Sin(_ArrowRotation), Math.Cos(_ArrowRotation));
        if (Inverse is false)
        {
            geometryContext.BeginFigure(new Point(CanvasCoordinate.X - GetLineSize(), GetYLine()), false, false);
            geometryContext.ArcTo(new Point(CanvasCoordinate.X + GetLineSize(), GetYLine()), new System.Windows.Size(GetCircleRadius(), GetCircleRadius()), 0, false, SweepDirection.Clockwise, true, true);
            geometryContext.BeginFigure(new Point(CanvasCoordinate.X - GetLineSize(), GetYLine()), false, false);
            geometryContext.LineTo(new Point(CanvasCoordinate.X - GetLineSize() + GetArrowSize() * dx, GetYLine() - GetArrowSize() * dy), true, true);
            geometryContext.BeginFigure(new Point(CanvasCoordinate.X - GetLineSize(), GetYLine()), false, false);
            geometryContext.LineTo(new Point(CanvasCoordinate.X - GetLineSize(), GetYLine() - GetArrowSize()), true, true);
        }
        else
        {
            geometryContext.BeginFigure(new Point(CanvasCoordinate.X - GetLineSize(), GetYLine()), false, false);
            geometryContext.ArcTo(new Point(CanvasCoordinate.X + GetLineSize(), GetYLine()), new System.Windows.Size(GetCircleRadius(), GetCircleRadius()), 0, false, SweepDirection.Clockwise, true, true);
            geometryContext.BeginFigure(new Point(CanvasCoordinate.X + GetLineSize(), GetYLine()), false, false);
            geometryContext.LineTo(new Point(CanvasCoordinate.X + GetLineSize() - GetArrowSize() * dx, GetYLine() - GetArrowSize() * dy), true, true);
            geometryContext.BeginFigure(new Point(CanvasCoordinate.X + GetLineSize(), GetYLine()), false, false);
            geometryContext.LineTo(new Point(CanvasCoordinate.X + GetLineSize(), GetYLine() - GetArrowSize()), true, true);
        }

        return streamGeometry;
    }

    /// <summary>
    /// Because of _MinWeight, a weight of 0 still gives an arc of radius Size × 0.08. With Size 40
    /// and Weight 1 the radius is 40 × 1.2 × 0.4 = 19.2. The arc ends sit 7.68 above the point and
    /// cos 20° × 19.2 ≈ 18.04 to either side, and the arrowhead is 40 × 2.2 × 0.1 = 8.8 long.
    /// </summary>
    public double GetCircleRadius() => Size * (Weight + _MinWeight) * _Radius;
    public double GetYLine() => CanvasCoordinate.Y - GetCircleRadius() * _Radius;

    public double GetArrowSize() => Size * (Weight * 2 + _MinWeight) * _ArrowSize;
    public double GetLineSize() => Math.Cos(20 * (Math.PI / 180)) * GetCircleRadius();

    public override double GetHeight()
    {
        return GetCircleRadius();
    }
}
