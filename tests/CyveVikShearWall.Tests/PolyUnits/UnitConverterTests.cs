/*
 * Checks that length values made by the converter store an SI number but read and write their text
 * in the converter's currently selected unit. The tests cover conversion, rejected input, stray
 * decimal points in typed text and a comma-decimal culture.
 */
using System.Globalization;
using PolyUnits.Library;
using PolyUnits.Library.Units;
using Xunit;

namespace CyveVikShearWall.Tests.PolyUnits
{
    public class UnitConverterTests
    {
        [Fact]
        public void ValueWithUnit_ShowsAndTakesValuesInTheSelectedUnit()
        {
            var converter = new UnitConverter<Length>();
            converter.SelectedUnit.DefaultUnit = Length.mm;
            var value = converter.CreateValueWithUnit(1.25);

            // 1.25 m is 1250 mm, and the display string adds a group separator and the unit.
            Assert.Equal("1250", value.Value);
            Assert.Equal("1,250mm", value.GetDisplayString(true));

            // The value created above follows this change, so the "2" set below is read as 2 feet,
            // which is 2 × 0.3048 = 0.6096 m.
            converter.SelectedUnit.DefaultUnit = Length.feet;
            Assert.Equal(1.25 / 0.3048, converter.GetValue(1.25), 10);

            value.Value = "2";
            Assert.Equal(0.6096, value.GetSIValue(), 10);
        }

        [Fact]
        public void ValueWithUnit_RefusesValuesItCannotTake()
        {
            var converter = new UnitConverter<Length>();
            Assert.Throws<ArgumentException>(() => converter.CreateValueWithUnit(double.NaN));

            var value = converter.CreateValueWithUnit(3);
            value.Value = "abc";
            // Neither the unparsable text nor the NaN SI value replaces the stored 3.
            value.SetSIValue(double.NaN);
            Assert.Equal(3, value.GetSIValue());
        }

        [Fact]
        public void TypedText_KeepsOnlyItsFirstDecimalPoint()
        {
            var converter = new UnitConverter<Length>();
            converter.SelectedUnit.DefaultUnit = Length.m;
            var value = converter.CreateValueWithUnit(0);
            var nullable = converter.CreateNullableValueWithUnit(null);

            // Everything from the second decimal point on is dropped, so these read as 0.9999 and
            // 1.5.
            value.Value = "0.9999..";
            nullable.Value = "1.5.";

            Assert.Equal(0.9999, value.GetSIValue(), 10);
            Assert.Equal(1.5, nullable.GetSIValue()!.Value, 10);
        }

        [Fact]
        public void Values_ReadAndShowDecimalsUnderACommaCulture()
        {
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var converter = new UnitConverter<Length>();
                converter.SelectedUnit.DefaultUnit = Length.m;
                var value = converter.CreateValueWithUnit(0);
                var nullable = converter.CreateNullableValueWithUnit(2.5);

                // Text with a point still parses as 1.25, while the Value text is written with the
                // culture's comma.
                value.Value = "1.25";

                Assert.Equal(1.25, value.GetSIValue(), 10);
                Assert.Equal("1,25", value.Value);
                Assert.Equal("2,5", nullable.Value);
            }
            finally
            {
                // Restoring the culture keeps later code on this thread from running under de-DE.
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
