/*
 * Draws a black circle at a point and, on request, a text label that starts at the circle's
 * centre. The circle size comes from the font size, so label and circle scale together. The label
 * is not part of the shape's geometry: DrawText builds a separate text block and adds it straight
 * to the caller's canvas.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using TorsaRo.WPF.Library.Extensions;
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;
namespace DaldaVo.Graphics.Library.Models.Reaction.Shapes;
public class ReactionDescription : Shape
{
    public ReactionDescription(Coordinate canvasCoordinate, double fontSize = 15.0)
    {
        CanvasCoordinate = canvasCoordinate;
        FontSize = fontSize;
        Default();
    }
    private Coordinate CanvasCoordinate { get; }
    private double FontSize { get; }
    protected override Geometry DefiningGeometry => GenerateGeometry();
    /// <summary>
    /// Puts the label's left edge at the centre X, vertically centred on the centre Y, and adds it
    /// to the given canvas. Each call adds another block.
    /// </summary>
    public void DrawText(Canvas canvas, string text = "Error, Text is Missing")
    {
        var textBlock = CreateTextBlock(text);
        Canvas.SetTop(textBlock, CanvasCoordinate.Y - textBlock.MeasureString().Height / 2);
        Canvas.SetLeft(textBlock, CanvasCoordinate.X);
        canvas.Children.Add(textBlock);
    }
    private TextBlock CreateTextBlock(string text = "Error, Text is Missing")
    {
        var textBlock = new TextBlock
        {
            Foreground = Brushes.Black
        };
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
            // GetSize is passed to AddCircleRound together with the stored point.
            GeometryHelpers.AddCircleRound(context, CanvasCoordinate.X, CanvasCoordinate.Y, GetSize());
        }
        return geometry;
    }
    private double GetSize()
    {
        // Font 15 gives 30. A font size of 0 falls back to 22.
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
