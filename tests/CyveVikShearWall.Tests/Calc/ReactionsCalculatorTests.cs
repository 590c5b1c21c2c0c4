/*
 * Checks ReactionsCalculator, which finds the base reactions for one load combination. These are
 * uniform compression blocks, horizontal stringer reactions along the base and, when needed,
 * anchorage forces at two given x positions. Every test that gets a result also checks equilibrium
 * through AssertEquilibrium. The compression limit caps a block's force per length; a moment the
 * blocks cannot balance either calls for anchorage or throws ModelUnstableException.
 */
using CyveVik.Tool.Wall.Library.Calculators.Reactions;
using CyveVik.Tool.Wall.Library.Exceptions;
using CyveVik.Tool.Wall.Library.Models;
using Xunit;
using static CyveVikShearWall.Tests.Calc.CalcWalls;

namespace CyveVikShearWall.Tests.Calc
{
    public class ReactionsCalculatorTests
    {
        /// <summary>
        /// Loads plus reactions sum to zero in Fx, Fy and M about the origin (M = Fx*y - Fy*x);
        /// uniform reactions are per length along the base, stringer reactions total forces at y = 0.
        /// </summary>
        private static void AssertEquilibrium(Wall wall, WallReactions reactions, double momentTolerance = 1e-6)
        {
            // Stringer reactions act at y = 0, so they add only to Fx and nothing to the moment.
            double sumFx = wall.PointLoads.Sum(item => item.ForceFx) + reactions.StringerReactions.Sum(item => item.Force);
            double sumFy = wall.PointLoads.Sum(item => item.ForceFy);
            double sumM = wall.PointLoads.Sum(item => item.ForceFx * item.Coordinate.Y - item.ForceFy * item.Coordinate.X);
            foreach (var item in reactions.UniformReactions)
            {
                // Force per length times length gives the block's total, which acts at its
                // midpoint.
                double fy = item.Force * (item.CoordinateEnd.X - item.CoordinateStart.X);
                sumFy += fy;
                sumM -= fy * (item.CoordinateStart.X + item.CoordinateEnd.X) / 2;
            }
            // AnchorageForces is null when no anchorage is needed, as several tests assert.
            foreach (var item in reactions.AnchorageForces ?? Enumerable.Empty<PointLoad>())
            {
                sumFy += item.ForceFy;
                sumM -= item.ForceFy * item.Coordinate.X;
            }
            Assert.Equal(0, sumFx, 6);
            Assert.Equal(0, sumFy, 6);
            Assert.True(Math.Abs(sumM) < momentTolerance, $"sum M = {sumM}");
        }

        private static WallReactions Calculate(Wall wall, double maxCompression) =>
            ReactionsCalculator.Calculate(wall, LC1, maxCompression, 0.2, 5.8);

        [Fact]
        public void Calculate_CompressionOnly_BlockUnderTheResultantCarriesTheLoad()
        {
            var wall = Wall(pointLoads: new() { Load(3, 3, 20, -100) });

            var reactions = Calculate(wall, 1000);

            var block = Assert.Single(reactions.UniformReactions);
            // The load's moment about the origin is 20 × 3 + 100 × 3 = 360, so the 100 of
            // compression must act at x 3.6. A block ending at the edge 6 with its midpoint there
            // starts at 1.2, and 100 / 4.8 gives 20.83.
            Assert.Equal(1.2, block.CoordinateStart.X, 2);
            Assert.Equal(6, block.CoordinateEnd.X, 6);
            Assert.Equal(20.83, block.Force, 1);
            Assert.Equal(-20, reactions.StringerReactions.Sum(item => item.Force), 6);
            Assert.Null(reactions.AnchorageForces);
            // The block is found to 1/10000 of the zone, so the moment is balanced to about 0.01.
            AssertEquilibrium(wall, reactions, 0.05);
        }

        [Fact]
        public void Calculate_CompressionOverTheMaximum_AddsAnchorageOnTheOtherSide()
        {
            var wall = Wall(pointLoads: new() { Load(1, 3, 0, -100) });

            var reactions = Calculate(wall, 40);

            var block = Assert.Single(reactions.UniformReactions);
            // With the block capped at 40 and starting at the left edge, equilibrium fixes it at
            // about 2.70 long and the anchorage at about -7.8.
            Assert.Equal((0, 40), (block.CoordinateStart.X, block.Force));
            var anchorage = Assert.Single(reactions.AnchorageForces);
            Assert.Equal(5.8, anchorage.Coordinate.X);
            Assert.True(anchorage.ForceFy < 0);
            AssertEquilibrium(wall, reactions);
        }

        [Fact]
        public void Calculate_MomentWithoutVerticalLoad_AnchorageLeftAndBlockAtTheRightEdge()
        {
            var wall = Wall(pointLoads: new() { Load(3, 3, 10, 0) });

            var reactions = Calculate(wall, 100);

            var anchorage = Assert.Single(reactions.AnchorageForces);
            Assert.Equal(0.2, anchorage.Coordinate.X);
            // A couple holds the moment 10 × 3 = 30: 5.196 over the 0.052 block centred at 5.974
            // against -5.196 at 0.2, and 5.196 × 5.774 ≈ 30.
            Assert.Equal(-5.196, anchorage.ForceFy, 3);
            var block = Assert.Single(reactions.UniformReactions);
            Assert.Equal((5.948, 6.0, 100.0), (Math.Round(block.CoordinateStart.X, 3), block.CoordinateEnd.X, block.Force));
            AssertEquilibrium(wall, reactions);
        }

        [Fact]
        public void Calculate_UpliftBetweenTheAnchorages_SplitsOverBoth()
        {
            var wall = Wall(pointLoads: new() { Load(3, 3, 0, 10) });

            var reactions = Calculate(wall, 1000);

            Assert.Empty(reactions.UniformReactions);
            // An uplift of 10 at x 3, midway between the anchorages, splits evenly between them.
            Assert.Equal(new[] { (0.2, -5.0), (5.8, -5.0) },
                reactions.AnchorageForces.Select(item => (item.Coordinate.X, Math.Round(item.ForceFy, 8))));
            AssertEquilibrium(wall, reactions);
        }

        [Fact]
        public void Calculate_OnlyHorizontalLoad_SpreadsItOverTheBase()
        {
            var wall = Wall(pointLoads: new() { Load(0, 0, 10, 0) });

            var reactions = Calculate(wall, 1000);

            Assert.Empty(reactions.UniformReactions);
            Assert.Null(reactions.AnchorageForces);
            var stringer = Assert.Single(reactions.StringerReactions);
            // A load at the origin has no moment, so it only needs the base stringer reaction over
            // the full width.
            Assert.Equal((0.0, 6.0, -10.0), (stringer.CoordinateStart.X, stringer.CoordinateEnd.X, stringer.Force));
            AssertEquilibrium(wall, reactions);
        }

        [Fact]
        public void Calculate_CompressionCapacityExhausted_ThrowsModelUnstable()
        {
            var wall = Wall(pointLoads: new() { Load(3, 3, 100, -1) });

            // A moment of 100 × 3 = 300 against a limit of 1 per length leads to
            // ModelUnstableException.
            Assert.Throws<ModelUnstableException>(() => Calculate(wall, 1));
        }

        [Fact]
        public void Calculate_NestedBaseOpenings_NoCompressionInsideTheOuterOpening()
        {
            var wall = Wall(new() { Opening(1, 0, 5, 2), Opening(2, 0, 3, 1) }, new() { Load(3, 3, 0, -100) });

            var reactions = Calculate(wall, 1000);

            // Compression appears only outside the outer opening 1..5, and the symmetric load
            // gives each side half of the 100.
            Assert.Equal(new[] { (0.0, 1.0, 50.0), (5.0, 6.0, 50.0) },
                reactions.UniformReactions.Select(item => (item.CoordinateStart.X, item.CoordinateEnd.X, Math.Round(item.Force, 8))));
            AssertEquilibrium(wall, reactions);
        }

        [Fact]
        public void Calculate_OutermostZoneBeyondTheAnchorage_CapacityExhaustedThrows()
        {
            // A door at the base puts the outermost zone on the far side of the anchorage, where
            // it cannot resist; the last zone that can is then the last one tried.
            var left = Wall(new() { Opening(0.6, 0, 1.4, 2) }, new() { Load(6, 3, 100, -1) });
            var right = Wall(new() { Opening(4.6, 0, 5.4, 2) }, new() { Load(0, 3, -100, -1) });

            // The door at 0.6..1.4 contains the left anchorage at 1.0, so the zone 0..0.6 lies
            // beyond it. The right wall mirrors this with the door at 4.6..5.4 and the anchorage
            // at 5.0.
            Assert.Throws<ModelUnstableException>(() => ReactionsCalculator.Calculate(left, LC1, 10, 1.0, 5.8));
            Assert.Throws<ModelUnstableException>(() => ReactionsCalculator.Calculate(right, LC1, 10, 0.2, 5.0));
        }
    }
}
