using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TorsaRo.WPF.Library.Helpers;

/// <summary>
/// Figures that the load, support and text shapes draw into a StreamGeometryContext. Canvas Y runs
/// downward; every figure is placed by the given position and scaled by the given size.
/// </summary>
public static class GeometryHelpers
{
    private static readonly double _equalLegHalfWidthRatio = 1 / Math.Tan(Math.PI / 3);
    private const int _springTeeth = 4;
    private const int _spiralTurns = 2;
    private const int _spiralPointsPerTurn = 24;

    /// <summary>
    /// Filled triangular arrowhead with its tip at (x, y); it points down (base size above the
    /// tip) or, inverted, up (base size below the tip).
    /// </summary>
    public static void AddTriangleArrow(StreamGeometryContext context, double x, double y, double size, bool inverted)
    {
        var baseY = inverted ? y + size : y - size;
        AddPolygon(context, new Point(x, y), new Point(x + size / 2, baseY), new Point(x - size / 2, baseY));
    }

    /// <summary>
    /// Open arrowhead with its tip at (x, y) on a horizontal member and its legs size above it; a
    /// negative size puts the legs below, pointing up.
    /// </summary>
    public static void AddNormalArrowLeg(StreamGeometryContext context, double x, double y, double size)
    {
        AddPolyline(context, new Point(x - size / 2, y - size), new Point(x, y), new Point(x + size / 2, y - size));
    }

    /// <summary>
    /// Open arrowhead with its tip at (x, y) on a vertical member and its legs size to the left of
    /// it; a negative size puts the legs to the right, pointing left.
    /// </summary>
    public static void AddArrowLeg(StreamGeometryContext context, double x, double y, double size)
    {
        AddPolyline(context, new Point(x - size, y - size / 2), new Point(x, y), new Point(x - size, y + size / 2));
    }

    /// <summary>
    /// Arrow along x from y1 to y2 with an open head of the given size at y2; a negative size puts
    /// the head at y1, pointing back.
    /// </summary>
    public static void AddDistributedNormalArrow(StreamGeometryContext context, double x, double y1, double y2, double size)
    {
        AddVerticalLine(context, x, y1, y2);
        var tipY = size >= 0 ? y2 : y1;
        AddPolyline(context, new Point(x - Math.Abs(size) / 2, tipY - size), new Point(x, tipY), new Point(x + Math.Abs(size) / 2, tipY - size));
    }

    /// <summary>
    /// Circle centred on (x, y).
    /// </summary>
    public static void AddCircleRound(StreamGeometryContext context, double x, double y, double diameter)
    {
        var radius = diameter / 2;
        var arcSize = new Size(Math.Abs(radius), Math.Abs(radius));
        context.BeginFigure(new Point(x - radius, y), true, true);
        context.ArcTo(new Point(x + radius, y), arcSize, 0, false, SweepDirection.Clockwise, true, true);
        context.ArcTo(new Point(x - radius, y), arcSize, 0, false, SweepDirection.Clockwise, true, true);
    }

    public static void AddHorizontalLine(StreamGeometryContext context, double x1, double x2, double y)
    {
        AddPolyline(context, new Point(x1, y), new Point(x2, y));
    }

    public static void AddVerticalLine(StreamGeometryContext context, double x, double y1, double y2)
    {
        AddPolyline(context, new Point(x, y1), new Point(x, y2));
    }

    /// <summary>
    /// Rectangle hanging from (x, y): top edge centred on x, width wide and height high.
    /// </summary>
    public static void AddRectangle(StreamGeometryContext context, double x, double y, double height, double width)
    {
        var halfWidth = width / 2;
        AddPolygon(context, new Point(x - halfWidth, y), new Point(x + halfWidth, y),
            new Point(x + halfWidth, y + height), new Point(x - halfWidth, y + height));
    }

    /// <summary>
    /// AddRectangle with an arrow of the given size pointing left out of the middle of its left
    /// edge; its tip lies arrowSize left of that edge.
    /// </summary>
    public static void AddRectangleLeftArrow(StreamGeometryContext context, double x, double y, double height, double width, double arrowSize)
    {
        AddRectangle(context, x, y, height, width);
        var middleY = y + height / 2;
        var tipX = x - width / 2 - arrowSize;
        AddHorizontalLine(context, x - width / 2, tipX, middleY);
        AddPolyline(context, new Point(tipX + arrowSize, middleY - arrowSize / 2), new Point(tipX, middleY), new Point(tipX + arrowSize, middleY + arrowSize / 2));
    }

    /// <summary>
    /// Spring running down from (x, y) to (x, y + size); the figure ends at its lower end.
    /// </summary>
    public static void AddSpring(StreamGeometryContext context, double x, double y, double size)
    {
        AddSpringAlong(context, new Point(x, y), new Vector(0, 1), size);
    }

    /// <summary>
    /// Spring running left from (x, y) to (x − size, y); the figure ends at its far end.
    /// </summary>
    public static void AddSpringToLeft(StreamGeometryContext context, double x, double y, double size)
    {
        AddSpringAlong(context, new Point(x, y), new Vector(-1, 0), size);
    }

    /// <summary>
    /// Spring running right from (x, y) to (x + size, y); the figure ends at its far end.
    /// </summary>
    public static void AddSpringToRight(StreamGeometryContext context, double x, double y, double size)
    {
        AddSpringAlong(context, new Point(x, y), new Vector(1, 0), size);
    }

    /// <summary>
    /// Rotational spring: a spiral of width size wound out from (x, y), leaving downward to
    /// (x, y + 1.25 · size), where the shapes join the rest of the support.
    /// </summary>
    public static void AddSpiral(StreamGeometryContext context, double x, double y, double size)
    {
        AddSpiralAlong(context, new Point(x, y), size, Math.PI / 2, new Vector(0, 1.25 * size));
    }

    /// <summary>
    /// Spiral like AddSpiral, leaving to the right and ending at (x + size, y).
    /// </summary>
    public static void AddSpiralToRight(StreamGeometryContext context, double x, double y, double size)
    {
        AddSpiralAlong(context, new Point(x, y), size, 0, new Vector(size, 0));
    }

    /// <summary>
    /// Square of side size hanging from the middle of its top edge at (x, y).
    /// </summary>
    public static void AddSquare(StreamGeometryContext context, double x, double y, double size)
    {
        AddRectangle(context, x, y, size, size);
    }

    /// <summary>
    /// Block of height size hanging from (x, y), as wide as the equal-leg triangle of that height.
    /// </summary>
    public static void AddSquareEqualLeg(StreamGeometryContext context, double x, double y, double size)
    {
        AddRectangle(context, x, y, size, 2 * size * _equalLegHalfWidthRatio);
    }

    /// <summary>
    /// Equilateral triangle with its apex at (x, y) and its base size below.
    /// </summary>
    public static void AddTriangleEqualLeg(StreamGeometryContext context, double x, double y, double size)
    {
        var halfWidth = size * _equalLegHalfWidthRatio;
        AddPolygon(context, new Point(x, y), new Point(x + halfWidth, y + size), new Point(x - halfWidth, y + size));
    }

    /// <summary>
    /// House-shaped pentagon of width and height size with its apex at (x, y).
    /// </summary>
    public static void AddPentagon(StreamGeometryContext context, double x, double y, double size)
    {
        var halfWidth = size / 2;
        AddPolygon(context, new Point(x, y), new Point(x + halfWidth, y + size / 4), new Point(x + halfWidth, y + size),
            new Point(x - halfWidth, y + size), new Point(x - halfWidth, y + size / 4));
    }

    /// <summary>
    /// Ground line from x1 to x2 at y, hatched with numberOfLines strokes of lineHeight below it
    /// (above it for a negative lineHeight); an odd count puts a stroke at the middle.
    /// </summary>
    public static void AddSupportLine(StreamGeometryContext context, double x1, double x2, double y, double lineHeight, int numberOfLines)
    {
        AddHorizontalLine(context, x1, x2, y);
        foreach (var x in Spread(x1, x2, numberOfLines))
        {
            AddPolyline(context, new Point(x, y), new Point(x - Math.Abs(lineHeight), y + lineHeight));
        }
    }

    /// <summary>
    /// AddSupportLine with the strokes slanted the other way: each runs from the line to
    /// (x + |lineHeight|, y + lineHeight), on the same side as AddSupportLine's.
    /// </summary>
    public static void AddSupportLineNegative(StreamGeometryContext context, double x1, double x2, double y, double lineHeight, int numberOfLines)
    {
        AddHorizontalLine(context, x1, x2, y);
        foreach (var x in Spread(x1, x2, numberOfLines))
        {
            AddPolyline(context, new Point(x, y), new Point(x + Math.Abs(lineHeight), y + lineHeight));
        }
    }

    /// <summary>
    /// Vertical ground line from y1 to y2 at x, hatched to the right (to the left for a negative
    /// lineHeight).
    /// </summary>
    public static void AddSupportLineVertical(StreamGeometryContext context, double x, double y1, double y2, double lineHeight, int numberOfLines)
    {
        AddVerticalLine(context, x, y1, y2);
        foreach (var y in Spread(y1, y2, numberOfLines))
        {
            AddPolyline(context, new Point(x, y), new Point(x + lineHeight, y + Math.Abs(lineHeight)));
        }
    }

    /// <summary>
    /// Width and height of the TextBlock's text in its font, as it is rendered.
    /// </summary>
    public static Size MeasureString(TextBlock textBlock)
    {
        var formattedText = new FormattedText(
            textBlock.Text ?? string.Empty,
            CultureInfo.CurrentCulture,
            textBlock.FlowDirection,
            new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch),
            textBlock.FontSize,
            Brushes.Black,
            VisualTreeHelper.GetDpi(textBlock).PixelsPerDip);
        return new Size(formattedText.WidthIncludingTrailingWhitespace, formattedText.Height);
    }

    private static IEnumerable<double> Spread(double from, double to, int count)
    {
        if (count == 1)
        {
            yield return (from + to) / 2;
            yield break;
        }
        for (var i = 0; i < count; i++)
        {
            yield return from + (to - from) * i / (count - 1);
        }
    }

    /// <summary>
    /// Straight lead, zigzag and straight lead along direction; the zigzag is a fifth of the
    /// length wide on each side.
    /// </summary>
    private static void AddSpringAlong(StreamGeometryContext context, Point start, Vector direction, double length)
    {
        var side = new Vector(-direction.Y, direction.X) * (length / 5);
        var lead = length / 6;
        var step = (length - 2 * lead) / (2 * _springTeeth);
        var points = new List<Point> { start + direction * lead };
        for (var i = 0; i < 2 * _springTeeth; i++)
        {
            points.Add(start + direction * (lead + step * (i + 0.5)) + (i % 2 == 0 ? side : -side));
        }
        points.Add(start + direction * (length - lead));
        points.Add(start + direction * length);
        context.BeginFigure(start, false, false);
        context.PolyLineTo(points, true, true);
    }

    /// <summary>
    /// Archimedean spiral from the centre out to radius size / 2, ending at angle endAngle
    /// (clockwise on screen from +X), then a straight tail to centre + tail.
    /// </summary>
    private static void AddSpiralAlong(StreamGeometryContext context, Point centre, double size, double endAngle, Vector tail)
    {
        var totalAngle = 2 * Math.PI * _spiralTurns;
        var count = _spiralTurns * _spiralPointsPerTurn;
        var points = new List<Point>();
        for (var i = 1; i <= count; i++)
        {
            var angle = totalAngle * i / count;
            var radius = size / 2 * i / count;
            var direction = endAngle - totalAngle + angle;
            points.Add(new Point(centre.X + radius * Math.Cos(direction), centre.Y + radius * Math.Sin(direction)));
        }
        points.Add(centre + tail);
        context.BeginFigure(centre, false, false);
        context.PolyLineTo(points, true, true);
    }

    private static void AddPolyline(StreamGeometryContext context, Point start, params Point[] points)
    {
        context.BeginFigure(start, false, false);
        context.PolyLineTo(points, true, true);
    }

    private static void AddPolygon(StreamGeometryContext context, Point start, params Point[] points)
    {
        context.BeginFigure(start, true, true);
        context.PolyLineTo(points, true, true);
    }
}
