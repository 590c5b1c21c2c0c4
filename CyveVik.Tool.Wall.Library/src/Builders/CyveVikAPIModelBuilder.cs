/*
 * Builds one CyveVikModel through chained calls: each Add method copies or converts wall data
 * (grid coordinates, load combination names, openings, loads, supports and inactive stringers)
 * into the single model made in the private constructor, and returns the builder so calls can be
 * chained. Loads are first converted against the stringers by extension methods, then added as
 * node or stringer loads keyed by load combination name. CheckCyveVikModel compares the model's
 * coordinate array lengths with the input counts, and Build hands back the same instance that
 * every Add call changed.
 */
using CyveVik.Tool.Wall.Library.Builders.CyveVikAPIConverters;
using CyveVik.Tool.Wall.Library.Exceptions;
using CyveVik.Tool.Wall.Library.Models;
using CyveVikAPI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyveVik.Tool.Wall.Library.Builders
{
    internal class CyveVikAPIModelBuilder
    {
        /// <summary>
        /// The constructor is private, so this is the only way to get a builder; each call starts
        /// from a new, empty model.
        /// </summary>
        internal static CyveVikAPIModelBuilder NewBuilder()
        {
            return new CyveVikAPIModelBuilder();
        }

        private CyveVikAPIModelBuilder()
        {
            CyveVikModel = new CyveVikModel();
        }

        /// <summary>
        /// Set once in the constructor and changed in place by every Add method, so the model Build
        /// returns still changes if more Add calls follow.
        /// </summary>
        CyveVikModel CyveVikModel { get; }

        internal CyveVikAPIModelBuilder AddXCoordinatesToCyveVikModel(IEnumerable<double> xValues)
        {
            // A null or empty input is skipped and the builder is returned unchanged; the list is
            // made once so the source is enumerated a single time for the loop.
            if (xValues != null && xValues.Any())
                xValues.ToList().ForEach(item => CyveVikModel.AddXCoordinate(item));

            return this;
        }

        internal CyveVikAPIModelBuilder AddYCoordinatesToCyveVikModel(IEnumerable<double> yValues)
        {
            if (yValues != null && yValues.Any())
                yValues.ToList().ForEach(item => CyveVikModel.AddYCoordinate(item));

            return this;
        }

        internal CyveVikAPIModelBuilder AddLoadCombinationsToCyveVikModel(IEnumerable<LoadCombination> loadCombinations)
        {
            if (loadCombinations != null && loadCombinations.Any())
                loadCombinations.ToList().ForEach(item => CyveVikModel.AddLoadCombination(item.Name));

            return this;
        }

        internal CyveVikAPIModelBuilder AddOpeningsToCyveVikModel(IEnumerable<Opening> openings, WallGeometry wallGeometry)
        {
            // Every opening is added with isFictitious set to true; its bounds come from the
            // opening's stringer coordinates against the given wall geometry, passed as X1, X2,
            // Y1, Y2.
            if (openings != null && openings.Any())
                openings.ToList().ForEach(item => CyveVikModel.AddOpening(isFictitious: true,
                                                                                item.GetStringerX1(wallGeometry),
                                                                                item.GetStringerX2(wallGeometry),
                                                                                item.GetStringerY1(wallGeometry),
                                                                                item.GetStringerY2(wallGeometry)));

            return this;
        }

        internal CyveVikAPIModelBuilder AddUniformLoadsToCyveVikModel(IEnumerable<UniformLoad> uniformLoads, IEnumerable<Stringer> stringers)
        {
            if (uniformLoads != null && uniformLoads.Any())
            {
                List<PointLoad> pointLoads = new();
                // Uniform loads are not sent as line loads: they are turned into point loads
                // against the stringers, and each becomes a node load under its combination name
                // with the last flag false.
                pointLoads.AddRange(uniformLoads.ConvertToPointLoads(stringers));

                pointLoads.ForEach(item => CyveVikModel.AddNodeLoad(item.LoadCombination.Name, item.Coordinate.X, item.Coordinate.Y, item.ForceFx, item.ForceFy, false));
            }

            return this;
        }

        internal CyveVikAPIModelBuilder AddPointLoadsToCyveVikModel(IEnumerable<PointLoad> pointLoads, IEnumerable<Stringer> stringers)
        {
            if (pointLoads != null && pointLoads.Any())
            {
                List<PointLoad> convertedPointLoads = new();
                // Point loads are also run through the stringer conversion before they are added,
                // so what reaches the model is the converted set, not the input as given.
                convertedPointLoads.AddRange(pointLoads.ConvertToPointLoads(stringers));

                convertedPointLoads.ForEach(item => CyveVikModel.AddNodeLoad(item.LoadCombination.Name, item.Coordinate.X, item.Coordinate.Y, item.ForceFx, item.ForceFy, false));
            }

            return this;
        }

        internal CyveVikAPIModelBuilder AddStringerLoadsToCyveVikModel(IEnumerable<StringerLoad> stringerLoads, IEnumerable<Opening> openings, IEnumerable<Stringer> stringers)
        {
            if (stringerLoads != null && stringerLoads.Any())
            {
                // Each result pairs one converted stringer load with the point loads split off
                // from it; the two parts are gathered into separate lists below.
                var convertedStringerLoadsAndPointLoads = stringerLoads.ConvertToStringerLoadOnStringer(stringers, openings);
                var convertedStringerLoads = convertedStringerLoadsAndPointLoads.Select(item => item.Item1).ToList();
                var convertedPointLoads = convertedStringerLoadsAndPointLoads.SelectMany(item => item.Item2).ToList();

                // The divided list replaces the converted one, so only the divided loads are added
                // to the model and counted in the after sums.
                convertedStringerLoads = convertedStringerLoads.DivideStringerLoadsAtStringers(stringers);

                // The model takes the coordinates as start X, end X, start Y, end Y, not as start
                // and end pairs.
                convertedStringerLoads.ForEach(item => CyveVikModel.AddStringerLoad(item.LoadCombination.Name, item.CoordinateStart.X, item.CoordinateEnd.X, item.CoordinateStart.Y, item.CoordinateEnd.Y, item.Force));
                convertedPointLoads.ForEach(item => CyveVikModel.AddNodeLoad(item.LoadCombination.Name, item.Coordinate.X, item.Coordinate.Y, item.ForceFx, item.ForceFy, false));

                // Force is summed by direction and by sign, so a positive and a negative load that
                // cancel each other cannot hide a lost load.
                var horizontalStringerForceBefore = stringerLoads.Where(item => item.IsVertical == false && item.Force < 0).Sum(item => item.Force);
                var horizontalStringerForceBeforePostive = stringerLoads.Where(item => item.IsVertical == false && item.Force > 0).Sum(item => item.Force);
                var verticalStringerForceBefore = stringerLoads.Where(item => item.IsVertical == true && item.Force < 0).Sum(item => item.Force);
                var verticalStringerForceBeforePositive = stringerLoads.Where(item => item.IsVertical == true && item.Force > 0).Sum(item => item.Force);

                // The after sums use only the converted stringer loads. Node loads split off
                // above are not counted here.
                var horizontalStringerForceAfter = convertedStringerLoads.Where(item => item.IsVertical == false && item.Force < 0).Sum(item => item.Force);
                var horizontalStringerForceAfterPostive = convertedStringerLoads.Where(item => item.IsVertical == false && item.Force > 0).Sum(item => item.Force);
                var verticalStringerForceAfter = convertedStringerLoads.Where(item => item.IsVertical == true && item.Force < 0).Sum(item => item.Force);
                var verticalStringerForceAfterPositive = convertedStringerLoads.Where(item => item.IsVertical == true && item.Force > 0).Sum(item => item.Force);

                // Each before minus after difference is rounded to whole units, so drift below
                // half a unit passes. For example, a horizontal negative sum of -10.0 before and
                // -9.6 after gives -0.4, which rounds to 0 and passes, while -9.4 after gives
                // -0.6, which rounds to -1 and throws.
                if (!(Math.Round(horizontalStringerForceBefore - horizontalStringerForceAfter, 0) == 0 &&
                    Math.Round(horizontalStringerForceBeforePostive - horizontalStringerForceAfterPostive, 0) == 0 &&
                    Math.Round(verticalStringerForceBefore - verticalStringerForceAfter, 0) == 0 &&
                    Math.Round(verticalStringerForceBeforePositive - verticalStringerForceAfterPositive, 0) == 0))
                {
                    throw new ModelCouldNotConvertToCyveVikException("All stringerloads could not be converted to the CyveVik model.");
                }
            }

            return this;
        }

        internal CyveVikAPIModelBuilder AddFictiveSupportsToCyveVikModel(IEnumerable<Stringer> stringers)
        {
            // Left and right lists hold the same active vertical stringers sorted in opposite X
            // order, so their first items are the lowest-X and highest-X vertical stringers.
            var leftStringers = stringers.ToList().Where(item => item.IsVertical == true && item.Active).OrderBy(item => item.Coordinate1.X).ThenBy(item => item.Coordinate1.Y);
            var rightStringers = stringers.ToList().Where(item => item.IsVertical == true && item.Active).OrderByDescending(item => item.Coordinate1.X).ThenBy(item => item.Coordinate1.Y);

            // Horizontal active stringers sorted by Y, then X, so the first one has the lowest Y.
            var topStringers = stringers.ToList().Where(item => item.IsHorizontal == true && item.Active).OrderBy(item => item.Coordinate1.Y).ThenBy(item => item.Coordinate1.X);

            // At least two active vertical and two active horizontal stringers are needed, or no
            // supports are placed and an exception is thrown; the right list holds the same
            // stringers as the left, so its count is covered too.
            if (leftStringers.Count() >= 2 && topStringers.Count() >= 2)
            {

                var firstLeftStringer = leftStringers.First();
                var firstRightStringer = rightStringers.First();
                var firstTopStringer = topStringers.First();

                // When the first vertical and the first horizontal stringer start at the same
                // point, one support with both flags true goes there and one with only the second
                // flag on the right stringer; otherwise three supports are placed, with the flags
                // split between the left and right starts and the top start.
                if (firstLeftStringer.Coordinate1.IsSameCoordinate(firstTopStringer.Coordinate1))
                {
                    CyveVikModel.AddNodeSupport(true, true, firstLeftStringer.Coordinate1.X, firstLeftStringer.Coordinate1.Y, "", "", "");
                    CyveVikModel.AddNodeSupport(false, true, firstRightStringer.Coordinate1.X, firstRightStringer.Coordinate1.Y, "", "", "");
                }
                else
                {
                    CyveVikModel.AddNodeSupport(false, true, firstLeftStringer.Coordinate1.X, firstLeftStringer.Coordinate1.Y, "", "", "");
                    CyveVikModel.AddNodeSupport(false, true, firstRightStringer.Coordinate1.X, firstRightStringer.Coordinate1.Y, "", "", "");
                    CyveVikModel.AddNodeSupport(true, false, firstTopStringer.Coordinate1.X, firstTopStringer.Coordinate1.Y, "", "", "");
                }
            }
            else
            {
                throw new Exception("Supports could not be positioned");
            }

            return this;
        }

        internal CyveVikAPIModelBuilder AddInactiveStringersToCyveVikModel(IEnumerable<Stringer> stringers)
        {
            var inactiveStringers = stringers.Where(item => item.Active == false).ToList();

            // Each inactive stringer is passed with its two X values first, then its two Y values.
            inactiveStringers.ForEach(item => CyveVikModel.AddInactiveStringer(item.Coordinate1.X, item.Coordinate2.X, item.Coordinate1.Y, item.Coordinate2.Y));

            return this;
        }

        internal CyveVikAPIModelBuilder CheckCyveVikModel(IEnumerable<double> xValues, IEnumerable<double> yValues)
        {
            // The model's coordinate array must be exactly as long as the input list, so this
            // check fails if adding loads, openings or supports left the model with a different
            // number of grid coordinates.
            if (!(CyveVikModel.xCoordinatesArr.Length == xValues.Count()))
                throw new Exception("New X-coordinates was added");

            if (!(CyveVikModel.yCoordinatesArr.Length == yValues.Count()))
                throw new Exception("New Y-coordinates was added");

            return this;
        }

        internal CyveVikModel Build()
        {
            return CyveVikModel;
        }
    }
}
