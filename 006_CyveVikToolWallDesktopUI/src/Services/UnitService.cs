/*
 * Keeps four process-wide unit converters: axis lengths, stringer offsets, forces and distributed
 * forces. Each has a selected unit, metric and imperial defaults, a fallback default and a list of
 * recommended units. The static constructor runs after the field initializers. It replaces each
 * DefaultUnit with the one stored in the application settings when that can be read, then makes
 * the defaults the selected units. SaveDefaultUnits writes the currently selected units back to
 * the settings, so on the next start they become both the default and the selected units.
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
        /// Global unit converter for lenght
        /// </summary>
        public static UnitConverter<Lenght> AxesConverter { get; private set; } = new()
        {
            Name = "Axes",
            SelectedUnit = new() { DefaultUnit = Lenght.Meter, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            DefaultImperialUnit = new() { DefaultUnit = Lenght.Foot, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            DefaultMetricUnit = new() { DefaultUnit = Lenght.Meter, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            DefaultUnit = new() { DefaultUnit = Lenght.Meter, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            RecomendedUnits = new()
            {
                Lenght.Millimeter,
                Lenght.Centimeter,
                Lenght.Meter,
                Lenght.Inch,
                Lenght.Foot,
            }
        };

        /// <summary>
        /// Global unit converter for lenght
        /// </summary>
        public static UnitConverter<Lenght> StringersOffsetConverter { get; private set; } = new()
        {
            Name = "Stringer offset",
            SelectedUnit = new() { DefaultUnit = Lenght.Millimeter, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            DefaultImperialUnit = new() { DefaultUnit = Lenght.Inch, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            DefaultMetricUnit = new() { DefaultUnit = Lenght.Millimeter, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            DefaultUnit = new() { DefaultUnit = Lenght.Millimeter, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            RecomendedUnits = new()
            {
                Lenght.Millimeter,
                Lenght.Centimeter,
                Lenght.Meter,
                Lenght.Inch,
                Lenght.Foot,
            }
        };

        /// <summary>
        /// Global unit converter for force
        /// </summary>
        public static UnitConverter<Force> ForceConverter { get; private set; } = new()
        {
            Name = "Force",
            SelectedUnit = new() { DefaultUnit = Force.Kilonewton, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            DefaultImperialUnit = new() { DefaultUnit = Force.Kilopound, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            DefaultMetricUnit = new() { DefaultUnit = Force.Kilonewton, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            DefaultUnit = new() { DefaultUnit = Force.Kilonewton, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            RecomendedUnits = new()
            {
                Force.Newton, 
                Force.Kilonewton,
                Force.Pound, 
                Force.Kilopound
            }

        };

        /// <summary>
        /// Global unit converter for distributed force
        /// </summary>
        public static UnitConverter<ForcePerUnitLength> DistributedForceConverter { get; private set; } = new()
        {
            Name = "Distributed force",
            SelectedUnit = new() { DefaultUnit = ForcePerUnitLength.KilonewtonPerMeter, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            DefaultImperialUnit = new() { DefaultUnit = ForcePerUnitLength.KilopoundPerFoot, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            DefaultMetricUnit = new() { DefaultUnit = ForcePerUnitLength.KilonewtonPerMeter, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            DefaultUnit = new() { DefaultUnit = ForcePerUnitLength.KilonewtonPerMeter, MaximumNumbersOfDecimals = 2, MinimumSignificantFigures = 3 },
            RecomendedUnits = new()
            {
                ForcePerUnitLength.PoundPerInch,
                ForcePerUnitLength.PoundPerFoot,
                ForcePerUnitLength.NewtonPerMeter,
                ForcePerUnitLength.KilonewtonPerMeter,
                ForcePerUnitLength.NewtonPerMillimeter,
                ForcePerUnitLength.KipPerInch,
                ForcePerUnitLength.KipPerFoot,
                ForcePerUnitLength.KilopoundPerFoot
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
           // Stores SelectedUnit, not DefaultUnit, so the user's current choice becomes the saved
           // default. DefaultUnit in memory is not changed, so SetUnitsToDefault later in this
           // session still returns to the defaults loaded at startup. LoadDefaultUnits reads back
           // the same four setting keys.
           Settings.Default.AxesConverter = JsonService.ConvertToJson(AxesConverter.SelectedUnit);
           Settings.Default.StringersOffsetConverter = JsonService.ConvertToJson(StringersOffsetConverter.SelectedUnit);
           Settings.Default.ForceConverter = JsonService.ConvertToJson(ForceConverter.SelectedUnit);
           Settings.Default.DistributedForceConverter = JsonService.ConvertToJson(DistributedForceConverter.SelectedUnit);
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
            AxesConverter.SelectedUnit = AxesConverter.DefaultUnit;
            StringersOffsetConverter.SelectedUnit = StringersOffsetConverter.DefaultUnit;
            ForceConverter.SelectedUnit = ForceConverter.DefaultUnit;
            DistributedForceConverter.SelectedUnit = DistributedForceConverter.DefaultUnit;
        }
    }
}
