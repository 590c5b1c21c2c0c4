/*
 * Draws a black circle at a point and places a text label beside it, on whichever side faces the
 * middle of the canvas. The circle size follows the font size: twice the font, or 22 when the font
 * size is 0. Labels are not part of the shape's geometry. Each draw call builds a separate text
 * block, positions it and adds it to the caller's canvas, so repeated calls add repeated labels.
 * DrawText only chooses between DrawTextLeft and DrawTextRight, which callers may also use
 * directly.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using TorsaRo.WPF.Library.Extensions;
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;
namespace DaldaVo.Graphics.Library.Models.SectionalForces.Shapes;

public class SectionalForcesDescription : Shape
{
    public SectionalForcesDescription(Coordinate canvasCoordinate, double fontSize = 15.0)
    {
        CanvasCoordinate = canvasCoordinate;
        FontSize = fontSize;
        Default();
    }

    private Coordinate CanvasCoordinate { get; }
    private double FontSize { get; }
    protected override Geometry DefiningGeometry => GenerateGeometry();

    /// <summary>
    /// Picks the side away from the nearer canvas edge: a point on the right half gets its text to
    /// the left of the circle, otherwise to the right. Uses ActualWidth, so the canvas must already
    /// be laid out.
    /// </summary>
    public void DrawText(Canvas canvas, string text = "Error, Text is Missing")
    {
        if (CanvasCoordinate.X >= canvas.ActualWidth / 2)
        {
            DrawTextLeft(canvas, text);
            return;
        }
        DrawTextRight(canvas, text);
    }

    /// <summary>
    /// The label's right edge sits 5 px left of the centre X, and it is vertically centred on the
    /// centre Y.
    /// </summary>
    public void DrawTextLeft(Canvas canvas, string text = "Error, Text is Missing")
    {
        var textBlock = CreateTextBlock(text);
        Canvas.SetTop(textBlock, CanvasCoordinate.Y - textBlock.MeasureString().Height / 2);
        Canvas.SetLeft(textBlock, CanvasCoordinate.X - textBlock.MeasureString().Width - 5);
        canvas.Children.Add(textBlock);
    }
    /// <summary>
    /// The label's left edge sits 5 px right of the centre X, and it is vertically centred like the
    /// left variant.
    /// </summary>
    public void DrawTextRight(Canvas canvas, string text = "Error, Text is Missing")
    {
        var textBlock = CreateTextBlock(text);
        Canvas.SetTop(textBlock, CanvasCoordinate.Y - textBlock.MeasureString().Height / 2);
        Canvas.SetLeft(textBlock, CanvasCoordinate.X + 5);
        canvas.Children.Add(textBlock);
    }

    private TextBlock CreateTextBlock(string text = "Error, Text is Missing")
    {
        var textBlock = new TextBlock
        {
            Foreground = Brushes.Black
        };
        // The FontSize property stays untouched when the stored size is 0.
        if (FontSize != 0)
        {
            textBlock.FontSize = FontSize;
        }

        textBlock.Text = textBlock.SetTextWithSubscript(text);
        return textBlock;
    }

    private Geometry GenerateGeometry()
    {
        StreamGeometry geometry = new StreamGeometry();
        using (StreamGeometryContext context = geometry.Open())
        {
            GeometryHelpers.AddCircleRound(context, CanvasCoordinate.X, CanvasCoordinate.Y, GetSize());
        }
        return geometry;
    }

    private double GetSize()
    {
        // Font 15 gives 30.
        if (FontSize != 0)
        {
            return FontSize * 2;
        }
        return 22;
    }

    private void Default()
    {
        StrokeThickness = 1.1;
        Stroke = Brushes.Black;
    }
}
