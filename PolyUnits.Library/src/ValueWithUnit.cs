/*
 * Holds a required quantity in SI units and shows it to bound views as text in the converter's
 * current display unit. Assigned text has its commas turned into dots and every point but the first
 * removed. It is then parsed with the invariant culture, converted to SI through the converter and
 * stored via SetSIValue, which raises PropertiesChangedEvent. There is no empty state: blank or
 * unparsable text leaves the value as it was. Unit changes from the converter are relayed as
 * PropertyChanged for Value.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace PolyUnits.Library
{
    public class ValueWithUnit<Unit> :
    INotifyPropertyChanged where Unit : Enum
    {
        private readonly IUnitConverter<Unit> _unitConverter;
        /// <summary>
        /// Never NaN, never infinite and never double.MaxValue: the constructor throws on such
        /// values and SetSIValue ignores them.
        /// </summary>
        private double _siValue;

        public event EventHandler<EventArgs> PropertiesChangedEvent;

        public event PropertyChangedEventHandler PropertyChanged;

        internal ValueWithUnit(double siValue, IUnitConverter<Unit> unitConverter)
        {
            _unitConverter = unitConverter;
            if (double.IsNaN(siValue) || siValue < double.MinValue || siValue >= double.MaxValue)
                throw new ArgumentException($"'{siValue}' is not a valid parameter for {nameof(siValue)}", nameof(siValue));

            _siValue = siValue;

            unitConverter.OnUnitsChanged += UnitConverter_OnUnitsChanged;
        }

        public string Value
        {
            get
            {
                // The culture's group separators are stripped from the converter's display text, so
                // 1,234.5 reads back as 1234.5 and 1.234,5 as 1234,5.
                return RemoveThousandSeparators(_unitConverter.GetDisplayString(_siValue, false, default, true));
            }
            set
            {
                // Text equal to what is already shown is ignored, so the stored SI value is not
                // replaced by one re-parsed from display text and no event is raised.
                if (value == Value)
                    return;

                // Empty text normalises to an empty string that fails to parse, so it is ignored
                // like any other unparsable input.
                if (TryParseToDouble(value, out double result))
                {
                    // The parsed number is in the display unit and is converted to SI before it is
                    // stored.
                    double siResult = _unitConverter.GetSIValue(result);
                    SetSIValue(siResult);
                }
            }
        }

        #region Public Methods

        public string GetDisplayString(bool withUnits)
        {
            return _unitConverter.GetDisplayString(_siValue, withUnits, default, true);
        }

        public double GetSIValue()
        {
            return _siValue;
        }
        
        public void SetSIValue(double siValue)
        {
            // Rejected values are dropped without error or event; PropertyChanged is not raised
            // here.
            if (ValueIsValid(siValue))
            {
                _siValue = siValue;
                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        private bool ValueIsValid(double value)
        {
            if (double.IsNaN(value) || value <= double.MinValue || value >= double.MaxValue)
                return false;
            return true;
        }

        private bool TryParseToDouble(string value, out double result)
        {
            string withDotAsDecimalPoint = GetValueWithDotAsDecimalPoint(value);

            return double.TryParse(RemoveAllButFirstDecimalPoint(withDotAsDecimalPoint), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        }

        private string RemoveThousandSeparators(string value)
        {
            return value.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, "");
        }

        // In cases when the decimal point is set to ',' we replaces it with a '.' so tryparse will work
        // If the decimal point is set to '.',  ',' will never be used when entering a number.
        private string GetValueWithDotAsDecimalPoint(string value)
        {
            return value.Replace(',', '.');
        }

        // In some cases when a user writes a number, multiple decimals can be set in the string. Take for example "0.9999..". 
        // Both 0.999 and 0.9999 can be valid as part of the process of writing a number. This function removes all decimals 
        // except for the first one.
        private string RemoveAllButFirstDecimalPoint(string value)
        {
            string valueWithoutDecimalPoints = "";

            if (!string.IsNullOrEmpty(value))
            {
                string[] valueSplitTodecimalPoints = value.Split('.');

                valueWithoutDecimalPoints = valueSplitTodecimalPoints[0] ?? "";

                // Only the first point is kept, so for "0.9999.." the segments 0, 9999 and two empty
                // ones give "0.9999"; input without a point comes back unchanged.
                if (valueSplitTodecimalPoints.Length > 1)
                    valueWithoutDecimalPoints += ".";

                for (int i = 1; i < valueSplitTodecimalPoints.Length; i++)
                    valueWithoutDecimalPoints += valueSplitTodecimalPoints[i];
            }

            return valueWithoutDecimalPoints;
        }

        private void UnitConverter_OnUnitsChanged(object sender, EventArgs e)
        {
            // Only the display text depends on the units, so the SI value stays and only Value is
            // announced as changed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
        }

        #endregion
    }
    
}
