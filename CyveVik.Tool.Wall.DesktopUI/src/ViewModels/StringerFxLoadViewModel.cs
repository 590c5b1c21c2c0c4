/*
 * Edits one stringer Fx load spanning X1 to X2 at height Y with a single Force. Each is a
 * unit-aware value from UnitService's axes or force converter. A change to any of the four values
 * is re-raised as this view model's PropertiesChangedEvent, and GetStringerFxLoad builds a
 * StringerFxLoad from their SI values.
 */
using CyveVik.Tool.Wall.DesktopUI.Models.V2;
using PolyUnits.Library;
using PolyUnits.Library.Units;
using System;
using CyveVik.Tool.Wall.DesktopUI.Services;

namespace CyveVik.Tool.Wall.DesktopUI.ViewModels;

internal class StringerFxLoadViewModel
{
    /// <summary>
    /// New loads start from StringerFxLoad's defaults and are marked valid without any check.
    /// </summary>
    public StringerFxLoadViewModel() : this(new StringerFxLoad(), true) { }

    public StringerFxLoadViewModel(StringerFxLoad stringerFxLoad, bool isValid)
    {
        X1 = UnitService.AxesConverter.CreateValueWithUnit(stringerFxLoad.X1);
        X2 = UnitService.AxesConverter.CreateValueWithUnit(stringerFxLoad.X2);
        Y = UnitService.AxesConverter.CreateValueWithUnit(stringerFxLoad.Y);
        Force = UnitService.ForceConverter.CreateValueWithUnit(stringerFxLoad.Force);
        // IsValid comes from the caller and is not re-evaluated after edits.
        IsValid = isValid;

        X1.PropertiesChangedEvent += _PropertiesChangedEvent;
        X2.PropertiesChangedEvent += _PropertiesChangedEvent;
        Y.PropertiesChangedEvent += _PropertiesChangedEvent;
        Force.PropertiesChangedEvent += _PropertiesChangedEvent;
    }

    public event EventHandler<EventArgs>? PropertiesChangedEvent;

    public ValueWithUnit<Length> X1 { get; }

    public ValueWithUnit<Length> X2 { get; }

    public ValueWithUnit<Length> Y { get; }

    public ValueWithUnit<Force> Force { get; }

    public bool IsValid { get; }

    /// <summary>
    /// Unlike point loads, no height is mapped to null, and all four SI values are copied as they
    /// are.
    /// </summary>
    internal StringerFxLoad GetStringerFxLoad()
    {
        return new StringerFxLoad
        {
            X2 = X2.GetSIValue(),
            X1 = X1.GetSIValue(),
            Y = Y.GetSIValue(),
            Force = Force.GetSIValue()
        };
    }

    private void _PropertiesChangedEvent(object? sender, EventArgs e)
    {
        PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
    }
}
