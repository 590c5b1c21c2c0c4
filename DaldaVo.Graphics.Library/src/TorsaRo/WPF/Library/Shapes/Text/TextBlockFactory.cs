using System.Windows.Controls;
using System.Windows.Media;
using TorsaRo.WPF.Library.Extensions;
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;
namespace TorsaRo.WPF.Library.Shapes.Text;
/// <summary>
/// Creates labels positioned on one of four sides of a focus point with a 4 px gap, in one font
/// size and brush. Each label records its focus point. The top and below variants also set IsOnTop,
/// while the side variants leave it null. Positions are set as Canvas attached properties, but the
/// labels are only returned: adding them to a canvas is left to the caller. A null brush falls back
/// to black, and a font size of 0 leaves the TextBlock's own font size in place.
/// </summary>
public class TextBlockFactory
{
    private static readonly double _margin = 4;
    public TextBlockFactory(double fontSize = 15.0, SolidColorBrush brush = null)
    {
        FontSize = fontSize;
        Brush = brush == null ? Brushes.Black : brush;
    }
    private double FontSize { get; init; }
    private SolidColorBrush Brush { get; init; }
    public PolyCanvasTextBlock DrawRightText(Coordinate focusCoordinate, string text)
    {
        var textBlock = CreateTextBlock(text);
        // Dividing by 1.7 lifts the label slightly above vertical centring. A 20 px high label
        // starts about 11.8 above the focus Y.
        Canvas.SetTop(textBlock, focusCoordinate.Y - textBlock.MeasureString().Height / 1.7);
        Canvas.SetLeft(textBlock, focusCoordinate.X + _margin);
        textBlock.FocusCoordinate = focusCoordinate;
        return textBlock;
    }

    public PolyCanvasTextBlock DrawLeftText(Coordinate focusCoordinate, string text)
    {
        var textBlock = CreateTextBlock(text);
        Canvas.SetTop(textBlock, focusCoordinate.Y - textBlock.MeasureString().Height / 1.7);
        // The label's right edge sits 4 px left of the focus point.
        Canvas.SetLeft(textBlock, focusCoordinate.X - textBlock.MeasureString().Width - _margin);
        textBlock.FocusCoordinate = focusCoordinate;
        return textBlock;
    }

    public PolyCanvasTextBlock DrawOnTopText(Coordinate focusCoordinate, string text)
    {
        var textBlock = CreateTextBlock(text);
        // The label's bottom sits 4 px above the focus point, and it is centred horizontally.
        Canvas.SetTop(textBlock, focusCoordinate.Y - textBlock.MeasureString().Height - _margin);
        Canvas.SetLeft(textBlock, focusCoordinate.X - textBlock.MeasureString().Width / 2);
        textBlock.FocusCoordinate = focusCoordinate;
        textBlock.IsOnTop = true;
        return textBlock;
    }

    public PolyCanvasTextBlock DrawBelowText(Coordinate focusCoordinate, string text)
    {
        var textBlock = CreateTextBlock(text);
        // The label's top sits 4 px below the focus point, and it is centred horizontally.
        Canvas.SetTop(textBlock, focusCoordinate.Y + _margin);
        Canvas.SetLeft(textBlock, focusCoordinate.X - textBlock.MeasureString().Width / 2);
        textBlock.FocusCoordinate = focusCoordinate;
        textBlock.IsOnTop = false;
        return textBlock;
    }

    private PolyCanvasTextBlock CreateTextBlock(string text)
    {
        var textBlock = new PolyCanvasTextBlock
        {
            Foreground = Brush
        };
        if (FontSize != 0)
        {
            textBlock.FontSize = FontSize;
        }
        textBlock.Text = textBlock.SetTextWithSubscript(text);
        return textBlock;
    }
}
