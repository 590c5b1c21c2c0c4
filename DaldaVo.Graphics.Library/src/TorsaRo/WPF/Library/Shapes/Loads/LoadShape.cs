/*
 * Base for all load shapes. It stores the Size scale, sets a red stroke and fill with thickness
 * 1.1 at construction, offers a blue reaction look, and declares the GetHeight hook that derived
 * shapes implement.
 */
using System.Windows;
using System.Windows.Media;
using TorsaRo.WPF.Library.Models;
using Shape = System.Windows.Shapes.Shape;

namespace TorsaRo.WPF.Library.Shapes.Loads;

public abstract class LoadShape : Shape
{
    static readonly double _strokeThickness = 1.1;
    static readonly Brush _stroke = Brushes.Red;
    static readonly Brush _fill = Brushes.Red;

    protected LoadShape(double size)
    {
        Size = size;
        SetBrushes();
    }

    /// <summary>
    /// Visible only to derived classes in this assembly, which multiply it into every dimension.
    /// </summary>
    private protected double Size { get; }

    internal void SetBrushesAsReaction()
    {
        Stroke = Brushes.Blue;
        Fill = Brushes.Blue;
    }

    private void SetBrushes()
    {
        StrokeThickness = _strokeThickness;
        Stroke = _stroke;
        Fill = _fill;
    }

    protected void RotateFigure(Coordinate referenceCoordinate, double rotation)
    {
        // The rotation is in degrees about the given point. It replaces any earlier
        // RenderTransform rather than adding to it.
        RenderTransform = new RotateTransform(rotation, referenceCoordinate.X, referenceCoordinate.Y);
        InvalidateVisual();
    }

    public abstract double GetHeight();
}
