/*
 * Tags enum members with a display name and a ratio that turns a value in that unit into SI by
 * multiplication, and reads them back by reflection via the member named by the value's ToString.
 */
using System;
using System.Linq;
using System.Reflection;

namespace PolyUnits.Library.Units
{
    /// <summary>
    /// Internal, with an internal constructor, so only enums in this assembly can carry it.
    /// </summary>
    class UnitAttribute : Attribute
    {
        internal UnitAttribute(string unitName, double conversion)
        {
            DisplayName = unitName;
            ConversionRatio = conversion;
        }

        internal string DisplayName { get; private set; }
        internal double ConversionRatio { get; private set; }
    }

    public static class UnitExtension
    {
        public static string GetUnitDisplayName(this Enum enumType)
        {
            // A value with no named member makes First throw, and a member without the attribute
            // fails on the null result.
            return enumType.GetType()
                           .GetMember(enumType.ToString())
                           .First()
                           .GetCustomAttribute<UnitAttribute>()
                           .DisplayName;
        }

        public static double GetUnitConversionRatio(this Enum enumType)
        {
            return enumType.GetType()
                           .GetMember(enumType.ToString())
                           .First()
                           .GetCustomAttribute<UnitAttribute>()
                           .ConversionRatio;
        }
    }
}
