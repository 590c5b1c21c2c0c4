/*
 * Draws a vertically spread load. It puts an arrow leg at each end point, draws a horizontal line
 * left of the first point's X whose length is Size times that end's weight, and joins the two line
 * ends. Evenly spaced intermediate legs are added down the span, and their lines reach that
 * slanted outer line. Weights step linearly between the two ends, and the geometry is rebuilt on
 * each read of DefiningGeometry.
 */
using System.Windows;
using System.Windows.Media;
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;
using Shape = System.Windows.Shapes.Shape;

namespace TorsaRo.WPF.Library.Shapes.Loads;

public class VerticalDistributedLoadShape : LoadShape
{
    static readonly double _ArrowSize = 0.5;

    private Coordinate CanvasCoordinate1 { get; }
    private Coordinate CanvasCoordinate2 { get; }
    private double RelativeWeight1 { get; }
    private double RelativeWeight2 { get; }
    private double MinDistance { get; } = 48;

    public VerticalDistributedLoadShape(Coordinate firstCanvasCoordinate, Coordinate secondCanvasCoordinate, double firstWeight, double secondWeight, double size) : base(size)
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
        GeometryHelpers.AddArrowLeg(geometryContext, CanvasCoordinate1.X, CanvasCoordinate1.Y, GetArrowSize() * RelativeWeight1);

        geometryContext.BeginFigure(new Point(CanvasCoordinate1.X, CanvasCoordinate1.Y), false, true);
        // Subtracting from X draws the line to the left for a positive weight and to the right for
        // a negative one.
        geometryContext.LineTo(new Point(CanvasCoordinate1.X - GetFirstLineSize(), CanvasCoordinate1.Y), true, true);
        GeometryHelpers.AddArrowLeg(geometryContext, CanvasCoordinate2.X, CanvasCoordinate2.Y, GetArrowSize() * RelativeWeight2);

        // All lines are anchored on the first point's X. CanvasCoordinate2.X is only passed to the
        // arrow helper.
        geometryContext.BeginFigure(new Point(CanvasCoordinate1.X, CanvasCoordinate2.Y), false, true);
        geometryContext.LineTo(new Point(CanvasCoordinate1.X - GetSecondLineSize(), CanvasCoordinate2.Y), true, true);
        // This outer line joins the free ends of the two end lines, and the intermediate lines
        // stop on it.
        geometryContext.BeginFigure(new Point(CanvasCoordinate1.X - GetFirstLineSize(), CanvasCoordinate1.Y), false, true);
        geometryContext.LineTo(new Point(CanvasCoordinate1.X - GetSecondLineSize(), CanvasCoordinate2.Y), true, true);

        // With size 40, MinDistance is 52. For Y1 = 0, Y2 = 100 and weights 1 and 0, n =
        // round(1.92) = 2 and the offset is about 33.3. The end lines are 40 and 0, and lineOffset
        // is −40 / 100 × 33.3 ≈ −13.3, so the middle lines at y ≈ 33.3 and 66.7 are about 26.7 and
        // 13.3 long, with weights of about 0.67 and 0.33.
        int additionalArrowsNumber = (int)Math.Round(Math.Abs(CanvasCoordinate2.Y - CanvasCoordinate1.Y) / MinDistance);
        double arrowOffset = (CanvasCoordinate2.Y - CanvasCoordinate1.Y) / (additionalArrowsNumber + 1);
        // If both Y values are equal this is 0/0, but n is then 0, so the loop never uses it.
        double lineOffset = (GetSecondLineSize() - GetFirstLineSize()) / (CanvasCoordinate2.Y - CanvasCoordinate1.Y) * arrowOffset;
        double weightStep = (RelativeWeight2 - RelativeWeight1) / (additionalArrowsNumber + 1);
        double weightCounter = RelativeWeight1;

        for (int i = 0; i < additionalArrowsNumber; i++)
        {
            weightCounter += weightStep;
            GeometryHelpers.AddArrowLeg(geometryContext, CanvasCoordinate1.X, CanvasCoordinate1.Y + arrowOffset * (i + 1), GetArrowSize() * weightCounter);

            geometryContext.BeginFigure(new Point(CanvasCoordinate1.X, CanvasCoordinate1.Y + arrowOffset * (i + 1)), false, true);
            geometryContext.LineTo(new Point(CanvasCoordinate1.X - GetFirstLineSize() - lineOffset * (i + 1), CanvasCoordinate1.Y + arrowOffset * (i + 1)), true, true);
        }
        return streamGeometry;
    }

    private double GetArrowSize() => Size * _ArrowSize;
    private double GetFirstLineSize() => Size * RelativeWeight1;
    private double GetSecondLineSize() => Size * RelativeWeight2;

    public override double GetHeight()
    {
        // Abs keeps the reported height positive when negative weights put the lines to the right.
        return Math.Max(Math.Abs(GetFirstLineSize()), Math.Abs(GetSecondLineSize()));
    }
}
