/*
 * Holds one chart value as a length in the axis display unit, built through AxesConverter. It also
 * carries a validity flag that notifies the view on every change.
 */
using System.ComponentModel;
using static CyveVik.Tool.Wall.DesktopUI.Services.UnitService;
using PolyUnits.Library;
using PolyUnits.Library.Units;

namespace CyveVik.Tool.Wall.DesktopUI.ViewModels;
public class DataPointViewModel : INotifyPropertyChanged
{
    private bool _isValid = true;

    public DataPointViewModel(double dataPoint)
    {
        DataPoint = AxesConverter.CreateValueWithUnit(dataPoint);
    }

    public DataPointViewModel()
    {
        // Without an argument, the point starts at zero.
        DataPoint = AxesConverter.CreateValueWithUnit(0);
    }
    public event PropertyChangedEventHandler PropertyChanged;
    public ValueWithUnit<Length> DataPoint { get; }
    public bool IsValid
    {
        get => _isValid;
        set
        {
            // Change notification is raised on every assignment, even when the value stays the
            // same.
            _isValid = value;
            OnPropertyChanged(nameof(IsValid));
        }
    }

    private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
