/*
 * Contract for a converter over an enum of units: it holds unit settings, converts between SI and
 * the selected unit, formats values for display and wraps SI values in objects tied to the
 * converter. OnUnitsChanged signals a change of the selected unit.
 */
using PolyUnits.Library.Units;
using System;
using System.Collections.Generic;

namespace PolyUnits.Library
{
    public interface IUnitConverter<Unit> : ICloneable where Unit : Enum
    {
        event EventHandler<EventArgs> OnUnitsChanged;

        string Name { get; }
        UnitSettings<Unit> SelectedUnit { get; set; }
        UnitSettings<Unit> DefaultUnit { get; set; }
        UnitSettings<Unit> DefaultMetricUnit { get; }
        UnitSettings<Unit> DefaultImperialUnit { get; }
        List<Unit> RecommendedUnits { get; }

        /// <summary>
        /// Factor from the selected unit to SI; values are multiplied by it to get SI and divided
        /// by it to leave SI.
        /// </summary>
        double ConversionRatio { get; }
        string DisplayUnit { get; }

        string GetDisplayString(double siValue, bool showUnits, List<double> referenceValues = null, bool trimZeros = true);
        double GetDisplayDouble(double siValue, List<double> referenceValues = null);
        double GetSIValue(double value);
        double GetValue(double siValue);

        ValueWithUnit<Unit> CreateValueWithUnit(double siValue);
        ReadOnlyValueWithUnit<Unit> CreateReadonlyValueWithUnit(double siValue);
        NullableValueWithUnit<Unit> CreateNullableValueWithUnit(double? siValue);
    }
}
