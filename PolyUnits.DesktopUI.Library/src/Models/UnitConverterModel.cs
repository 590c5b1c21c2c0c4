/*
 * Wraps a unit converter behind dynamic fields so UI code can edit its unit and rounding settings
 * as display strings and integers without knowing the unit enum type. SetConverter must be called
 * first: it loads the converter's selected settings into working values and keeps its default
 * settings object. Edits change only these working values and raise PropertyChangedEvent.
 * SaveConverter and SetDefaultUnit write the values back, and Clone builds an independent model
 * around a cloned converter.
 */
using PolyUnits.Library;
using PolyUnits.Library.Units;
using System;
using System.Collections.Generic;

namespace PolyUnits.DesktopUI.Library.Models
{
    [Serializable]
    internal class UnitConverterModel : ICloneable
    {
        /// <summary>
        /// These fields hold generic converter and settings objects, so member access on them is
        /// resolved at runtime.
        /// </summary>
        dynamic _selectedUnit;
        dynamic _converter;
        dynamic _defaultUnitSetting;
        public event EventHandler<EventArgs> PropertyChangedEvent;
        internal UnitConverterModel() { }

        public string Name => _converter.Name;
        public List<string> RecommendedText
        {
            get
            {
                List<string> returnValue = new();

                // The list keeps the order of the converter's RecommendedUnits.
                foreach (Enum unit in _converter.RecommendedUnits)
                {
                    returnValue.Add(unit.GetUnitDisplayName());
                }

                return returnValue;
            }
        }
        int tempMaximumNumbersOfDecimals;
        public int MaximumNumbersOfDecimals
        {
            get { return tempMaximumNumbersOfDecimals; }
            set
            {
                tempMaximumNumbersOfDecimals = value;
                PropertyChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }
        int tempMinimumSignificantFigures;
        public int MinimumSignificantFigures
        {
            get { return tempMinimumSignificantFigures; }
            set
            {
                tempMinimumSignificantFigures = value;
                PropertyChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        public string SelectedUnit
        {
            get { return ((Enum)_selectedUnit).GetUnitDisplayName(); }
            set
            {

                List<Enum> values = new();
                foreach (Enum item in _converter.RecommendedUnits)
                {
                    values.Add(item);
                }
                // Only the recommended units are searched, by display name; with no match Find
                // returns null and null is stored.
                Enum unit = values.Find(item => item.GetUnitDisplayName() == value);
                _selectedUnit = unit;
                PropertyChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The type parameter lets SetUnits receive the typed settings here; after this the
        /// converter is only reached through the dynamic field.
        /// </summary>
        internal void SetConverter<Unit>(IUnitConverter<Unit> converter) where Unit : Enum
        {
            _converter = converter;
            SetUnits(converter.SelectedUnit);
            // SetDefaultUnit writes into this settings object.
            _defaultUnitSetting = _converter.DefaultUnit;
        }
        internal void SetUnitToDefault()
        {
            SetUnits(_converter.DefaultUnit);
        }
        internal void SetUnitToMetric()
        {
            SetUnits(_converter.DefaultMetricUnit);
        }
        internal void SetUnitToImperial()
        {
            SetUnits(_converter.DefaultImperialUnit);
        }
        internal void SetDefaultUnit()
        {
            _defaultUnitSetting.DefaultUnit = _selectedUnit;
            _defaultUnitSetting.MaximumNumbersOfDecimals = MaximumNumbersOfDecimals;
            _defaultUnitSetting.MinimumSignificantFigures = MinimumSignificantFigures;
        }
        internal void SaveConverter()
        {
            _converter.SelectedUnit.MaximumNumbersOfDecimals = MaximumNumbersOfDecimals;
            _converter.SelectedUnit.MinimumSignificantFigures = MinimumSignificantFigures;
            _converter.SelectedUnit.DefaultUnit = _selectedUnit;
        }
        /// <summary>
        /// The two property setters raise PropertyChangedEvent twice, and _selectedUnit is set
        /// after both, so handlers at that point still see the previous unit.
        /// </summary>
        void SetUnits<Unit>(UnitSettings<Unit> unitSetting) where Unit : Enum
        {
            MaximumNumbersOfDecimals = unitSetting.MaximumNumbersOfDecimals;
            MinimumSignificantFigures = unitSetting.MinimumSignificantFigures;
            _selectedUnit = unitSetting.DefaultUnit;
        }
        public object Clone()
        {
            UnitConverterModel clone = new();
            // The converter is set first because the SelectedUnit setter searches its
            // RecommendedUnits. The copies that follow replace the values just loaded from the
            // cloned converter's settings, and their events reach nobody because the clone has no
            // subscribers yet.
            clone.SetConverter(_converter.Clone());
            clone.MaximumNumbersOfDecimals = MaximumNumbersOfDecimals;
            clone.MinimumSignificantFigures = MinimumSignificantFigures;
            clone.SelectedUnit = SelectedUnit;
            return clone;
        }
    }
}
