/*
 * Edits one point load at position X, Y with forces ForceFx and ForceFy, and re-raises a change to
 * any of the four as its own PropertiesChangedEvent. A null height in the model stands for the
 * model height. The constructor replaces a null Y with the current model height, and GetPointLoad
 * turns a height equal to maxHeight back into null.
 */
using CyveVik.Tool.Wall.DesktopUI.Models.V2;
using PolyUnits.Library;
using PolyUnits.Library.Units;
using System;
using CyveVik.Tool.Wall.DesktopUI.Services;

namespace CyveVik.Tool.Wall.DesktopUI.ViewModels;

internal class PointLoadViewModel
{
    /// <summary>
    /// Field initializers run before the constructor body, so the shared state is ready when Y
    /// needs the model height.
    /// </summary>
    readonly StateService _stateService = StateService.GetInstance();

    public PointLoadViewModel() : this(new PointLoad(), true) { }

    public PointLoadViewModel(PointLoad pointLoad, bool isValid)
    {
        X = UnitService.AxesConverter.CreateValueWithUnit(pointLoad.X);
        Y = UnitService.AxesConverter.CreateValueWithUnit(pointLoad.Y ?? _stateService.Model.Height);
        ForceFx = UnitService.ForceConverter.CreateValueWithUnit(pointLoad.ForceFx);
        ForceFy = UnitService.ForceConverter.CreateValueWithUnit(pointLoad.ForceFy);
        IsValid = isValid;

        X.PropertiesChangedEvent += _PropertiesChangedEvent;
        Y.PropertiesChangedEvent += _PropertiesChangedEvent;
        ForceFx.PropertiesChangedEvent += _PropertiesChangedEvent;
        ForceFy.PropertiesChangedEvent += _PropertiesChangedEvent;
    }

    public event EventHandler<EventArgs>? PropertiesChangedEvent;

    public ValueWithUnit<Length> X { get; }

    public ValueWithUnit<Length> Y { get; }

    public ValueWithUnit<Force> ForceFx { get; }

    public ValueWithUnit<Force> ForceFy { get; }

    public bool IsValid { get; }

    internal PointLoad GetPointLoad(double maxHeight)
    {
        // The match is exact: with maxHeight 3.0, a Y of 3.0 is stored as null, while 2.999 stays
        // 2.999.
        return new PointLoad
        {
            X = X.GetSIValue(),
            Y = Y.GetSIValue() == maxHeight ? null : Y.GetSIValue(),
            ForceFx = ForceFx.GetSIValue(),
            ForceFy = ForceFy.GetSIValue()
        };
    }

    private void _PropertiesChangedEvent(object? sender, EventArgs e)
    {
        PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
    }
}
