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
            var converter = new UnitConverter<Lenght>();
            converter.SelectedUnit.DefaultUnit = Lenght.mm;
            var value = converter.CreateValueWithUnit(1.25);

            Assert.Equal("1250", value.Value);
            Assert.Equal("1,250mm", value.GetDisplayString(true));

            converter.SelectedUnit.DefaultUnit = Lenght.feet;
            Assert.Equal(1.25 / 0.3048, converter.GetValue(1.25), 10);

            value.Value = "2";
            Assert.Equal(0.6096, value.GetSIValue(), 10);
        }

        [Fact]
        public void ValueWithUnit_RefusesValuesItCannotTake()
        {
            var converter = new UnitConverter<Lenght>();
            Assert.Throws<ArgumentException>(() => converter.CreateValueWithUnit(double.NaN));

            var value = converter.CreateValueWithUnit(3);
            value.Value = "abc";
            value.SetSIValue(double.NaN);
            Assert.Equal(3, value.GetSIValue());
        }
    }
}
