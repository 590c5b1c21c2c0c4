/*
 * Draws a horizontally spread load: an arrow leg at each end point, a vertical line over each
 * whose length is Size times that end's weight, and a line joining the two tops. Evenly spaced
 * intermediate legs are added, and their lines reach that sloped top line. Weights are
 * interpolated linearly between the ends, and the geometry is rebuilt on each read of
 * DefiningGeometry.
 */
using System.Windows;
using System.Windows.Media;
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;
using Shape = System.Windows.Shapes.Shape;

namespace TorsaRo.WPF.Library.Shapes.Loads;

public class HorizontalDistributedLoadShape : LoadShape
{
    static readonly double _ArrowSize = 0.5;

    private Coordinate CanvasCoordinate1 { get; }
    private Coordinate CanvasCoordinate2 { get; }
    private double RelativeWeight1 { get; }
    private double RelativeWeight2 { get; }
    private double MinDistance { get; } = 48;

    public HorizontalDistributedLoadShape(Coordinate firstCanvasCoordinate, Coordinate secondCanvasCoordinate, double firstWeight, double secondWeight, double size) : base(size)
    {
        CanvasCoordinate1 = firstCanvasCoordinate;
        CanvasCoordinate2 = secondCanvasCoordinate;
        RelativeWeight1 = firstWeight;
        RelativeWeight2 = secondWeight;
        // This always replaces the 48 initializer, so arrows aim to be about 1.3 × size apart.
        MinDistance = size * 1.3;
    }

    protected override Geometry DefiningGeometry => GenerateGeometry();

    private Geometry GenerateGeometry()
    {
        StreamGeometry streamGeometry = new StreamGeometry();
        using var geometryContext = streamGeometry.Open();
        GeometryHelpers.AddNormalArrowLeg(geometryContext, CanvasCoordinate1.X, CanvasCoordinate1.Y, GetArrowSize() * RelativeWeight1);

        // Canvas Y grows downward, so subtracting the line size draws upward for a positive weight
        // and below the point for a negative one.
        geometryContext.BeginFigure(new Point(CanvasCoordinate1.X, CanvasCoordinate1.Y), false, true);
        geometryContext.LineTo(new Point(CanvasCoordinate1.X, CanvasCoordinate1.Y - GetFirstLineSize()), true, true);
        GeometryHelpers.AddNormalArrowLeg(geometryContext, CanvasCoordinate2.X, CanvasCoordinate2.Y, GetArrowSize() * RelativeWeight2);

        // All lines use the first point's Y as their base row. CanvasCoordinate2.Y is only passed
        // to the arrow helper.
        geometryContext.BeginFigure(new Point(CanvasCoordinate2.X, CanvasCoordinate1.Y), false, true);
        geometryContext.LineTo(new Point(CanvasCoordinate2.X, CanvasCoordinate1.Y - GetSecondLineSize()), true, true);
        // The top line joins the tops of the two end lines, and the intermediate lines end on it.
        geometryContext.BeginFigure(new Point(CanvasCoordinate1.X, CanvasCoordinate1.Y - GetFirstLineSize()), false, true);
        geometryContext.LineTo(new Point(CanvasCoordinate2.X, CanvasCoordinate1.Y - GetSecondLineSize()), true, true);

        // With size 40, MinDistance is 52. For X1 = 0, X2 = 200 and weights 1 and 2, n =
        // round(3.85) = 4 and the offset is 40. The end lines are 40 and 80, and lineOffset is 40
        // / 200 × 40 = 8, so the middle lines at x = 40, 80, 120 and 160 are 48, 56, 64 and 72
        // long, with weights 1.2 to 1.8.
        int additionalArrowsNumber = (int)Math.Round(Math.Abs(CanvasCoordinate2.X - CanvasCoordinate1.X) / MinDistance);
        // The offset keeps its sign, so points given right to left still step from the first point
        // toward the second.
        double arrowOffset = (CanvasCoordinate2.X - CanvasCoordinate1.X) / (additionalArrowsNumber + 1);
        // If both X values are equal this is 0/0, but n is then 0, so the loop never uses it.
        double lineOffset = (GetSecondLineSize() - GetFirstLineSize()) / (CanvasCoordinate2.X - CanvasCoordinate1.X) * arrowOffset;
        double weightStep = (RelativeWeight2 - RelativeWeight1) / (additionalArrowsNumber + 1);
        double weightCounter = RelativeWeight1;

        for (int i = 0; i < additionalArrowsNumber; i++)
        {
            weightCounter += weightStep;
            GeometryHelpers.AddNormalArrowLeg(geometryContext, CanvasCoordinate1.X + arrowOffset * (i + 1), CanvasCoordinate1.Y, GetArrowSize() * weightCounter);

            geometryContext.BeginFigure(new Point(CanvasCoordinate1.X + arrowOffset * (i + 1), CanvasCoordinate1.Y), false, true);
            geometryContext.LineTo(new Point(CanvasCoordinate1.X + arrowOffset * (i + 1), CanvasCoordinate1.Y - GetFirstLineSize() - lineOffset * (i + 1)), true, true);
        }
        return streamGeometry;
    }

    private double GetArrowSize() => Size * _ArrowSize;
    private double GetFirstLineSize() => Size * RelativeWeight1;
    private double GetSecondLineSize() => Size * RelativeWeight2;

    public override double GetHeight()
    {
        // Abs lets negative weights, drawn below the row, still report a positive height.
        return Math.Max(Math.Abs(GetFirstLineSize()), Math.Abs(GetSecondLineSize()));
    }
}
