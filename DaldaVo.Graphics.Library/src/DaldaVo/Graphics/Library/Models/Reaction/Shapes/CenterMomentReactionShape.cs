/*
 * Draws a moment reaction as a circular arc with one arrowhead, sized by a weight and labelled by
 * a text block placed beside it. The constructor fixes the anchor, passes the rotation to the base
 * class, folds a negative weight into the Inverse flag and only then builds the label, so the
 * geometry and label helpers always read a non-negative Weight. GenerateGeometry rebuilds the
 * figure from the sizing helpers on each read of DefiningGeometry. The arc is the same for both
 * signs; only the end carrying the arrowhead changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TorsaRo.WPF.Library.Extensions;
using TorsaRo.WPF.Library.Helpers;
using TorsaRo.WPF.Library.Models;
using TorsaRo.WPF.Library.Shapes.Loads;

namespace DaldaVo.Graphics.Library.Models.Reaction.Shapes;

public class CenterMomentReactionShape : LoadShape
{
    /// <summary>
    /// Scales the arc radius, and is reused in GetYLine as the fraction of that radius by which the
    /// chord is lifted above the anchor.
    /// </summary>
    private static readonly double _Radius = 0.4;
    private static readonly double _ArrowSize = 0.1;
    /// <summary>
    /// Added to the weight so the arc and arrowhead keep a size at zero weight: Weight 0 and Size
    /// 100 give a radius of 100 × 0.2 × 0.4 = 8 instead of 0.
    /// </summary>
    private static readonly double _MinWeight = 0.2;
    private double FontSize { get; } = 15.0;

    public CenterMomentReactionShape(Coordinate canvasCoordinate, double weight,
        double size, double rotation = 0, string text = "Error, Text is Missing") : base(size)
    {
        CanvasCoordinate = canvasCoordinate;
        RotateFigure(canvasCoordinate, rotation);
        // Only the magnitude is stored; the sign survives as Inverse, so Weight is never negative
        // afterwards.
        if (weight < 0)
        {
            weight = -weight;
            Inverse = true;
        }
        Weight = weight;
        SetBrushesAsReaction();
        // Runs last because DrawText reaches Weight and CanvasCoordinate through the sizing
        // helpers, and Weight must already hold its final non-negative value.
        TextBlock = DrawText(text, rotation);
    }

    public TextBlock TextBlock { get; }
    public Coordinate CanvasCoordinate { get; }
    private bool Inverse { get; }

    internal double Weight { get; }
    protected override Geometry DefiningGeometry => GenerateGeometry();

    private Geometry GenerateGeometry()
    {
        StreamGeometry geometry = new StreamGeometry();
        using (StreamGeometryContext context = geometry.Open())
        {
            // Each arrowhead has two barbs: one slanted at 60° (a·sin60 across, a·cos60 up) and
            // one straight up by a. For a = 22 the slanted barb ends about 19.1 across and 11 up.
            var arrowAngle = Math.PI / 3;
            var sinAngle = Math.Sin(arrowAngle);
            var cosAngle = Math.Cos(arrowAngle);
            // Not inverse: the arrowhead sits at the left chord end, and its slanted barb points
            // right.
            if (!Inverse)
            {
                //arc
                context.BeginFigure(
                    new Point(CanvasCoordinate.X - GetLineSize(), GetYLine()),
                    false, false);
                // Minor arc (isLargeArc false) between the chord ends at ±LineSize. LineSize is
                // r·cos20°, so the arc spans 140° of the circle. On WPF's y-down canvas a
                // clockwise sweep from left to right passes over the top, so the arc bulges
                // upward.
                context.ArcTo(
                    new Point(CanvasCoordinate.X + GetLineSize(), GetYLine()),
                    new Size(GetCircleRadius(), GetCircleRadius()),
                    0,
                    false,
                    SweepDirection.Clockwise,
                    isStroked: true,
                    isSmoothJoin: true);

                //leftArrow
                context.BeginFigure(
                     new Point(CanvasCoordinate.X - GetLineSize(), GetYLine()),
                     false, false);
                context.LineTo(
                    new Point(CanvasCoordinate.X - GetLineSize() + (GetArrowSize() * sinAngle),
                              GetYLine() - (GetArrowSize() * cosAngle)),
                    isStroked: true,
                    isSmoothJoin: true);

                context.BeginFigure(
                     new Point(CanvasCoordinate.X - GetLineSize(), GetYLine()),
                     false, false);
                context.LineTo(
                    new Point(CanvasCoordinate.X - GetLineSize(), GetYLine() - GetArrowSize()),
                    isStroked: true,
                    isSmoothJoin: true);
            }
            else //inverse
            {
                //arc
                context.BeginFigure(
                    new Point(CanvasCoordinate.X - GetLineSize(), GetYLine()),
                    false, false);
                context.ArcTo(
                          new Point(CanvasCoordinate.X + GetLineSize(), GetYLine()),
                          new Size(GetCircleRadius(), GetCircleRadius()),
                          0,
                          false,
                          SweepDirection.Clockwise,
                          isStroked: true,
                          isSmoothJoin: true);

                //rightArrow

                context.BeginFigure(
                     new Point(CanvasCoordinate.X + GetLineSize(), GetYLine()),
                     false, false);
                // Inverse: the barbs are mirrored at the right chord end, and the slanted one
                // points left.
                context.LineTo(
                    new Point(CanvasCoordinate.X + GetLineSize() - (GetArrowSize() * sinAngle),
                              GetYLine() - (GetArrowSize() * cosAngle)),
                    isStroked: true,
                    isSmoothJoin: true);

                context.BeginFigure(
                     new Point(CanvasCoordinate.X + GetLineSize(), GetYLine()),
                     false, false);
                context.LineTo(
                    new Point(CanvasCoordinate.X + GetLineSize(), GetYLine() - GetArrowSize()),
                    isStroked: true,
                    isSmoothJoin: true);
            }
        }
        return geometry;
    }

    /// <summary>
    /// r = Size × (Weight + 0.2) × 0.4. For example, Size 100 and Weight 1 give 48.
    /// </summary>
    public double GetCircleRadius()
    {
        return Size * (Weight + _MinWeight) * _Radius;
    }

    public double GetYLine()
    {
        // Chord height is the anchor Y minus 0.4·r, so r = 48 puts the chord 19.2 above the
        // anchor.
        return CanvasCoordinate.Y - GetCircleRadius() * _Radius;
    }

    public double GetArrowSize()
    {
        // The arrowhead grows with twice the weight, unlike the radius: Size 100 and Weight 1 give
        // 100 × 2.2 × 0.1 = 22.
        return Size * (Weight * 2 + _MinWeight) * _ArrowSize;
    }

    public double GetLineSize()
    {
        // Half the chord length, r·cos(π/9) = r·cos20°. With r = 48 this is about 45.1.
        return Math.Cos(Math.PI / 9) * GetCircleRadius();
    }

    public override double GetHeight()
    {
        // The arc radius is reported as the figure's height.
        return GetCircleRadius();
    }

    /// <summary>
    /// Places the label |LineSize ± ArrowSize| from the anchor along the rotation angle in degrees:
    /// 0 is straight up (Y minus the cosine term) and 90 is to the right. At 0 the label is centred
    /// and lifted by its full height. At ±180 it is centred with no lift. Other angles lift it by
    /// height/1.9 and align its left edge for 0–180, or its right edge beyond that range. Example:
    /// Size 100, Weight 1, angle 90 gives a left edge about 45.1 + 22 ≈ 67 right of the anchor.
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

        Canvas.SetTop(textBlock, CanvasCoordinate.Y - GetYRotation(GetLineSize() + GetArrowSize(), angle) - verticalTextShift);

        var horizontalTextShift = 0.0;
        if (angle == 180 || angle == 0 || angle == -180)
        {
            horizontalTextShift = -textBlock.MeasureString().Width / 2;
        }
        else if (angle > 180 || angle < 0)
        {
            horizontalTextShift = -textBlock.MeasureString().Width;
        }

        // Weight is non-negative after the constructor, so the else branch runs only for zero
        // weight.
        if (Weight > 0)
        {
            Canvas.SetLeft(textBlock, CanvasCoordinate.X + GetXRotation(GetLineSize() + GetArrowSize(), angle) + horizontalTextShift);
        }
        else
        {
            Canvas.SetLeft(textBlock, CanvasCoordinate.X + GetXRotation(GetLineSize() - GetArrowSize(), angle) + horizontalTextShift);
        }

        return textBlock;
    }

    /// <summary>
    /// Horizontal component of a length at an angle in degrees. The length's sign is dropped, so
    /// only the angle sets the side.
    /// </summary>
    private static double GetXRotation(double input, double angle)
    {
        return Math.Abs(input) * Math.Sin(angle * Math.PI / 180);
    }

    /// <summary>
    /// Vertical component, counterpart of GetXRotation. It is also taken from the absolute length.
    /// </summary>
    private static double GetYRotation(double input, double angle)
    {
        return Math.Abs(input) * Math.Cos(angle * Math.PI / 180);
    }

    private TextBlock CreateTextBlock(string text = "Error, Text is Missing")
    {
        var textBlock = new TextBlock
        {
            Foreground = Brushes.Black
        };
        // FontSize is fixed at 15 in this class, so the assignment always runs here.
        if (FontSize != 0)
        {
            textBlock.FontSize = FontSize;
        }

        textBlock.Text = textBlock.SetTextWithSubscript(text);
        return textBlock;
    }
}
