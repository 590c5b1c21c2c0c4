/*
 * Moves line loads onto the wall's stringers, along one of two routes.
 * DivideStringerLoadsAtStringers cuts each load into pieces, one for each active stringer it
 * overlaps, and shares the force out by length. ConvertToStringerLoadOnStringer works on one load
 * in three steps, in this order: it snaps the load onto the nearest stringer line, widens it to
 * cover whole stringers, and then builds an equal-and-opposite pair of point loads from the offset
 * between the original line and the new one. Coordinates are compared after rounding to 5
 * decimals, so differences below that count as equal.
 */
using CyveVik.Tool.Wall.Library.Builders.CyveVikAPIConverters;
using CyveVik.Tool.Wall.Library.Models;

namespace CyveVik.Tool.Wall.Library.Builders.CyveVikAPIConverters
{
    /// <summary>
    /// Stateless extension methods, so every result depends only on the loads, stringers and
    /// openings passed in.
    /// </summary>
    internal static class StringerLoadCyveVikAPIExtensions
    {
        /// <summary>
        /// Convert the stringerloads to stringerLoads that are on stringer in the wall.
        /// This might include adding a stringerload and adding pointloads, to balance the moment distribution
        /// on the arm connections.
        /// </summary>
        internal static List<(StringerLoad, List<PointLoad>)> ConvertToStringerLoadOnStringer(this IEnumerable<StringerLoad> stringerLoads, IEnumerable<Stringer> stringers, IEnumerable<Opening> openings)
        {
            // One tuple per input load, in input order; an exception for any single load stops the
            // whole conversion and no partial list is returned.
            List<(StringerLoad, List<PointLoad>)> result = [];
            foreach (var stringerLoad in stringerLoads)
            {
                result.Add(stringerLoad.ConvertToStringerLoadOnStringer(stringers, openings));
            }

            return result;
        }

        /// <summary>
        /// Results are flattened, so a load lying over three active stringers gives three entries;
        /// a load with no overlapping active stringer makes the whole call throw.
        /// </summary>
        internal static List<StringerLoad> DivideStringerLoadsAtStringers(this IEnumerable<StringerLoad> stringerLoads, IEnumerable<Stringer> stringers)
        {
            List<StringerLoad> result = [];
            foreach (var stringerLoad in stringerLoads)
            {
                result.AddRange(DivideStringerLoadAtStringers(stringerLoad, stringers));
            }

            return result;
        }

        private static List<StringerLoad> DivideStringerLoadAtStringers(StringerLoad stringerLoad, IEnumerable<Stringer> stringers)
        {
            List<StringerLoad> result = [];

            if (stringerLoad.IsHorizontal)
            {
                // Only the start Y is used to pick the stringer line, because IsHorizontal is
                // taken to mean the end Y matches it.
                var stringersDuringLoad = stringers.GetHorizontalStringersAtYValue(stringerLoad.CoordinateStart.Y);
                stringersDuringLoad = [.. stringersDuringLoad.Where(item => item.Active)];

                // The overlap test is strict, so a stringer that only touches the load at an end
                // is left out. For example, a load from 0 to 4 and a stringer from 4 to 6 give 0 <
                // 6 but not 4 > 4, so that stringer is skipped. The test expects start ≤ end on
                // both the load and the stringer.
                var stringersToDivideAt = stringersDuringLoad.Where(item => Math.Round(stringerLoad.CoordinateStart.X, 5) < Math.Round(item.Coordinate2.X, 5) && Math.Round(stringerLoad.CoordinateEnd.X, 5) > Math.Round(item.Coordinate1.X, 5));
                // The query is deferred; Any runs it here and the foreach below runs it again.
                if (!stringersToDivideAt.Any()) throw new Exception("Stringerload was not converted");

                foreach (var stringer in stringersToDivideAt)
                {
                    // The load is clipped to the stringer. For a load from 1 to 5 with force 8 and
                    // stringers at 0–3 and 3–6, the pieces are 1–3 and 3–5, each of length 2 out
                    // of 4, so each gets force 4. Parts of the load over no active stringer
                    // produce no piece, and the pieces then add up to less than the original
                    // force.
                    double xStart = Math.Max(stringerLoad.CoordinateStart.X, stringer.Coordinate1.X);
                    double xEnd = Math.Min(stringerLoad.CoordinateEnd.X, stringer.Coordinate2.X);
                    var coordStart = new Coordinate(xStart, stringerLoad.CoordinateStart.Y);
                    var coordEnd = new Coordinate(xEnd, stringerLoad.CoordinateEnd.Y);

                    var length = coordStart.DistanceToCoordinate(coordEnd);
                    var lengthTotal = stringerLoad.CoordinateEnd.DistanceToCoordinate(stringerLoad.CoordinateStart);

                    var force = 0.0;
                    // A zero-length load can still pass the overlap test, but it adds no piece
                    // here, so it ends up as an empty list without an exception.
                    if (lengthTotal > 0.0)
                    {
                        // Force is treated as the total over the load's length and is shared in
                        // proportion to each clipped length.
                        force = stringerLoad.Force / lengthTotal * length;
                        var s = new StringerLoad(stringerLoad.LoadCombination, coordStart, coordEnd, force);
                        result.Add(s);
                    }
                }
            }
            else if (stringerLoad.IsVertical)
            {
                // Mirrors the horizontal branch with X and Y swapped: the stringer line is chosen
                // by X and the load is clipped along Y.
                var stringersDuringLoad = stringers.GetVerticalStringersAtXValue(stringerLoad.CoordinateStart.X);
                stringersDuringLoad = [.. stringersDuringLoad.Where(item => item.Active)];

                var stringersToDivideAt = stringersDuringLoad.Where(item => Math.Round(stringerLoad.CoordinateStart.Y, 5) < Math.Round(item.Coordinate2.Y, 5) && Math.Round(stringerLoad.CoordinateEnd.Y, 5) > Math.Round(item.Coordinate1.Y, 5));
                if (!stringersToDivideAt.Any()) throw new Exception("Stringerload was not converted");

                foreach (var stringer in stringersToDivideAt)
                {
                    double yStart = Math.Max(stringerLoad.CoordinateStart.Y, stringer.Coordinate1.Y);
                    double yEnd = Math.Min(stringerLoad.CoordinateEnd.Y, stringer.Coordinate2.Y);
                    var coordStart = new Coordinate(stringerLoad.CoordinateStart.X, yStart);
                    var coordEnd = new Coordinate(stringerLoad.CoordinateEnd.X, yEnd);

                    var length = coordStart.DistanceToCoordinate(coordEnd);
                    var lengthTotal = stringerLoad.CoordinateEnd.DistanceToCoordinate(stringerLoad.CoordinateStart);

                    var force = 0.0;
                    if (lengthTotal > 0.0)
                    {
                        force = stringerLoad.Force / lengthTotal * length;
                        var s = new StringerLoad(stringerLoad.LoadCombination, coordStart, coordEnd, force);
                        result.Add(s);
                    }
                }
            }
            else
            {
                throw new Exception("Stringerload is not vertical or horizontal");
            }

            return result;
        }

        /// <summary>
        /// The case is chosen by how many values GetXValues and GetYValues return: one X and two Ys
        /// means vertical, one Y and two Xs means horizontal. A zero-length load returns one of
        /// each and falls through to the exception.
        /// </summary>
        private static (StringerLoad, List<PointLoad>) ConvertToStringerLoadOnStringer(this StringerLoad stringerLoad, IEnumerable<Stringer> stringers, IEnumerable<Opening> openings)
        {
            var xValues = stringerLoad.GetXValues();
            var yValues = stringerLoad.GetYValues();

            if (xValues.Count == 1 && yValues.Count == 2)
            {
                // vertical stringer
                return ConvertVerticalStringerLoadOnStringer(stringerLoad, stringers, openings);
            }
            else if (yValues.Count == 1 && xValues.Count == 2)
            {
                // horizontal stringer
                return ConvertHorizontalStringerLoadOnStringer(stringerLoad, stringers, openings);
            }
            else throw new Exception("Stringer load must be in either x or y direction");
        }

        /// <summary>
        /// Move must run before extend, so that the search for covering stringers happens on the
        /// stringer's own line. The moment uses the original load, for the old Y, and the extended
        /// load, for the new Y and the span.
        /// </summary>
        private static (StringerLoad, List<PointLoad>) ConvertHorizontalStringerLoadOnStringer(StringerLoad stringerLoad, IEnumerable<Stringer> stringers, IEnumerable<Opening> openings)
        {
            var stringerLoadOnClosestStringer = MoveStringerLoadToHorizontalStringer(stringerLoad, stringers);
            var stringerLoadExtendedOnStringers = ExtendStringerLoadToHorizontalStringer(stringerLoadOnClosestStringer, stringers, openings);
            var connectionPointLoads = CalculatePointLoadsForMomentEquilibriumHorizontalStringerLoad(stringerLoad, stringerLoadExtendedOnStringers);

            return (stringerLoadExtendedOnStringers, connectionPointLoads);
        }

        /// <summary>
        /// Only Y changes; the X extent and the force are kept. The new Y comes from the first
        /// stringer, sorted by start X, that GetClosestHorizontalStringers returns, and First
        /// throws if that set is empty.
        /// </summary>
        private static StringerLoad MoveStringerLoadToHorizontalStringer(StringerLoad stringerLoad, IEnumerable<Stringer> stringers)
        {
            var y = stringerLoad.CoordinateStart.Y;
            if (Math.Round(stringerLoad.CoordinateEnd.Y, 5) != Math.Round(y, 5)) throw new Exception("StringerLoad is not horizontal");
            var closestStringersAtEndpoint = stringers.GetClosestHorizontalStringers(y).OrderBy(item => item.Coordinate1.X).ToList();
            var newY = closestStringersAtEndpoint.First().Coordinate1.Y;
            var coordStart = new Coordinate(stringerLoad.CoordinateStart.X, newY);
            var coordEnd = new Coordinate(stringerLoad.CoordinateEnd.X, newY);

            return new StringerLoad(stringerLoad.LoadCombination, coordStart, coordEnd, stringerLoad.Force);
        }

        /// <summary>
        /// The shift of the load's line is turned into a couple. For example, an original Y of 2.0
        /// moved to 2.3 with force 10 gives moment 3.0; over an extended span from X 0 to 6, L is 6
        /// and FPoint is −0.5. That puts −0.5 at the start and +0.5 at the end, which adds no net
        /// force.
        /// </summary>
        private static List<PointLoad> CalculatePointLoadsForMomentEquilibriumHorizontalStringerLoad(StringerLoad stringerLoad, StringerLoad stringerLoadOnStringer)
        {
            var originalY = stringerLoad.CoordinateStart.Y;
            if (Math.Round(stringerLoad.CoordinateEnd.Y, 5) != Math.Round(originalY, 5)) throw new Exception("StringerLoad is not horizontal");

            var newY = stringerLoadOnStringer.CoordinateStart.Y;
            if (Math.Round(stringerLoadOnStringer.CoordinateEnd.Y, 5) != Math.Round(newY, 5)) throw new Exception("StringerLoad is not horizontal");

            List<PointLoad> pointLoads = [];

            var moment = (newY - originalY) * stringerLoadOnStringer.Force;

            // An exact comparison, so any non-zero offset, however small, produces the pair.
            if (moment != 0)
            {
                var L = stringerLoadOnStringer.CoordinateEnd.X - stringerLoadOnStringer.CoordinateStart.X;
                // If the extended span had zero length, L would be zero and the double division
                // would give an infinite or NaN value instead of throwing.
                var FPoint = -moment / L;

                // Each point load sits at an end of the extended load, not of the original one.
                // The force goes in the fourth argument, with zero in the third; the vertical case
                // swaps these.
                pointLoads.Add(new(stringerLoadOnStringer.LoadCombination, new(stringerLoadOnStringer.CoordinateStart.X, stringerLoadOnStringer.CoordinateStart.Y), 0, FPoint));
                pointLoads.Add(new(stringerLoadOnStringer.LoadCombination, new(stringerLoadOnStringer.CoordinateEnd.X, stringerLoadOnStringer.CoordinateEnd.Y), 0, -FPoint));
            }

            return pointLoads;
        }

        /// <summary>
        /// Widens the load so it runs from the start of the first covering stringer to the end of
        /// the last one, taking the Active flags and openings into account. The stringers are
        /// sorted by start X, so the indices found below follow the line from left to right.
        /// </summary>
        private static StringerLoad ExtendStringerLoadToHorizontalStringer(StringerLoad stringerLoad, IEnumerable<Stringer> stringers, IEnumerable<Opening> openings)
        {
            var closestStringersAtEndpoint = stringers.GetClosestHorizontalStringers(stringerLoad.CoordinateStart.Y).OrderBy(item => item.Coordinate1.X).ToList();
            var y = stringerLoad.CoordinateStart.Y;
            if (Math.Round(stringerLoad.CoordinateEnd.Y, 5) != Math.Round(y, 5)) throw new Exception("StringerLoad is not horizontal");

            // stringerBefore is the last stringer starting at or before the load start, and
            // stringerAfter is the first ending at or after the load end. With stringers at 0–3,
            // 3–6 and 6–9 and a load from 1 to 5, these are 0–3 and 3–6, indices 0 to 1, and the
            // load becomes 0–6.
            var stringerBefore = closestStringersAtEndpoint.Where(item => Math.Round(item.Coordinate1.X, 5) <= Math.Round(stringerLoad.CoordinateStart.X, 5)).LastOrDefault();
            var stringerAfter = closestStringersAtEndpoint.Where(item => Math.Round(item.Coordinate2.X, 5) >= Math.Round(stringerLoad.CoordinateEnd.X, 5)).FirstOrDefault();
            // When the load starts before every stringer, or ends after every stringer, the
            // outermost stringer on that side is used instead.
            if (stringerBefore == null)
            {
                stringerBefore = closestStringersAtEndpoint.FirstOrDefault();
            }
            if (stringerAfter == null)
            {
                stringerAfter = closestStringersAtEndpoint.LastOrDefault();
            }
            var indexStart = closestStringersAtEndpoint.FindIndex(item => item == stringerBefore);
            var indexEnd = closestStringersAtEndpoint.FindIndex(item => item == stringerAfter);

            // The range is inclusive of both indices. If indexEnd were below indexStart, Take
            // would get a negative count and return nothing; TrueForAll would then be true for the
            // empty list and First would throw.
            var stringersForStringerload = closestStringersAtEndpoint.Skip(indexStart).Take(indexEnd - indexStart + 1);
            var activeStringersForStringerload = stringersForStringerload.Where(item => item.Active);

            // Every stringer in the range is active, so the load simply takes their combined
            // extent.
            if (stringersForStringerload.ToList().TrueForAll(item => item.Active))
            {
                var coordStart = new Coordinate(stringersForStringerload.First().Coordinate1.X, y);
                var coordEnd = new Coordinate(stringersForStringerload.Last().Coordinate2.X, y);
                return new StringerLoad(stringerLoad.LoadCombination, coordStart, coordEnd, stringerLoad.Force);
            }
            else if (stringersForStringerload.ToList().TrueForAll(item => !item.Active) && stringersForStringerload.Count() == 1)
            {
                // List.Find gives null when no opening matches, and the comparison on the next
                // line would then throw.
                var opening = FindFirstOpeningWhereStringerGoesThrough(openings, stringersForStringerload.First());
                if (Math.Round(stringerLoad.CoordinateEnd.X, 5) <= Math.Round(opening.CoordinateStart.X, 5))
                {
                    // The stringer just before the inactive one in sorted order. If the inactive
                    // stringer is first in the list, index −1 throws ArgumentOutOfRangeException.
                    var stringerClosestToOpening = closestStringersAtEndpoint[indexStart - 1];
                    var coordStart = new Coordinate(stringerClosestToOpening.Coordinate1.X, y);
                    var coordEnd = new Coordinate(stringerClosestToOpening.Coordinate2.X, y);
                    return new StringerLoad(stringerLoad.LoadCombination, coordStart, coordEnd, stringerLoad.Force);
                }
                else if (Math.Round(stringerLoad.CoordinateStart.X, 5) >= Math.Round(opening.CoordinateEnd.X, 5))
                {
                    // The stringer just after the inactive one; if the inactive stringer is last
                    // in the list, this index is out of range.
                    var stringerClosestToOpening = closestStringersAtEndpoint[indexEnd + 1];
                    var coordStart = new Coordinate(stringerClosestToOpening.Coordinate1.X, y);
                    var coordEnd = new Coordinate(stringerClosestToOpening.Coordinate2.X, y);
                    return new StringerLoad(stringerLoad.LoadCombination, coordStart, coordEnd, stringerLoad.Force);
                }
                else throw new Exception("Stringer load is on inactive stringers");
            }
            else if (activeStringersForStringerload.Any())
            {
                var coordStart = new Coordinate(activeStringersForStringerload.First().Coordinate1.X, y);
                var coordEnd = new Coordinate(activeStringersForStringerload.Last().Coordinate2.X, y);
                return new StringerLoad(stringerLoad.LoadCombination, coordStart, coordEnd, stringerLoad.Force);
            }
            else
            {
                throw new Exception("Stringer load is on inactive stringers");
            }
        }

        /// <summary>
        /// The vertical counterpart of the horizontal path, with the same three steps in the same
        /// order.
        /// </summary>
        private static (StringerLoad, List<PointLoad>) ConvertVerticalStringerLoadOnStringer(StringerLoad stringerLoad, IEnumerable<Stringer> stringers, IEnumerable<Opening> openings)
        {
            var stringerLoadOnClosestStringer = MoveStringerLoadToVerticalStringer(stringerLoad, stringers);
            var stringerLoadExtendedOnStringers = ExtendStringerLoadToVerticalStringer(stringerLoadOnClosestStringer, stringers, openings);
            var connectionPointLoads = CalculatePointLoadsForMomentEquilibriumVerticalStringerLoad(stringerLoad, stringerLoadExtendedOnStringers);

            return (stringerLoadExtendedOnStringers, connectionPointLoads);
        }

        /// <summary>
        /// Only X changes; the Y extent and the force are kept. The new X comes from the first
        /// stringer, sorted by start Y, among the closest vertical stringers.
        /// </summary>
        private static StringerLoad MoveStringerLoadToVerticalStringer(StringerLoad stringerLoad, IEnumerable<Stringer> stringers)
        {
            var x = stringerLoad.CoordinateStart.X;
            if (Math.Round(stringerLoad.CoordinateEnd.X, 5) != Math.Round(x, 5)) throw new Exception("StringerLoad is not vertical");
            var closestStringersAtEndpoint = stringers.GetClosestVerticalStringers(x).OrderBy(item => item.Coordinate1.Y).ToList();
            var newX = closestStringersAtEndpoint.First().Coordinate1.X;
            var coordStart = new Coordinate(newX, stringerLoad.CoordinateStart.Y);
            var coordEnd = new Coordinate(newX, stringerLoad.CoordinateEnd.Y);

            return new StringerLoad(stringerLoad.LoadCombination, coordStart, coordEnd, stringerLoad.Force);
        }

        /// <summary>
        /// The same couple as in the horizontal case, built from the X offset. For example,
        /// originalX 1.0 and newX 0.8 with force 5 give moment −1.0; over a span of 4 in Y, FPoint
        /// is 0.25, placed at the start with −0.25 at the end.
        /// </summary>
        private static List<PointLoad> CalculatePointLoadsForMomentEquilibriumVerticalStringerLoad(StringerLoad stringerLoad, StringerLoad stringerLoadOnStringer)
        {
            var originalX = stringerLoad.CoordinateStart.X;
            if (Math.Round(stringerLoad.CoordinateEnd.X, 5) != Math.Round(originalX, 5)) throw new Exception("StringerLoad is not Vertical");

            var newX = stringerLoadOnStringer.CoordinateStart.X;
            if (Math.Round(stringerLoadOnStringer.CoordinateEnd.X, 5) != Math.Round(newX, 5)) throw new Exception("StringerLoad is not vertical");

            List<PointLoad> pointLoads = [];

            var moment = (newX - originalX) * stringerLoadOnStringer.Force;

            if (moment != 0)
            {
                var L = stringerLoadOnStringer.CoordinateEnd.Y - stringerLoadOnStringer.CoordinateStart.Y;
                var FPoint = -moment / L;

                // Here the force goes in the third argument and the fourth is zero, the reverse of
                // the horizontal pair.
                pointLoads.Add(new(stringerLoadOnStringer.LoadCombination, new(stringerLoadOnStringer.CoordinateStart.X, stringerLoadOnStringer.CoordinateStart.Y), FPoint, 0));
                pointLoads.Add(new(stringerLoadOnStringer.LoadCombination, new(stringerLoadOnStringer.CoordinateEnd.X, stringerLoadOnStringer.CoordinateEnd.Y), -FPoint, 0));
            }

            return pointLoads;
        }

        /// <summary>
        /// Mirrors ExtendStringerLoadToHorizontalStringer along Y, with the sort by start Y. X
        /// stays fixed at the load's line, rather than being taken from the stringers.
        /// </summary>
        private static StringerLoad ExtendStringerLoadToVerticalStringer(StringerLoad stringerLoad, IEnumerable<Stringer> stringers, IEnumerable<Opening> openings)
        {
            var closestStringersAtEndpoint = stringers.GetClosestVerticalStringers(stringerLoad.CoordinateStart.X).OrderBy(item => item.Coordinate1.Y).ToList();
            var x = stringerLoad.CoordinateStart.X;
            if (Math.Round(stringerLoad.CoordinateEnd.X, 5) != Math.Round(x, 5)) throw new Exception("StringerLoad is not vertical");

            var stringerBefore = closestStringersAtEndpoint.Where(item => Math.Round(item.Coordinate1.Y, 5) <= Math.Round(stringerLoad.CoordinateStart.Y, 5)).LastOrDefault();
            var stringerAfter = closestStringersAtEndpoint.Where(item => Math.Round(item.Coordinate2.Y, 5) >= Math.Round(stringerLoad.CoordinateEnd.Y, 5)).FirstOrDefault();
            if (stringerBefore == null)
            {
                stringerBefore = closestStringersAtEndpoint.FirstOrDefault();
            }
            if (stringerAfter == null)
            {
                stringerAfter = closestStringersAtEndpoint.LastOrDefault();
            }
            var indexStart = closestStringersAtEndpoint.FindIndex(item => item == stringerBefore);
            var indexEnd = closestStringersAtEndpoint.FindIndex(item => item == stringerAfter);

            var stringersForStringerload = closestStringersAtEndpoint.Skip(indexStart).Take(indexEnd - indexStart + 1);
            var activeStringersForStringerload = stringersForStringerload.Where(item => item.Active);

            if (stringersForStringerload.ToList().TrueForAll(item => item.Active))
            {
                var coordStart = new Coordinate(x, stringersForStringerload.First().Coordinate1.Y);
                var coordEnd = new Coordinate(x, stringersForStringerload.Last().Coordinate2.Y);
                return new StringerLoad(stringerLoad.LoadCombination, coordStart, coordEnd, stringerLoad.Force);
            }
            else if (stringersForStringerload.ToList().TrueForAll(item => !item.Active) && stringersForStringerload.Count() == 1)
            {
                var opening = FindFirstOpeningWhereStringerGoesThrough(openings, stringersForStringerload.First());
                // The load lies wholly below the opening's start Y, so it moves to the previous
                // stringer; wholly above the opening's end Y, it moves to the next. A load that
                // overlaps the opening throws.
                if (Math.Round(stringerLoad.CoordinateEnd.Y, 5) <= Math.Round(opening.CoordinateStart.Y, 5))
                {
                    var stringerClosestToOpening = closestStringersAtEndpoint[indexStart - 1];
                    var coordStart = new Coordinate(x, stringerClosestToOpening.Coordinate1.Y);
                    var coordEnd = new Coordinate(x, stringerClosestToOpening.Coordinate2.Y);
                    return new StringerLoad(stringerLoad.LoadCombination, coordStart, coordEnd, stringerLoad.Force);
                }
                else if (Math.Round(stringerLoad.CoordinateStart.Y, 5) >= Math.Round(opening.CoordinateEnd.Y, 5))
                {
                    var stringerClosestToOpening = closestStringersAtEndpoint[indexEnd + 1];
                    var coordStart = new Coordinate(x, stringerClosestToOpening.Coordinate1.Y);
                    var coordEnd = new Coordinate(x, stringerClosestToOpening.Coordinate2.Y);
                    return new StringerLoad(stringerLoad.LoadCombination, coordStart, coordEnd, stringerLoad.Force);
                }
                else throw new Exception("Stringer load is on inactive stringers");
            }
            else if (activeStringersForStringerload.Any())
            {
                var coordStart = new Coordinate(x, activeStringersForStringerload.First().Coordinate1.Y);
                var coordEnd = new Coordinate(x, activeStringersForStringerload.Last().Coordinate2.Y);
                return new StringerLoad(stringerLoad.LoadCombination, coordStart, coordEnd, stringerLoad.Force);
            }
            else
            {
                throw new Exception("Stringer load is on inactive stringers");
            }
        }

        /// <summary>
        /// Returns the first opening, in input order, that the stringer crosses; null if none does.
        /// </summary>
        private static Opening FindFirstOpeningWhereStringerGoesThrough(IEnumerable<Opening> openings, Stringer stringer)
        {
            if (stringer.IsHorizontal)
            {
                // For a horizontal stringer, the opening's X range must overlap the stringer's X
                // range, with touching counting as overlap, and the stringer's Y must lie within
                // the opening's Y range, ends included.
                return openings.ToList().Find(opening => Math.Round(opening.CoordinateEnd.X, 5) >= Math.Round(stringer.Coordinate1.X, 5) && Math.Round(opening.CoordinateStart.X, 5) <= Math.Round(stringer.Coordinate2.X, 5) && Math.Round(opening.CoordinateStart.Y, 5) <= Math.Round(stringer.Coordinate1.Y, 5) && Math.Round(opening.CoordinateEnd.Y, 5) >= Math.Round(stringer.Coordinate1.Y, 5));
            }
            else if (stringer.IsVertical)
            {
                // For a vertical stringer the same test is made with the axes swapped: the Y
                // ranges overlap and the stringer's X lies within the opening's X range.
                return openings.ToList().Find(opening => Math.Round(opening.CoordinateEnd.Y, 5) >= Math.Round(stringer.Coordinate1.Y, 5) && Math.Round(opening.CoordinateStart.Y, 5) <= Math.Round(stringer.Coordinate2.Y, 5) && Math.Round(opening.CoordinateStart.X, 5) <= Math.Round(stringer.Coordinate1.X, 5) && Math.Round(opening.CoordinateEnd.X, 5) >= Math.Round(stringer.Coordinate1.X, 5));
            }
            else throw new Exception("Unknown stringer");
        }
    }
}
