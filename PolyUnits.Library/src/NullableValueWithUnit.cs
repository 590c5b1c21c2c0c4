/*
 * Holds an optional quantity in SI units and shows it to bound views as text in the converter's
 * current display unit. When text is assigned, commas become dots and every point but the first is
 * dropped. The text is then parsed, converted back to SI through the converter and stored via
 * SetSIValue, which raises PropertiesChangedEvent. Blank text clears the value to null. The
 * constructor subscribes to the converter's OnUnitsChanged and relays it as PropertyChanged for
 * Value, so views re-read the text in the new unit.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace PolyUnits.Library
{
    public class NullableValueWithUnit<Unit> :
        INotifyPropertyChanged where Unit : Enum
    {
        private readonly IUnitConverter<Unit> _unitConverter;
        /// <summary>
        /// Null means no value; otherwise the stored number is never NaN, never infinite and never
        /// double.MaxValue.
        /// </summary>
        private double? _siValue;

        public event EventHandler<EventArgs> PropertiesChangedEvent;

        public event PropertyChangedEventHandler PropertyChanged;

        internal NullableValueWithUnit(double? siValue, IUnitConverter<Unit> unitConverter)
        {
            _unitConverter = unitConverter;
            // Rejects NaN, positive infinity and double.MaxValue through the >= test, and negative
            // infinity through the < test; a null value passes.
            if (siValue != null && (double.IsNaN(siValue.Value) || siValue < double.MinValue || siValue >= double.MaxValue))
                throw new ArgumentException($"'{siValue}' is not a valid parameter for {nameof(siValue)}", nameof(siValue));

            _siValue = siValue;

            unitConverter.OnUnitsChanged += UnitConverter_OnUnitsChanged;
        }

        public string Value
        {
            get
            {
                // A null value shows as an empty string, which the setter also reads as a request
                // to clear.
                if (_siValue == null)
                    return string.Empty;

                // The culture's group separators are stripped from the converter's display text, so
                // 1,234.5 reads back as 1234.5 and 1.234,5 as 1234,5.
                return RemoveThousandSeparators(_unitConverter.GetDisplayString(_siValue.Value, false, null, true));
            }
            set
            {
                // Text equal to what is already shown is ignored, so assigning it again neither
                // replaces the stored SI value with one re-parsed from display text nor raises
                // PropertiesChangedEvent.
                if (value == Value)
                    return;

                // Empty or whitespace-only input clears the value to null through SetSIValue, and
                // that still raises PropertiesChangedEvent.
                if (string.IsNullOrEmpty(value) || string.IsNullOrWhiteSpace(value))
                {
                    SetSIValue(null);
                    return;
                }

                // Text that still fails to parse after normalising is ignored: the stored value
                // stays and no event is raised.
                if (TryParseToDouble(value, out double result))
                {
                    // The parsed number is in the display unit, so the converter turns it back
                    // into SI before it is stored.
                    double siResult = _unitConverter.GetSIValue(result);
                    SetSIValue(siResult);
                }
            }
        }

        #region Public Methods

        public string GetDisplayString(bool withUnits)
        {
            if (_siValue == null)
                return string.Empty;

            return _unitConverter.GetDisplayString(_siValue.Value, withUnits, default, true);
        }

        public double? GetSIValue()
        {
            return _siValue;
        }

        public void SetSIValue(double? siValue)
        {
            // Rejected values are dropped without error or event; PropertyChanged is not raised
            // here, only PropertiesChangedEvent.
            if (ValueIsValid(siValue))
            {
                _siValue = siValue;
                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        private bool ValueIsValid(double? value)
        {
            // Null is valid; NaN, both infinities, double.MinValue and double.MaxValue are
            // rejected.
            if (value != null && (double.IsNaN(value.Value) || value <= double.MinValue || value >= double.MaxValue))
                return false;
            return true;
        }

        private bool TryParseToDouble(string value, out double result)
        {
            string withDotAsDecimalPoint = GetValueWithDotAsDecimalPoint(value);

            // Parsing uses the invariant culture, so "1,5" becomes "1.5" before it is parsed and
            // the dot is read as the decimal point in every culture.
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

                // Only the first point is kept and the later segments are appended without their
                // points, so "1.2.3" ends as "1.23" and "5." stays "5."; input without a point is
                // returned unchanged.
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
