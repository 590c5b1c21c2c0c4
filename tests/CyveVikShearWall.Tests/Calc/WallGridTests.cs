/*
 * Checks the stringer grid of the calculation wall: where its lines fall, how many stringers they
 * make and which of them are active.
 */
using Xunit;
using static CyveVikShearWall.Tests.Calc.CalcWalls;

namespace CyveVikShearWall.Tests.Calc
{
    public class WallGridTests
    {
        [Fact]
        public void Grid_SplitsGapsOverTheMaximumSpacing()
        {
            var wall = Wall();

            // Gaps above the spacing limit are split evenly: 5.8 into three parts of 1.9333 and
            // 2.8 into two of 1.4.
            Assert.Equal(new[] { 0.1, 2.03333333, 3.96666667, 5.9 }, wall.GetStringerXValues());
            Assert.Equal(new[] { 0.1, 1.5, 2.9 }, wall.GetStringerYValues());
            var stringers = wall.GetStringers();
            // 4 x lines and 3 y lines give 3 × 3 horizontal plus 4 × 2 vertical stringers; with
            // the opening the count becomes 4 × 4 + 5 × 3 = 31.
            Assert.Equal(17, stringers.Count);
            Assert.All(stringers, item => Assert.True(item.Active));
        }

        [Fact]
        public void Grid_AddsOpeningLinesAndDeactivatesTheStringerInsideTheOpening()
        {
            var wall = Wall(new() { Opening(2, 1, 4, 2, 0.1) });

            Assert.Equal(new[] { 0.1, 1.9, 3, 4.1, 5.9 }, wall.GetStringerXValues());
            Assert.Equal(new[] { 0.1, 0.9, 2.1, 2.9 }, wall.GetStringerYValues());
            var stringers = wall.GetStringers();
            Assert.Equal(31, stringers.Count);
            var inactive = Assert.Single(stringers, item => !item.Active);
            Assert.Equal((3.0, 0.9, 3.0, 2.1), (inactive.Coordinate1.X, inactive.Coordinate1.Y, inactive.Coordinate2.X, inactive.Coordinate2.Y));
        }
    }
}
