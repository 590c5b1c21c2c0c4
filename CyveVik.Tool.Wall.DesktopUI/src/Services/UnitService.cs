/*
 * Keeps four process-wide unit converters: axis lengths, stringer offsets, forces and distributed
 * forces. Each has a selected unit, metric and imperial defaults, a fallback default and a list of
 * recommended units. The static constructor runs after the field initializers. It replaces each
 * DefaultUnit with the one stored in the application settings when that can be read, then makes
 * copies of the defaults the selected units. SaveDefaultUnits writes the default units back to the
 * settings, so on the next start they become both the default and the selected units.
 */
using CyveVik.Tool.Wall.DesktopUI.Properties;
using PolyUnits.Library;
using PolyUnits.Library.Units;
using System;

namespace CyveVik.Tool.Wall.DesktopUI.Services
{
    /// <summary>
    /// All four converters share the same display settings: at most two decimals and at least three
    /// significant figures. Stringer offsets start in millimeters, with inches as the imperial
    /// choice, while axes use meters and feet.
    /// </summary>
    public static class UnitService
    {
        /// <summary>
        /// Global unit converter for length
        /// </summary>
        public static UnitConverter<Length> AxesConverter { get; private set; } = new()
        {
            Name = "Axes",
            SelectedUnit = new() { DefaultUnit = Length.m, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            DefaultImperialUnit = new() { DefaultUnit = Length.feet, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            DefaultMetricUnit = new() { DefaultUnit = Length.m, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            DefaultUnit = new() { DefaultUnit = Length.m, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            RecommendedUnits = new()
            {
                Length.mm,
                Length.cm,
                Length.m,
                Length.inch,
                Length.feet,
            }
        };

        /// <summary>
        /// Global unit converter for length
        /// </summary>
        public static UnitConverter<Length> StringersOffsetConverter { get; private set; } = new()
        {
            Name = "Stringer offset",
            SelectedUnit = new() { DefaultUnit = Length.mm, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            DefaultImperialUnit = new() { DefaultUnit = Length.inch, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            DefaultMetricUnit = new() { DefaultUnit = Length.mm, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            DefaultUnit = new() { DefaultUnit = Length.mm, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            RecommendedUnits = new()
            {
                Length.mm,
                Length.cm,
                Length.m,
                Length.inch,
                Length.feet,
            }
        };

        /// <summary>
        /// Global unit converter for force
        /// </summary>
        public static UnitConverter<Force> ForceConverter { get; private set; } = new()
        {
            Name = "Force",
            SelectedUnit = new() { DefaultUnit = Force.kN, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            DefaultImperialUnit = new() { DefaultUnit = Force.kip, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            DefaultMetricUnit = new() { DefaultUnit = Force.kN, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            DefaultUnit = new() { DefaultUnit = Force.kN, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            RecommendedUnits = new()
            {
                Force.N, 
                Force.kN,
                Force.lbf, 
                Force.kip
            }

        };

        /// <summary>
        /// Global unit converter for distributed force
        /// </summary>
        public static UnitConverter<ForcePerUnitLength> DistributedForceConverter { get; private set; } = new()
        {
            Name = "Distributed force",
            SelectedUnit = new() { DefaultUnit = ForcePerUnitLength.kN_m, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            DefaultImperialUnit = new() { DefaultUnit = ForcePerUnitLength.kip_ft, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            DefaultMetricUnit = new() { DefaultUnit = ForcePerUnitLength.kN_m, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            DefaultUnit = new() { DefaultUnit = ForcePerUnitLength.kN_m, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            RecommendedUnits = new()
            {
                ForcePerUnitLength.lbf_in,
                ForcePerUnitLength.lbf_ft,
                ForcePerUnitLength.N_m,
                ForcePerUnitLength.kN_m,
                ForcePerUnitLength.N_mm,
                ForcePerUnitLength.kip_in,
                ForcePerUnitLength.kip_ft
            }
        };

        /// <summary>
        /// Static field initializers run before this body, so the converters already exist when the
        /// saved defaults are loaded into them; this runs once, before UnitService is first used.
        /// </summary>
        static UnitService()
        {
            LoadDefaultUnits();
            // Order matters: the saved defaults must be loaded before they are copied into
            // SelectedUnit, or the selected units would be the hard-coded ones.
            SetUnitsToDefault();
        }

        /// <summary>
        /// Saves current units as default units
        /// </summary>
        public static void SaveDefaultUnits()
        {
           // Stores DefaultUnit, which the unit settings dialog has just set, so it is the default
           // again on the next start. LoadDefaultUnits reads back the same four setting keys.
           Settings.Default.AxesConverter = JsonService.ConvertToJson(AxesConverter.DefaultUnit);
           Settings.Default.StringersOffsetConverter = JsonService.ConvertToJson(StringersOffsetConverter.DefaultUnit);
           Settings.Default.ForceConverter = JsonService.ConvertToJson(ForceConverter.DefaultUnit);
           Settings.Default.DistributedForceConverter = JsonService.ConvertToJson(DistributedForceConverter.DefaultUnit);
           // Persists the user settings; until this call, the new values last only for this
           // session.
           Settings.Default.Save();
        }

        /// <summary>
        /// Loads default units
        /// </summary>
        internal static void LoadDefaultUnits()
        {
            //Load axes converter default unit
            LoadDefaultUnit(AxesConverter, Settings.Default.AxesConverter);

            //Load strinter offset converter default unit
            LoadDefaultUnit(StringersOffsetConverter, Settings.Default.StringersOffsetConverter);

            //Load force converter default unit
            LoadDefaultUnit(ForceConverter, Settings.Default.ForceConverter);

            //Load distributed force converter default unit
            LoadDefaultUnit(DistributedForceConverter, Settings.Default.DistributedForceConverter);
        }

        /// <summary>
        /// Loads default unit and sets it as default. Sets unit settings to default unit
        /// </summary>
        /// <param name="unitConverter"></param>
        /// <param name="json"></param>
        internal static void LoadDefaultUnit<Unit>(PolyUnits.Library.UnitConverter<Unit> unitConverter, string? json) where Unit : Enum
        {
            // If the conversion throws, for example on text that does not parse, the exception is
            // ignored and the DefaultUnit from the field initializer is kept.
            try
            {
                // The settings type uses the same Unit enum as the converter, so the force
                // converter, for example, reads UnitSettings<Force>.
                unitConverter.DefaultUnit = JsonService.ConvertToModel<PolyUnits.Library.UnitSettings<Unit>>(json);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Sets all units to default units
        /// </summary>
        internal static void SetUnitsToDefault()
        {
            // Called at startup after the saved defaults are loaded, so every quantity starts in
            // its default unit.
            AxesConverter.SelectedUnit = Copy(AxesConverter.DefaultUnit);
            StringersOffsetConverter.SelectedUnit = Copy(StringersOffsetConverter.DefaultUnit);
            ForceConverter.SelectedUnit = Copy(ForceConverter.DefaultUnit);
            DistributedForceConverter.SelectedUnit = Copy(DistributedForceConverter.DefaultUnit);
        }

        /// <summary>
        /// A separate settings object, so editing the selected units leaves the default as it is.
        /// </summary>
        private static UnitSettings<Unit> Copy<Unit>(UnitSettings<Unit> settings) where Unit : Enum
        {
            return new()
            {
                DefaultUnit = settings.DefaultUnit,
                MaximumNumbersOfDecimals = settings.MaximumNumbersOfDecimals,
                MinimumSignificantFigures = settings.MinimumSignificantFigures
            };
        }
    }
}
