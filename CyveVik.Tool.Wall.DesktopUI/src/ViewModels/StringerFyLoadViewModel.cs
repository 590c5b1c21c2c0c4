/*
 * Edits one stringer Fy load spanning Y1 to Y2 at position X with a single Force. Each is a
 * unit-aware value from UnitService's axes or force converter. A change to any of the four values
 * is re-raised as this view model's PropertiesChangedEvent, and GetStringerFyLoad builds a
 * StringerFyLoad from their SI values.
 */
using CyveVik.Tool.Wall.DesktopUI.Models.V2;
using PolyUnits.Library;
using PolyUnits.Library.Units;
using System;
using CyveVik.Tool.Wall.DesktopUI.Services;

namespace CyveVik.Tool.Wall.DesktopUI.ViewModels;

internal class StringerFyLoadViewModel
{
    /// <summary>
    /// New loads start from StringerFyLoad's defaults and are marked valid without any check.
    /// </summary>
    public StringerFyLoadViewModel() : this(new StringerFyLoad(), true) { }

    public StringerFyLoadViewModel(StringerFyLoad stringerFyLoad, bool isValid)
    {
        X = UnitService.AxesConverter.CreateValueWithUnit(stringerFyLoad.X);
        Y1 = UnitService.AxesConverter.CreateValueWithUnit(stringerFyLoad.Y1);
        Y2 = UnitService.AxesConverter.CreateValueWithUnit(stringerFyLoad.Y2);
        Force = UnitService.ForceConverter.CreateValueWithUnit(stringerFyLoad.Force);
        // IsValid comes from the caller and is not re-evaluated after edits.
        IsValid = isValid;

        X.PropertiesChangedEvent += _PropertiesChangedEvent;
        Y1.PropertiesChangedEvent += _PropertiesChangedEvent;
        Y2.PropertiesChangedEvent += _PropertiesChangedEvent;
        Force.PropertiesChangedEvent += _PropertiesChangedEvent;
    }

    public event EventHandler<EventArgs>? PropertiesChangedEvent;

    public ValueWithUnit<Length> X { get; }

    public ValueWithUnit<Length> Y1 { get; }

    public ValueWithUnit<Length> Y2 { get; }

    public ValueWithUnit<Force> Force { get; }

    public bool IsValid { get; }

    /// <summary>
    /// No height is compared with a maximum here, and all four SI values are copied as they are.
    /// </summary>
    internal StringerFyLoad GetStringerFyLoad()
    {
        return new StringerFyLoad
        {
            X = X.GetSIValue(),
            Y2 = Y2.GetSIValue(),
            Y1 = Y1.GetSIValue(),
            Force = Force.GetSIValue()
        };
    }

    private void _PropertiesChangedEvent(object? sender, EventArgs e)
    {
        PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
    }
}
