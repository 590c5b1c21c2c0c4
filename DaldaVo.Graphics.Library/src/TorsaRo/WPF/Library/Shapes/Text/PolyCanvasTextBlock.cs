/*
 * A TextBlock that also records the point it labels and, when placed above or below it, which of
 * the two sides was used.
 */
using System.Windows;
using System.Windows.Controls;
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;

namespace TorsaRo.WPF.Library.Shapes.Text;
public class PolyCanvasTextBlock : TextBlock
{
    public Coordinate FocusCoordinate { get; set; }
    public bool? IsOnTop { get; set; }
    public Size GetSize()
    {
        return GeometryHelpers.MeasureString(this);
    }
}
