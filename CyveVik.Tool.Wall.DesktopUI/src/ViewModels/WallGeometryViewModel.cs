/*
 * Shows a wall's geometry as unit-aware values for the UI. The geometry covers size, the stringer
 * offsets on each side, maximum compression, anchorage positions and whether reactions are
 * calculated. Every value's change event is funnelled into one PropertiesChangedEvent on this
 * class. CombinedStringerDistance offers the four stringer offsets as one field: it shows a single
 * value when all four agree, and writing it sets all four while raising only one change event.
 */
using CyveVik.Tool.Wall.DesktopUI.Models.V2;
using CyveVik.Tool.Wall.DesktopUI.Services;
using PolyUnits.Library;
using PolyUnits.Library.Units;

namespace CyveVik.Tool.Wall.DesktopUI.ViewModels;

public class WallGeometryViewModel
{
    public event EventHandler<EventArgs>? PropertiesChangedEvent;

    internal WallGeometryViewModel(Models.V2.Wall wallGeometry)
    {
        Width = UnitService.AxesConverter.CreateValueWithUnit(wallGeometry.Width);
        Height = UnitService.AxesConverter.CreateValueWithUnit(wallGeometry.Height);

        StringerDistanceLeft = UnitService.StringersOffsetConverter.CreateValueWithUnit(
            wallGeometry.StringerDistanceLeft
        );
        StringerDistanceTop = UnitService.StringersOffsetConverter.CreateValueWithUnit(
            wallGeometry.StringerDistanceTop
        );
        StringerDistanceRight = UnitService.StringersOffsetConverter.CreateValueWithUnit(
            wallGeometry.StringerDistanceRight
        );
        StringerDistanceBottom = UnitService.StringersOffsetConverter.CreateValueWithUnit(
            wallGeometry.StringerDistanceBottom
        );

        MaxCompression = UnitService.DistributedForceConverter.CreateValueWithUnit(
            wallGeometry.MaxCompression
        );
        XDistanceLeftAnchorage = UnitService.AxesConverter.CreateValueWithUnit(
            wallGeometry.XDistanceLeftAnchorage
        );
        XDistanceRightAnchorage = UnitService.AxesConverter.CreateValueWithUnit(
            wallGeometry.XDistanceRightAnchorage
        );
        // This goes through the property setter, which raises the event before anyone can have
        // subscribed.
        CalculateReaction = wallGeometry.CalculateReaction;

        // Every editable value reports through the same handler, so listeners only watch this
        // class.
        Width.PropertiesChangedEvent += _PropertiesChangedEvent;
        Height.PropertiesChangedEvent += _PropertiesChangedEvent;
        StringerDistanceLeft.PropertiesChangedEvent += _PropertiesChangedEvent;
        StringerDistanceTop.PropertiesChangedEvent += _PropertiesChangedEvent;
        StringerDistanceRight.PropertiesChangedEvent += _PropertiesChangedEvent;
        StringerDistanceBottom.PropertiesChangedEvent += _PropertiesChangedEvent;
        MaxCompression.PropertiesChangedEvent += _PropertiesChangedEvent;
        XDistanceLeftAnchorage.PropertiesChangedEvent += _PropertiesChangedEvent;
        XDistanceRightAnchorage.PropertiesChangedEvent += _PropertiesChangedEvent;
    }

    public ValueWithUnit<Length> Width { get; }
    public ValueWithUnit<Length> Height { get; }

    public string? CombinedStringerDistance
    {
        get
        {
            // The four offsets are compared as exact SI values, not as displayed text.
            if (
                StringerDistanceLeft.GetSIValue() == StringerDistanceTop.GetSIValue()
                && StringerDistanceLeft.GetSIValue() == StringerDistanceRight.GetSIValue()
                && StringerDistanceLeft.GetSIValue() == StringerDistanceBottom.GetSIValue()
            )
            {
                // When all four are, e.g., 0.05 m, the left value's display text stands for all of
                // them.
                return StringerDistanceLeft.Value;
            }
            else
            {
                // This literal is shown whenever any side differs from the left one.
                return "Varying";
            }
        }
        set
        {
            // Handlers are detached first, so the four assignments below raise no events of their
            // own.
            StringerDistanceLeft.PropertiesChangedEvent -= _PropertiesChangedEvent;
            StringerDistanceTop.PropertiesChangedEvent -= _PropertiesChangedEvent;
            StringerDistanceRight.PropertiesChangedEvent -= _PropertiesChangedEvent;
            StringerDistanceBottom.PropertiesChangedEvent -= _PropertiesChangedEvent;

            StringerDistanceLeft.Value = value;
            StringerDistanceTop.Value = value;
            StringerDistanceRight.Value = value;
            StringerDistanceBottom.Value = value;

            StringerDistanceLeft.PropertiesChangedEvent += _PropertiesChangedEvent;
            StringerDistanceTop.PropertiesChangedEvent += _PropertiesChangedEvent;
            StringerDistanceRight.PropertiesChangedEvent += _PropertiesChangedEvent;
            StringerDistanceBottom.PropertiesChangedEvent += _PropertiesChangedEvent;
            // One event for the whole change, instead of four.
            PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
        }
    }

    public ValueWithUnit<Length> StringerDistanceLeft { get; }
    public ValueWithUnit<Length> StringerDistanceTop { get; }
    public ValueWithUnit<Length> StringerDistanceRight { get; }
    public ValueWithUnit<Length> StringerDistanceBottom { get; }

    public bool CalculateReaction
    {
        get { return _calculateReaction; }
        set
        {
            _calculateReaction = value;
            // A plain bool has no change event of its own, so the setter raises it here.
            PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
        }
    }

    public ValueWithUnit<ForcePerUnitLength> MaxCompression { get; }

    public ValueWithUnit<Length> XDistanceLeftAnchorage { get; }
    public ValueWithUnit<Length> XDistanceRightAnchorage { get; }

    /// <summary>
    /// Backing field for CalculateReaction, first set in the constructor.
    /// </summary>
    private bool _calculateReaction;

    private void _PropertiesChangedEvent(object? sender, EventArgs e)
    {
        PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
    }
}
