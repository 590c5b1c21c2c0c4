/*
 * Edits a uniform distributed load as unit-aware values for the UI and turns them back into an SI
 * UniformLoad. The load spans X1 to X2 at height Y, with a force per length. A null Y stands for
 * the wall's full height: it is shown as the model height and stored as null again when it equals
 * the height passed to GetUniformLoad.
 */
using CyveVik.Tool.Wall.DesktopUI.Models.V2;
using CyveVik.Tool.Wall.DesktopUI.Services;
using PolyUnits.Library;
using PolyUnits.Library.Units;

namespace CyveVik.Tool.Wall.DesktopUI.ViewModels;

internal class UniformLoadViewModel
{
    public event EventHandler<EventArgs>? PropertiesChangedEvent;

    private readonly StateService _stateService = StateService.GetInstance();

    public UniformLoadViewModel()
        : this(new UniformLoad(), true) { }

    public UniformLoadViewModel(UniformLoad uniformLoad, bool isValid)
    {
        X1 = UnitService.AxesConverter.CreateValueWithUnit(uniformLoad.X1);
        X2 = UnitService.AxesConverter.CreateValueWithUnit(uniformLoad.X2);
        // With no Y, the current model height is shown, e.g. 3.0 m for a 3.0 m wall.
        Y = UnitService.AxesConverter.CreateValueWithUnit(
            uniformLoad.Y ?? _stateService.Model.Height
        );
        Force = UnitService.DistributedForceConverter.CreateValueWithUnit(uniformLoad.Force);
        IsValid = isValid;

        X1.PropertiesChangedEvent += _PropertiesChangedEvent;
        X2.PropertiesChangedEvent += _PropertiesChangedEvent;
        Y.PropertiesChangedEvent += _PropertiesChangedEvent;
        Force.PropertiesChangedEvent += _PropertiesChangedEvent;
    }

    public ValueWithUnit<Length> X1 { get; }
    public ValueWithUnit<Length> X2 { get; }
    public ValueWithUnit<Length> Y { get; }
    public ValueWithUnit<ForcePerUnitLength> Force { get; }
    public bool IsValid { get; }

    internal UniformLoad GetUniformLoad(double maxHeight)
    {
        return new UniformLoad
        {
            X2 = X2.GetSIValue(),
            X1 = X1.GetSIValue(),
            Y = Y.GetSIValue() == maxHeight ? null : Y.GetSIValue(),
            Force = Force.GetSIValue(),
        };
    }

    private void _PropertiesChangedEvent(object? sender, EventArgs e)
    {
        // Changes from any of the four values are re-raised once, with this view model as sender.
        PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
    }
}
