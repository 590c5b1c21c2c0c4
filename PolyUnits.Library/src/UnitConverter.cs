/*
 * Converts between SI values and a selected unit from an enum whose members carry a UnitAttribute
 * with a display name and an SI ratio. The ratio and name come from SelectedUnit.DefaultUnit
 * through the UnitExtension lookups, and every change in the current UnitSettings is relayed as
 * the converter's own OnUnitsChanged. GetDisplayString and GetDisplayDouble both use
 * GetNumberOfDecimals, so the rounded number and the text agree.
 */
using Newtonsoft.Json;
using PolyUnits.Library.Units;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PolyUnits.Library
{
    public class UnitConverter<Unit> : IUnitConverter<Unit>, ICloneable where Unit : Enum
    {
        public UnitConverter()
        {
            // Check that the DefaultUnit is of type Unit
            try
            {
                // Field initializers have already set _SelectedUnit to the zero value of Unit; the
                // lookup throws if that value has no named member or the member lacks a
                // UnitAttribute, and the failure is rethrown as an ArgumentException.
                SelectedUnit.DefaultUnit.GetUnitConversionRatio();
            }
            catch (Exception e)
            {
                throw new ArgumentException($"Unit must be of type {SelectedUnit.DefaultUnit.GetType()}", e);
            }

            _SelectedUnit.OnUnitsChanged += SelectedUnit_OnUnitsChanged;
        }

        public event EventHandler<EventArgs> OnUnitsChanged;

        public string Name { get; set; }
        public UnitSettings<Unit> DefaultUnit { get; set; } = new UnitSettings<Unit>();
        UnitSettings<Unit> _SelectedUnit = new UnitSettings<Unit>();
        public UnitSettings<Unit> SelectedUnit
        {
            get => _SelectedUnit;
            set
            {
                // Detach from the old settings first so their later changes stop firing this
                // event, then attach to the new ones and announce the swap.
                _SelectedUnit.OnUnitsChanged -= SelectedUnit_OnUnitsChanged;
                _SelectedUnit = value;
                _SelectedUnit.OnUnitsChanged += SelectedUnit_OnUnitsChanged;
                OnUnitsChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        [JsonIgnore] public UnitSettings<Unit> DefaultMetricUnit { get; set; } = new UnitSettings<Unit>();
        [JsonIgnore] public UnitSettings<Unit> DefaultImperialUnit { get; set; } = new UnitSettings<Unit>();
        [JsonIgnore] public List<Unit> RecommendedUnits { get; set; } = Enum.GetValues(typeof(Unit)).Cast<Unit>().ToList();
        /// <summary>
        /// Both read the unit inside SelectedUnit, not this converter's DefaultUnit property.
        /// </summary>
        [JsonIgnore] public double ConversionRatio => SelectedUnit.DefaultUnit.GetUnitConversionRatio();
        [JsonIgnore] public string DisplayUnit => SelectedUnit.DefaultUnit.GetUnitDisplayName();


        /// <summary>
        /// Formats the rounded value with the current culture's N format and the computed decimal
        /// count, optionally trims trailing zeros, and appends the unit name with no space.
        /// </summary>
        public virtual string GetDisplayString(double siValue, bool showUnits, List<double> referenceValues = null, bool trimZeros = true)
        {
            if (double.IsNaN(siValue))
                return "N/A";

            var value = GetDisplayDouble(siValue, referenceValues);
            string displayString = "";
            var decimals = GetNumberOfDecimals(siValue, referenceValues);

            if (value == 0)
                value = 0; // This is just to change get rid of potentian -0. -0 is != 0

            displayString = value.ToString($"N{decimals}");
            // With decimals > 0 a decimal separator is always present, so zeros of an integer like
            // "100" are never stripped. In en-US, 1000 with 2 decimals gives "1,000.00", then
            // "1,000." and finally "1,000"; with a comma separator, "2,50" becomes "2,5".
            if (trimZeros && decimals > 0)
            {
                displayString = displayString.TrimEnd('0');
                displayString = displayString.TrimEnd(',');
                displayString = displayString.TrimEnd('.');
            }

            if (showUnits && !string.IsNullOrEmpty(DisplayUnit))
                displayString += DisplayUnit;
            return displayString;
        }

        /// <summary>
        /// Math.Round uses its default to-even midpoint rule here.
        /// </summary>
        public virtual double GetDisplayDouble(double siValue, List<double> referenceValues = null)
        {
            var decimals = GetNumberOfDecimals(siValue, referenceValues);
            return Math.Round(GetValue(siValue), decimals);
        }

        /// <summary>
        /// Example with Length.mm (ratio 1e-3): GetSIValue(2500) gives 2.5, and GetValue(2.5) gives
        /// 2500.
        /// </summary>
        public double GetSIValue(double value)
        {
            return value * ConversionRatio;
        }

        public double GetValue(double siValue)
        {
            return siValue / ConversionRatio;
        }

        public object Clone()
        {
            // The nested SelectedUnit initializer sets properties on the new converter's own
            // settings object, so the constructor's subscription stays in place. The other
            // settings objects and RecommendedUnits are assigned by reference and shared with this
            // converter.
            return new UnitConverter<Unit>()
            {
                Name = Name,
                SelectedUnit =
                {
                    DefaultUnit = SelectedUnit.DefaultUnit,
                    MaximumNumbersOfDecimals = SelectedUnit.MaximumNumbersOfDecimals,
                    MinimumSignificantFigures = SelectedUnit.MinimumSignificantFigures
                },
                DefaultUnit = DefaultUnit,
                DefaultMetricUnit = DefaultMetricUnit,
                DefaultImperialUnit = DefaultImperialUnit,
                RecommendedUnits = RecommendedUnits
            };
        }

        public ValueWithUnit<Unit> CreateValueWithUnit(double siValue)
        {
            return new ValueWithUnit<Unit>(siValue, this);
        }

        public ReadOnlyValueWithUnit<Unit> CreateReadonlyValueWithUnit(double siValue)
        {
            return new ReadOnlyValueWithUnit<Unit>(siValue, this);
        }

        public NullableValueWithUnit<Unit> CreateNullableValueWithUnit(double? siValue)
        {
            return new NullableValueWithUnit<Unit>(siValue, this);
        }

        private void SelectedUnit_OnUnitsChanged(object sender, EventArgs e)
        {
            OnUnitsChanged?.Invoke(this, EventArgs.Empty);
        }


        /// <summary>
        /// Takes the largest reference value by signed value (Abs comes later), or siValue,
        /// converts it and counts integer digits as floor(log10|v|)+1. The result is
        /// MinimumSignificantFigures minus that count, clamped to 0..MaximumNumbersOfDecimals. With
        /// defaults 3 and 2: 1234.5 gives 0 decimals, and 0.0123 (-1 digits) gives 4, capped to 2.
        /// </summary>
        private int GetNumberOfDecimals(double siValue, List<double> referenceValues = null)
        {
            var value = siValue;
            if (referenceValues != null && referenceValues.Count > 0)
                value = referenceValues.Max();
            value = GetValue(value);
            var IntegerDigits = (int)Math.Floor(Math.Log10(Math.Abs(value))) + 1;
            return Math.Min(Math.Max(0, SelectedUnit.MinimumSignificantFigures - IntegerDigits), SelectedUnit.MaximumNumbersOfDecimals);
        }
    }

    /// <summary>
    /// Every setter raises OnUnitsChanged even when the value is unchanged; DefaultUnit starts as
    /// the zero value of Unit.
    /// </summary>
    [Serializable]
    public class UnitSettings<Unit> where Unit : Enum
    {
        internal event EventHandler<EventArgs> OnUnitsChanged;
        int _MaximumNumbersOfDecimals = 2;
        public int MaximumNumbersOfDecimals
        {
            get => _MaximumNumbersOfDecimals;
            set
            {
                // Clamped to 0..10, so 15 is stored as 10.
                if (value < 0)
                    _MaximumNumbersOfDecimals = 0;
                else if (value > 10)
                    _MaximumNumbersOfDecimals = 10;
                else
                    _MaximumNumbersOfDecimals = value;
                OnUnitsChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        int _MinimumSignificantFigures = 3;
        public int MinimumSignificantFigures
        {
            get => _MinimumSignificantFigures;
            set
            {
                // Kept at least 1, so 0 or a negative value is stored as 1.
                if (value < 1)
                    _MinimumSignificantFigures = 1;
                else
                    _MinimumSignificantFigures = value;
                OnUnitsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        Unit defaultUnit;
        public Unit DefaultUnit
        {
            get => defaultUnit;
            set
            {
                defaultUnit = value;
                OnUnitsChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
