/*
 * Draws a force reaction as a straight shaft with a triangular arrowhead, pointing one way or the
 * other by the sign of the weight and labelled by a text block. Unlike the moment shape, Weight
 * keeps its sign here, and the shaft length Weight × Size is signed too. With center set, the
 * whole figure shifts down by half its full length, so it sits centred on the anchor instead of
 * ending there. GenerateGeometry is rebuilt on each read of DefiningGeometry, and GetHeight
 * reports the full length.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TorsaRo.WPF.Library.Extensions;
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;
using TorsaRo.WPF.Library.Shapes.Loads;

namespace DaldaVo.Graphics.Library.Models.Reaction.Shapes;

public class PointReactionShape : LoadShape
{
    private static readonly double _ArrowSize = 0.2;
    private double FontSize { get; } = 15.0;

    public PointReactionShape(Coordinate canvasCoordinate, double weight,
        double size, double rotation = 0, string text = "Error, Text is Missing", bool center = false) : base(size)
    {
        ReferenceCoordinate = canvasCoordinate;
        Weight = weight;
        CenterReaction = center;
        RotateFigure(ReferenceCoordinate, rotation);
        SetBrushesAsReaction();
        // Built last because DrawText reads Weight and ReferenceCoordinate.
        TextBlock = DrawText(text, rotation);
    }

    public TextBlock TextBlock { get; }
    private Coordinate ReferenceCoordinate { get; }
    private double Weight { get; }
    private bool CenterReaction { get; }
    protected override Geometry DefiningGeometry => GenerateGeometry();

    private Geometry GenerateGeometry()
    {
        StreamGeometry geometry = new StreamGeometry();
        using (StreamGeometryContext context = geometry.Open())
        {
            // Half of arrow plus |shaft|. Size 100 and Weight 0.5 give a = 20, L = 50 and a shift
            // of 35. The positive figure then runs from the tip at Y+35 through the shaft from
            // Y+15 up to Y−35, centred on the anchor.
            var center = CenterReaction ? GetFullLength() / 2 : 0;
            // Positive weight: the arrow tip is at the anchor and the shaft rises above the
            // arrowhead base at Y − a.
            if (Weight > 0)
            {
                GeometryHelpers.AddTriangleArrow(context, ReferenceCoordinate.X, ReferenceCoordinate.Y + center, GetArrowSize(), false);

                context.BeginFigure(
                     new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y - GetArrowSize() + center),
                     false, true);
                context.LineTo(
                    new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y - GetArrowSize() - GetLineSize() + center),
                    isStroked: true,
                    isSmoothJoin: true);
            }
            else
            {
                // Zero or negative weight: LineSize is ≤ 0, so the arrow sits at Y + L, which is
                // above the anchor for negative weights. The shaft then runs from there back down
                // to the anchor. Zero weight gives a shaft of zero length.
                GeometryHelpers.AddTriangleArrow(context, ReferenceCoordinate.X, ReferenceCoordinate.Y + GetLineSize() + center, GetArrowSize(), true);

                context.BeginFigure(
                     new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y + GetLineSize() + center),
                     false, true);
                context.LineTo(
                    new Point(ReferenceCoordinate.X, ReferenceCoordinate.Y + center),
                    isStroked: true,
                    isSmoothJoin: true);
            }
        }
        return geometry;
    }

    private double GetArrowSize()
    {
        // A fixed fifth of Size, independent of the weight.
        return _ArrowSize * Size;
    }

    private double GetLineSize()
    {
        // Shaft length carries the weight's sign; GetFullLength uses its absolute value.
        return Weight * Size;
    }

    private double GetFullLength()
    {
        // Arrowhead plus absolute shaft length. Size 100 and Weight −0.5 give 20 + 50 = 70.
        return GetArrowSize() + Math.Abs(GetLineSize());
    }

    /// <summary>
    /// Same placement rules as the moment label, except that Weight may be negative here. Left uses
    /// |L − a| for non-positive weights, which equals the full length: Weight −0.5 at Size 100
    /// gives |−50 − 20| = 70. Top uses |L + a| for either sign, giving 30 for the same weight.
    /// </summary>
    private TextBlock DrawText(string text = "Error, Text is Missing", double angle = 0)
    {
        var textBlock = CreateTextBlock(text);
        var verticalTextShift = textBlock.MeasureString().Height / 1.9;
        if (angle == 0)
        {
            verticalTextShift = textBlock.MeasureString().Height;
        }
        else if (angle == 180 || angle == -180 || angle == 0)
        {
            verticalTextShift = 0;
        }

        Canvas.SetTop(textBlock, ReferenceCoordinate.Y - GetYRotation(GetLineSize() + GetArrowSize(), angle) - verticalTextShift);

        var horizontalTextShift = 0.0;
        if (angle == 180 || angle == 0 || angle == -180)
        {
            horizontalTextShift = -textBlock.MeasureString().Width / 2;
        }
        else if (angle > 180 || angle < 0)
        {
            horizontalTextShift = -textBlock.MeasureString().Width;
        }

        if (Weight > 0)
        {
            Canvas.SetLeft(textBlock, ReferenceCoordinate.X + GetXRotation(GetLineSize() + GetArrowSize(), angle) + horizontalTextShift);
        }
        else
        {
            Canvas.SetLeft(textBlock, ReferenceCoordinate.X + GetXRotation(GetLineSize() - GetArrowSize(), angle) + horizontalTextShift);
        }

        return textBlock;
    }

    private static double GetXRotation(double input, double angle)
    {
        // Horizontal component of a length at an angle in degrees. The sign of the length is
        // dropped.
        return Math.Abs(input) * Math.Sin(angle * Math.PI / 180);
    }

    private static double GetYRotation(double input, double angle)
    {
        // Vertical component, counterpart of GetXRotation. It is also taken from the absolute
        // length.
        return Math.Abs(input) * Math.Cos(angle * Math.PI / 180);
    }

    private TextBlock CreateTextBlock(string text = "Error, Text is Missing")
    {
        var textBlock = new TextBlock
        {
            Foreground = Brushes.Black
        };
        // FontSize is fixed at 15 here, so the assignment always runs.
        if (FontSize != 0)
        {
            textBlock.FontSize = FontSize;
        }

        textBlock.Text = textBlock.SetTextWithSubscript(text);
        return textBlock;
    }

    public override double GetHeight()
    {
        return GetFullLength();
    }
}
