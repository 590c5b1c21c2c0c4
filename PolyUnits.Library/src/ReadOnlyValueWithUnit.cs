/*
 * Wraps a fixed SI quantity and reports it as a number in the converter's current display unit,
 * recomputed on every read of Value. The constructor subscribes to the converter's OnUnitsChanged
 * and raises PropertyChanged for Value, so bound views fetch the number in the new unit.
 */
using System;
using System.ComponentModel;

namespace PolyUnits.Library
{
    public class ReadOnlyValueWithUnit<Unit> :
    INotifyPropertyChanged where Unit : Enum
    {
        private readonly IUnitConverter<Unit> _unitConverter;
        /// <summary>
        /// Set once in the constructor with no range check, so NaN or an infinity is kept as given.
        /// </summary>
        private readonly double _siValue;

        public event PropertyChangedEventHandler PropertyChanged;

        public ReadOnlyValueWithUnit(double siValue, IUnitConverter<Unit> unitConverter)
        {
            _unitConverter = unitConverter;
            _siValue = siValue;
            _unitConverter.OnUnitsChanged += UnitConverter_OnUnitsChanged;
        }

        public double Value => _unitConverter.GetDisplayDouble(_siValue);

        #region Public Methods

        public string GetDisplayString(bool withUnits)
        {
            return _unitConverter.GetDisplayString(_siValue, withUnits, default, true);
        }

        public double GetSIValue()
        {
            return _siValue;
        }

        private void UnitConverter_OnUnitsChanged(object sender, EventArgs e)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
        }

        #endregion
    }
}
