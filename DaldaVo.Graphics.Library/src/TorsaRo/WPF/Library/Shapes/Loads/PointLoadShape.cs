/*
 * Draws a point load as a triangular arrowhead at the given point and a straight shaft whose
 * length is Size times the weight. The sign of the weight picks which side the shaft is drawn on.
 * The shape is rotated about the point at construction, and the geometry is rebuilt on each read
 * of DefiningGeometry.
 */
using System.Windows;
using System.Windows.Media;
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;
using Shape = System.Windows.Shapes.Shape;

namespace TorsaRo.WPF.Library.Shapes.Loads;

public class PointLoadShape : LoadShape
{
    static readonly double _ArrowSize = 0.2;

    private Coordinate ReferenceCoordinate { get; }
    private double Weight { get; }
    protected override Geometry DefiningGeometry => GenerateGeometry();

    public PointLoadShape(Coordinate canvasCoordinate, double weight, double size, double rotation = 0) : base(size)
    {
        ReferenceCoordinate = canvasCoordinate;
        Weight = weight;
        RotateFigure(ReferenceCoordinate, rotation);
    }

    private Geometry GenerateGeometry()
    {
        StreamGeometry streamGeometry = new StreamGeometry();
        using var geometryContext = streamGeometry.Open();
        // Size 40 and weight 1 give an arrowhead of 8 and a shaft from 8 to 48 above the point, so
        // the height is 48.
        if (Weight > 0)
        {
            GeometryHelpers.AddTriangleArrow(geometryContext, ReferenceCoordinate.X, ReferenceCoordinate.Y, GetArrowSize(), false);

            geometryContext.BeginFigure(new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y - GetArrowSize()), false, true);
            geometryContext.LineTo(new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y - GetArrowSize() - GetLineSize()), true, true);
        }
        else
        {
            // A weight of zero or below makes GetLineSize non-positive, so the arrowhead moves to
            // Y + L, above the point. It is drawn with the helper's last flag set to true, and the
            // shaft runs back down to the point. With weight 0 the shaft has zero length.
            GeometryHelpers.AddTriangleArrow(geometryContext, ReferenceCoordinate.X, ReferenceCoordinate.Y + GetLineSize(), GetArrowSize(), true);

            geometryContext.BeginFigure(new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y + GetLineSize()), false, true);
            geometryContext.LineTo(new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y), true, true);
        }

        return streamGeometry;
    }

    private double GetArrowSize() => Size * _ArrowSize;
    private double GetLineSize() => Size * Weight;

    public override double GetHeight()
    {
        // Abs gives both branches the same height for equal magnitudes. For example, weights 1 and
        // −1 at Size 40 both report 48.
        return GetArrowSize() + Math.Abs(GetLineSize());
    }
}
