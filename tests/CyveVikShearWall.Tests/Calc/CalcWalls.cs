/*
 * Builds the walls, openings and point loads the calculation tests share, all tied to the one load
 * combination LC1.
 */
using CyveVik.Tool.Wall.Library.Models;

namespace CyveVikShearWall.Tests.Calc
{
    /// <summary>
    /// A 6 x 3 wall with edge stringers 0.1 inside its sides and at most 2 between stringers.
    /// </summary>
    internal static class CalcWalls
    {
        /// <summary>
        /// A single shared instance: it is the only load combination of every wall built here, and
        /// Load places each point load in this same object.
        /// </summary>
        internal static readonly LoadCombination LC1 = new("LC1");

        internal static Wall Wall(List<Opening>? openings = null, List<PointLoad>? pointLoads = null,
            List<UniformLoad>? uniformLoads = null, List<StringerLoad>? stringerLoads = null,
            StringerSettings? stringerSettings = null)
        {
            var geometry = new WallGeometry(new Coordinate(0, 0), new Coordinate(6, 3))
            {
                StringerDistanceFromLeft = 0.1,
                StringerDistanceFromRight = 0.1,
                StringerDistanceFromTop = 0.1,
                StringerDistanceFromBottom = 0.1,
            };
            // Each omitted list becomes a new empty list, so walls built by separate calls share
            // no lists.
            return new Wall(geometry, openings ?? new(), new List<LoadCombination> { LC1 }, uniformLoads ?? new(),
                stringerLoads ?? new(), pointLoads ?? new(),
                stringerSettings ?? new StringerSettings(new(), new(), false, false, 2, 2));
        }

        /// <summary>
        /// The one offset is set on all four sides of the opening; it defaults to 0.
        /// </summary>
        internal static Opening Opening(double x1, double y1, double x2, double y2, double offset = 0) =>
            new(new Coordinate(x1, y1), new Coordinate(x2, y2))
            {
                StringerDistanceFromLeft = offset,
                StringerDistanceFromRight = offset,
                StringerDistanceFromTop = offset,
                StringerDistanceFromBottom = offset,
            };

        /// <summary>
        /// fx and fy are the load's components at (x, y), always in LC1.
        /// </summary>
        internal static PointLoad Load(double x, double y, double fx, double fy) => new(LC1, new Coordinate(x, y), fx, fy);
    }
}
