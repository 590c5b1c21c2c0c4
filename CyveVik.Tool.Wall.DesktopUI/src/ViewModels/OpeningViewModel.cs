/*
 * Edits one opening bounded by X1, X2, Y1 and Y2, with a stringer distance for each of its four
 * sides. Each value is a unit-aware value created by UnitService's axes or stringer-offset
 * converter. A change to any of the eight values is re-raised as this view model's
 * PropertiesChangedEvent. GetOpening builds a new Opening from their current SI values, and
 * CombinedStringerDistance lets one text field show and set all four side distances at once.
 */
using PolyUnits.Library;
using PolyUnits.Library.Units;
using CyveVik.Tool.Wall.DesktopUI.Services;
using System;
using CyveVik.Tool.Wall.DesktopUI.Models.V2;

namespace CyveVik.Tool.Wall.DesktopUI.ViewModels;

internal class OpeningViewModel
{
    /// <summary>
    /// A new opening starts from Opening's defaults and is marked valid without any check.
    /// </summary>
    public OpeningViewModel() : this(new Opening(), true) { }

    internal OpeningViewModel(Opening opening, bool isValid)
    {
        X1 = UnitService.AxesConverter.CreateValueWithUnit(opening.X1);
        X2 = UnitService.AxesConverter.CreateValueWithUnit(opening.X2);
        Y1 = UnitService.AxesConverter.CreateValueWithUnit(opening.Y1);
        Y2 = UnitService.AxesConverter.CreateValueWithUnit(opening.Y2);

        StringerDistanceLeft = UnitService.StringersOffsetConverter.CreateValueWithUnit(opening.StringerDistanceLeft);
        StringerDistanceTop = UnitService.StringersOffsetConverter.CreateValueWithUnit(opening.StringerDistanceTop);
        StringerDistanceRight = UnitService.StringersOffsetConverter.CreateValueWithUnit(opening.StringerDistanceRight);
        StringerDistanceBottom = UnitService.StringersOffsetConverter.CreateValueWithUnit(opening.StringerDistanceBottom);

        // IsValid is fixed here and is not recomputed when the values below change.
        IsValid = isValid;

        // Forwarding every value's event means listeners subscribe only to this view model. The
        // sender they receive is this object, not the value that changed.
        X1.PropertiesChangedEvent += _PropertiesChangedEvent;
        X2.PropertiesChangedEvent += _PropertiesChangedEvent;
        Y1.PropertiesChangedEvent += _PropertiesChangedEvent;
        Y2.PropertiesChangedEvent += _PropertiesChangedEvent;
        StringerDistanceLeft.PropertiesChangedEvent += _PropertiesChangedEvent;
        StringerDistanceTop.PropertiesChangedEvent += _PropertiesChangedEvent;
        StringerDistanceRight.PropertiesChangedEvent += _PropertiesChangedEvent;
        StringerDistanceBottom.PropertiesChangedEvent += _PropertiesChangedEvent;
    }

    public event EventHandler<EventArgs>? PropertiesChangedEvent;

    public ValueWithUnit<Length> X1 { get; }

    public ValueWithUnit<Length> X2 { get; }


    public ValueWithUnit<Length> Y1 { get; }

    public ValueWithUnit<Length> Y2 { get; }

    /// <summary>
    /// The getter compares the four SI values exactly and, when all match, shows the left value's
    /// text. For example, 0.1, 0.1, 0.1 and 0.2 give "Varying". The setter writes the same text to
    /// all four sides.
    /// </summary>
    public string CombinedStringerDistance
    {
        get
        {
            if (StringerDistanceLeft.GetSIValue() == StringerDistanceTop.GetSIValue() &&
                StringerDistanceLeft.GetSIValue() == StringerDistanceRight.GetSIValue() &&
                StringerDistanceLeft.GetSIValue() == StringerDistanceBottom.GetSIValue())
            {
                return StringerDistanceLeft.Value;
            }
            else
            {
                return "Varying";
            }
        }
        set
        {
            StringerDistanceLeft.Value = value;
            StringerDistanceTop.Value = value;
            StringerDistanceRight.Value = value;
            StringerDistanceBottom.Value = value;
        }
    }

    public ValueWithUnit<Length> StringerDistanceLeft { get; }

    public ValueWithUnit<Length> StringerDistanceTop { get; }

    public ValueWithUnit<Length> StringerDistanceRight { get; }

    public ValueWithUnit<Length> StringerDistanceBottom { get; }

    public bool IsValid { get; }

    internal Opening GetOpening()
    {
        return new Opening
        {
            X1 = X1.GetSIValue(),
            X2 = X2.GetSIValue(),
            Y1 = Y1.GetSIValue(),
            Y2 = Y2.GetSIValue(),
            StringerDistanceBottom = StringerDistanceBottom.GetSIValue(),
            StringerDistanceLeft = StringerDistanceLeft.GetSIValue(),
            StringerDistanceRight = StringerDistanceRight.GetSIValue(),
            StringerDistanceTop = StringerDistanceTop.GetSIValue()
        };
    }

    /// <summary>
    /// Drops the original sender and arguments, so subscribers get this view model with
    /// EventArgs.Empty.
    /// </summary>
    private void _PropertiesChangedEvent(object? sender, EventArgs e)
    {
        PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
    }
}
