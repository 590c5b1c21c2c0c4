/*
 * Checks how ConvertToCyveVikAPIModel turns a calculation wall into the solver model. It copies
 * the grid lines, moves point, uniform and stringer loads onto grid nodes or segments, adds
 * supports and openings, and lists inactive stringers. Where the split over nodes is not fixed,
 * the tests compare force and moment sums about the origin (M = Fx*y - Fy*x) instead of single
 * node values. A load with no active stringer within reach makes the conversion throw.
 */
using CyveVik.Tool.Wall.Library.Exceptions;
using CyveVik.Tool.Wall.Library.Models;
using CyveVikAPI.Enums;
using Xunit;
using static CyveVikShearWall.Tests.Calc.CalcWalls;

namespace CyveVikShearWall.Tests.Calc
{
    public class CyveVikExportTests
    {
        private static Coordinate C(double x, double y) => new(x, y);

        [Fact]
        public void ConvertToCyveVikAPIModel_MovesLoadsOntoTheGridAndAddsSupports()
        {
            var wall = Wall(pointLoads: new() { Load(3, 3, 20, -100) },
                uniformLoads: new() { new UniformLoad(LC1, C(0, 3), C(6, 3), -10) },
                stringerLoads: new() { new StringerLoad(LC1, C(0, 2.9), C(6, 2.9), 50) });

            var model = wall.ConvertToCyveVikAPIModel();

            Assert.Equal(wall.GetStringerXValues(), model.xCoordinatesArr);
            Assert.Equal(wall.GetStringerYValues(), model.yCoordinatesArr);
            var loadCombination = Assert.Single(model.LoadCombinationsArr);
            Assert.Equal("LC1", loadCombination.Name);

            // Every node load sits on a grid node, and the loads keep the applied force and moment.
            var nodeLoads = loadCombination.NodeLoadsArr;
            Assert.All(nodeLoads, item => Assert.Contains(item.XCoordinate, model.xCoordinatesArr));
            Assert.All(nodeLoads, item => Assert.Contains(item.YCoordinate, model.yCoordinatesArr));
            // Only the point and uniform loads land on nodes; the stringer load of 50 is exported
            // on its own. So Fx sums to the point load's 20 and Fy to -100 + (-10 × 6) = -160.
            Assert.Equal(20, nodeLoads.Sum(item => item.Fx), 6);
            Assert.Equal(-160, nodeLoads.Sum(item => item.Fy), 6);
            // The expected moment uses the applied positions: 20 × 3 + 100 × 3 + 60 × 3 (the
            // uniform resultant sits at x 3), that is 540. Moving the loads onto grid nodes must
            // therefore leave the moment unchanged.
            Assert.Equal(20 * 3 + 100 * 3 + 10 * 6 * 3, nodeLoads.Sum(item => item.Fx * item.YCoordinate - item.Fy * item.XCoordinate), 6);
            // Loads that reach one node from several sources are summed there.
            Assert.Equal(nodeLoads.Length, nodeLoads.Select(item => (item.XCoordinate, item.YCoordinate)).Distinct().Count());

            // The stringer load is cut into one load per grid segment of the top line.
            var stringerLoads = loadCombination.StringerLoadsArr;
            Assert.Equal(3, stringerLoads.Length);
            // Spreading 50 over three segments gives 16.667 each, so the total stays 50 although
            // the load ran from x 0 to 6 and the grid spans only 0.1 to 5.9.
            Assert.All(stringerLoads, item => Assert.Equal((2.9, 2.9, 16.667), (item.Y1, item.Y2, Math.Round(item.F, 3))));
            Assert.Equal(new[] { 0.1, 2.03333333, 3.96666667 }, stringerLoads.Select(item => item.X1).Order());

            Assert.Equal(new[] { (0.1, 0.1, true, true), (5.9, 0.1, false, true) },
                model.NodeSupportsArr.Select(item => (item.X, item.Y, item.FxFixed, item.FyFixed)));
            // With no opening there is nothing to list here; the next test finds its one inactive
            // stringer in this array.
            Assert.Empty(model.StringersArr);
        }

        [Fact]
        public void ConvertToCyveVikAPIModel_MarksTheOpeningAndItsInactiveStringers()
        {
            var model = Wall(new() { Opening(2, 1, 4, 2, 0.1) }).ConvertToCyveVikAPIModel();

            var opening = Assert.Single(model.OpeningsArr);
            // The exported rectangle is the opening grown by 0.1 on every side: x 2..4 becomes
            // 1.9..4.1 and y 1..2 becomes 0.9..2.1, the lines WallGridTests expects for the same
            // opening.
            Assert.Equal((1.9, 4.1, 0.9, 2.1, true), (opening.X1, opening.X2, opening.Y1, opening.Y2, opening.IsFictitious));
            var stringer = Assert.Single(model.StringersArr);
            Assert.Equal((3.0, 3.0, 0.9, 2.1, StringerType.Inactive), (stringer.X1, stringer.X2, stringer.Y1, stringer.Y2, stringer.StringerType));
        }

        [Fact]
        public void ConvertToCyveVikAPIModel_VerticalUniformLoadBecomesFxOnTheHorizontalLines()
        {
            var wall = Wall(uniformLoads: new() { new UniformLoad(LC1, C(6, 0), C(6, 3), 10) });

            var nodeLoads = Assert.Single(wall.ConvertToCyveVikAPIModel().LoadCombinationsArr).NodeLoadsArr;

            Assert.Equal(new[] { 0.1, 1.5, 2.9 }, nodeLoads.Select(item => item.YCoordinate).Order());
            Assert.All(nodeLoads, item => Assert.Equal((5.9, 0.0), (item.XCoordinate, item.Fy)));
            Assert.Equal(30, nodeLoads.Sum(item => item.Fx), 6);
            // The total is 10 × 3 = 30 with its resultant at mid-height 1.5, and the nodes at 0.1,
            // 1.5 and 2.9 are symmetric about it.
            Assert.Equal(10 * 3 * 1.5, nodeLoads.Sum(item => item.Fx * item.YCoordinate), 6);
        }

        [Fact]
        public void ConvertToCyveVikAPIModel_PointLoadOnInactiveStringersGoesToTheActiveOnesBesideIt()
        {
            // A user line at y 1.5 crosses the opening, so the node (3, 1.5) joins inactive
            // stringers only.
            var settings = new StringerSettings(new(), new() { 1.5 }, false, false, 2, 2);
            var wall = Wall(new() { Opening(2, 1, 4, 2, 0.1) }, stringerSettings: settings, pointLoads: new() { Load(3, 1.5, 10, -20) });

            var nodeLoads = Assert.Single(wall.ConvertToCyveVikAPIModel().LoadCombinationsArr).NodeLoadsArr;

            // Fy goes to the nodes beside the opening on y 1.5, and Fx goes to those above and
            // below it on x 3. The load sits midway, so each pair takes half: 10 × 1.9 + 10 × 4.1
            // = 20 × 3 and 5 × 0.9 + 5 × 2.1 = 10 × 1.5.
            Assert.Equal(new[] { (1.9, 1.5, 0.0, -10.0), (3.0, 0.9, 5.0, 0.0), (3.0, 2.1, 5.0, 0.0), (4.1, 1.5, 0.0, -10.0) },
                nodeLoads.Select(item => (item.XCoordinate, item.YCoordinate, Math.Round(item.Fx, 6), Math.Round(item.Fy, 6))).Order());
        }

        [Fact]
        public void ConvertToCyveVikAPIModel_LoadBetweenAnOutermostStringerAndAnInactiveOne_SpansTheInactiveOne()
        {
            // Openings at the left, right and top edges with user lines through them: at y 1.5 the
            // stringers at x 0.6 and 5.4 are inactive, and at x 3 the one at y 2.5.
            var settings = new StringerSettings(new() { 0.6, 5.4 }, new() { 1.5, 2.5 }, false, false, 2, 2);
            var openings = new List<Opening> { Opening(0.2, 1, 1, 2, 0.1), Opening(5, 1, 5.8, 2, 0.1), Opening(2, 2.2, 4, 2.8, 0.1) };
            var wall = Wall(openings, stringerSettings: settings, pointLoads: new() { Load(0.35, 1.5, 0, -3) },
                uniformLoads: new() { new UniformLoad(LC1, C(5.5, 1.5), C(5.8, 1.5), -10), new UniformLoad(LC1, C(3, 2.6), C(3, 2.8), 10) });

            var nodeLoads = Assert.Single(wall.ConvertToCyveVikAPIModel().LoadCombinationsArr).NodeLoadsArr;

            // Each load reaches the two active lines across its grown opening: the point load at x
            // 0.35 goes to x 0.1 and 1.1, the right uniform load to x 4.9 and 5.9, and the
            // vertical one at x 3 to y 2.1 and 2.9.
            Assert.Equal(new[] { (0.1, 1.5), (1.1, 1.5), (3.0, 2.1), (3.0, 2.9), (4.9, 1.5), (5.9, 1.5) },
                nodeLoads.Select(item => (item.XCoordinate, item.YCoordinate)).Order());
            Assert.Equal((2, -6), (Math.Round(nodeLoads.Sum(item => item.Fx), 6), Math.Round(nodeLoads.Sum(item => item.Fy), 6)));
            // With two nodes, force and moment fix the split. For the point load of -3 at x 0.35
            // this gives -2.25 at x 0.1 and -0.75 at x 1.1, since 0.225 + 0.825 = 3 × 0.35.
            Assert.Equal(2 * 2.7 + 3 * 0.35 + 3 * 5.65, nodeLoads.Sum(item => item.Fx * item.YCoordinate - item.Fy * item.XCoordinate), 6);
        }

        [Fact]
        public void ConvertToCyveVikAPIModel_LoadBetweenInactiveStringersOnly_Throws()
        {
            // User lines inside the opening give horizontal stringers at y 1.3 and 1.7 that are
            // inactive on both sides of x = 3.5.
            var settings = new StringerSettings(new() { 2.5, 3.5 }, new() { 1.3, 1.7 }, false, false, 2, 2);
            var wall = Wall(new() { Opening(2, 1, 4, 2, 0.1) }, stringerSettings: settings,
                uniformLoads: new() { new UniformLoad(LC1, C(3.5, 1.4), C(3.5, 1.6), 10) });

            Assert.Throws<ModelCouldNotConvertToCyveVikException>(() => wall.ConvertToCyveVikAPIModel());
        }
    }
}
