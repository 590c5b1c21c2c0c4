/*
 * Draws a distributed load along a vertical span as a column of arrows from the upper point down
 * to the lower one. Each arrow's size comes from a weight that steps linearly between the two end
 * weights. The constructor orders the points by Y. GenerateGeometry then adds the two end arrows
 * and the intermediate ones through GeometryHelpers.AddDistributedNormalArrow, rebuilding the
 * geometry on each read of DefiningGeometry.
 */
using System.Windows;
using System.Windows.Media;
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;
using Shape = System.Windows.Shapes.Shape;

namespace TorsaRo.WPF.Library.Shapes.Loads;

public class DistributedNormalLoadShape : LoadShape
{
    static readonly double _ArrowSize = 0.5;

    private Coordinate CanvasCoordinate1 { get; }
    private Coordinate CanvasCoordinate2 { get; }
    private double RelativeWeight1 { get; }
    private double RelativeWeight2 { get; }
    private double MinDistance { get; } = 48;

    public DistributedNormalLoadShape(Coordinate firstCanvasCoordinate, Coordinate secondCanvasCoordinate, double firstWeight, double secondWeight, double size) : base(size)
    {
        // The arrows run down the canvas, so CanvasCoordinate1 is the upper point passed in, and
        // each weight stays with its own point.
        bool firstIsLower = firstCanvasCoordinate.Y >= secondCanvasCoordinate.Y;
        CanvasCoordinate2 = firstIsLower ? firstCanvasCoordinate : secondCanvasCoordinate;
        CanvasCoordinate1 = firstIsLower ? secondCanvasCoordinate : firstCanvasCoordinate;
        RelativeWeight1 = firstIsLower ? secondWeight : firstWeight;
        RelativeWeight2 = firstIsLower ? firstWeight : secondWeight;
        // This always overwrites the 48 initializer and sets the target spacing between arrows.
        MinDistance = size * 1.7;
    }

    protected override Geometry DefiningGeometry => GenerateGeometry();

    private Geometry GenerateGeometry()
    {
        StreamGeometry streamGeometry = new StreamGeometry();
        using var geometryContext = streamGeometry.Open();
        double fullLength = Math.Abs(CanvasCoordinate2.Y - CanvasCoordinate1.Y);
        // With size 40, MinDistance is 68. A 200-long span gives n = round(2.94) = 3 and an offset
        // of 50. Arrows then start at Y1, Y1 + 50 and Y1 + 100, and the last runs from Y2 − 42.5
        // to Y2, each 0.85 of the offset long.
        int additionalArrowsNumber = (int)Math.Round(fullLength / MinDistance);
        double weightStep = (RelativeWeight2 - RelativeWeight1) / (additionalArrowsNumber + 1);
        double arrowOffset = fullLength / (additionalArrowsNumber + 1);
        double weightCounter = RelativeWeight1;
        const double arrowLineOffset = 0.85;

        GeometryHelpers.AddDistributedNormalArrow(geometryContext, CanvasCoordinate1.X, CanvasCoordinate1.Y, CanvasCoordinate1.Y + arrowOffset * arrowLineOffset, GetArrowSize() * weightCounter);
        // The end arrow ends exactly on the lower point and uses RelativeWeight2 directly rather
        // than the stepped counter.
        GeometryHelpers.AddDistributedNormalArrow(geometryContext, CanvasCoordinate2.X, CanvasCoordinate2.Y - arrowOffset * arrowLineOffset, CanvasCoordinate2.Y, GetArrowSize() * RelativeWeight2);

        // The double i takes the values 1 to n − 1. When n is 0 or 1, only the two end arrows are
        // drawn.
        for (double i = 1; i < additionalArrowsNumber - 0.5; i++)
        {
            weightCounter += weightStep;
            GeometryHelpers.AddDistributedNormalArrow(geometryContext, CanvasCoordinate1.X, CanvasCoordinate1.Y + arrowOffset * i, CanvasCoordinate1.Y + arrowOffset * (i + arrowLineOffset), GetArrowSize() * weightCounter);
        }

        return streamGeometry;
    }

    /// <summary>
    /// Arrow size is Size × 0.5, multiplied by each arrow's weight at the call sites.
    /// </summary>
    private double GetArrowSize() => Size * _ArrowSize;

    public override double GetHeight()
    {
        return GetArrowSize() / 2;
    }
}
