/*
 * Draws a moment symbol as a short arc above the given point with a two-line arrowhead on one end.
 * The constructor folds a negative weight into a positive RelativeWeight plus the Inverse flag,
 * then rotates the shape about the point. GenerateGeometry builds the arc and arrowhead from the
 * Get* helpers each time WPF reads DefiningGeometry. Compared with the centered variant, the arc
 * sits lower relative to its radius, the arrowhead grows less with weight, and GetHeight adds
 * extra space above the radius.
 */
using System.Windows;
using System.Windows.Media;
using TorsaRo.WPF.Library.Models;
using Shape = System.Windows.Shapes.Shape;

namespace TorsaRo.WPF.Library.Shapes.Loads;

public class MomentLoadShape : LoadShape
{
    static readonly double _Radius = 0.4;
    static readonly double _ArrowSize = 0.1;

    private Coordinate CanvasCoordinate { get; }
    private double RelativeWeight { get; }
    private bool Inverse { get; }

    public MomentLoadShape(Coordinate canvasCoordinate, double weight, double size, int rotation = 0) : base(size)
    {
        CanvasCoordinate = canvasCoordinate;

        // Only the magnitude sizes the arc. The sign decides whether the arrowhead sits on the
        // left or the right end.
        if (weight < 0)
        {
            weight = -weight;
            Inverse = true;
        }
        RelativeWeight = weight;
        RotateFigure(CanvasCoordinate, rotation);
    }

    protected override Geometry DefiningGeometry => GenerateGeometry();

    private Geometry GenerateGeometry()
    {
        StreamGeometry streamGeometry = new StreamGeometry();
        // The using declaration closes the context at method exit, which finalizes the stream
        // geometry.
        using var geometryContext = streamGeometry.Open();
        const double _ArrowRotation = Math.PI / 3;
        var (dx, dy) = (Math.Sin(_ArrowRotation), Math.Cos(_ArrowRotation));
        if (Inverse is false)
        {
            // The arc runs from the left end to the right end along the small arc of the circle.
            // In this branch both arrowhead lines start at the left end: one slants right by 60°
            // and one goes straight up.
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
            // The inverse branch draws the same arc but mirrors the arrowhead onto the right end.
            geometryContext.BeginFigure(new Point(CanvasCoordinate.X + GetLineSize(), GetYLine()), false, false);
            geometryContext.LineTo(new Point(CanvasCoordinate.X + GetLineSize() - GetArrowSize() * dx, GetYLine() - GetArrowSize() * dy), true, true);
            geometryContext.BeginFigure(new Point(CanvasCoordinate.X + GetLineSize(), GetYLine()), false, false);
            geometryContext.LineTo(new Point(CanvasCoordinate.X + GetLineSize(), GetYLine() - GetArrowSize()), true, true);
        }

        return streamGeometry;
    }

    /// <summary>
    /// With Size 40 and weight 1, the radius is 40 × 1.2 × 0.4 = 19.2 and the arc ends sit 17.28
    /// above the point. The arrowhead is 40 × 1.5 × 0.1 = 6, and GetHeight returns 29.76.
    /// </summary>
    private double GetCircleRadius() => Size * (RelativeWeight + 0.2) * _Radius;
    private double GetYLine() => CanvasCoordinate.Y - GetCircleRadius() * 0.9;

    private double GetArrowSize() => Size * (RelativeWeight + 0.5) * _ArrowSize;
    /// <summary>
    /// cos 20° ≈ 0.94, so the arc ends lie about 0.94 × radius to either side of the point.
    /// </summary>
    private double GetLineSize() => Math.Cos(20 * (Math.PI / 180)) * GetCircleRadius();

    public override double GetHeight()
    {
        return GetCircleRadius() * 1.55;
    }
}
