using System.Windows.Media;
using System.Windows.Shapes;
using TorsaRo.WPF.Library.Enums;
using TorsaRo.WPF.Library.Models;
namespace TorsaRo.WPF.Library.Shapes.Supports;

/// <summary>
/// Abstract base for support symbols. It fixes their stroke, transparent fill, reference point,
/// size and rotation, and rotates the whole drawing about the reference point through a render
/// transform. The transform changes only how the shape is drawn, not the coordinates it stores.
/// RotateAboutReferenceCoordinate therefore applies the same rotation by hand, so subclasses can
/// report points such as the reaction point where they actually appear. Each subclass supplies its
/// geometry and GetReactionPoint.
/// </summary>
public abstract class SupportShape : Shape
{
    private const double _strokeThickness = 1.2;
    private protected const double PXMarginToReaction = 5;
    private static readonly Brush _stroke = Brushes.Black;
    private static readonly Brush _fill = Brushes.Transparent;

    public abstract Coordinate GetReactionPoint();

    internal protected Coordinate ReferenceCoordinate { get; }

    private protected double Size { get; }
    internal protected double Rotation { get; }
    internal int SupportHashCode { get; private set; }

    internal void SetSupportHashCode(int supportHashCode)
    {
        SupportHashCode = supportHashCode;
    }

    /// <summary>
    /// Rotates by Rotation degrees about the reference point in y-down canvas space, matching the
    /// render transform. At 90°, a point 10 px right of the reference maps to 10 px below it.
    /// </summary>
    private protected Coordinate RotateAboutReferenceCoordinate(Coordinate coordinate)
    {
        var sinAngle = Math.Sin(Rotation * (Math.PI / 180));
        var cosAngle = Math.Cos(Rotation * (Math.PI / 180));
        var centerY = ReferenceCoordinate.Y;
        var centerX = ReferenceCoordinate.X;
        var deltaY = coordinate.Y - centerY;
        var deltaX = coordinate.X - centerX;
        var outY = deltaY * cosAngle + deltaX * sinAngle + centerY;
        var outX = deltaX * cosAngle - deltaY * sinAngle + centerX;
        return new Coordinate(outX, outY);
    }

    /// <summary>
    /// The start of a member takes 0° and the end takes 180°. Any other value throws.
    /// </summary>
    protected static double GetRotation(PositionType positionType) => positionType switch
    {
        PositionType.Start => 0,
        PositionType.End => 180,
        _ => throw new Exception($"Unknown positionType - {positionType}")
    };

    protected SupportShape(Coordinate referenceCoordinate, double size, double rotation = 0)
    {
        ReferenceCoordinate = referenceCoordinate;
        Size = size;
        Rotation = rotation;
        StrokeThickness = _strokeThickness;
        Stroke = _stroke;
        Fill = _fill;
        RenderTransform = new RotateTransform(rotation, ReferenceCoordinate.X, ReferenceCoordinate.Y);
    }
}
