/*
 * Models a straight stringer between two coordinates with an Active flag that is recomputed
 * against the openings, plus extension helpers that pick, filter and deduplicate stringers in a
 * collection. Orientation tests round coordinates to five decimals, so tiny floating-point drift
 * does not change a stringer's classification. SetActive passes the wall geometry on to each
 * opening, which works out the clamped stringer lines around that opening. The extensions select
 * stringers lying on or touching a given X or Y, find the line closest to a value, and reduce
 * duplicate lines at one position to a single stringer, preferring an active one.
 */
namespace CyveVik.Tool.Wall.Library.Models
{
    public class Stringer
    {
        internal Stringer(Coordinate coordinate1, Coordinate coordinate2)
        {
            Coordinate1 = coordinate1;
            Coordinate2 = coordinate2;
        }

        /// <summary>
        /// Represents the start coordinate of the stringer. This coordinate will always have a lesser or equal value as <see cref="Coordinate2"/> for both <see cref="Coordinate.X"/> and <see cref="Coordinate.Y"/>.
        /// </summary>
        public Coordinate Coordinate1 { get; }
        public Coordinate Coordinate2 { get; }

        /// <summary>
        /// If the <see cref="Stringer"/> is not active, it is blocked either by an opening or the walls edge.
        /// </summary>
        public bool Active { get; private set; } = true;

        /// <summary>
        /// Rounding to five decimals makes X1 = 1000.000001 and X2 = 1000.000004 both 1000.0, so
        /// the stringer counts as vertical.
        /// </summary>
        internal bool IsVertical => Math.Round(Coordinate1.X, 5) == Math.Round(Coordinate2.X, 5);

        internal bool IsHorizontal => Math.Round(Coordinate1.Y, 5) == Math.Round(Coordinate2.Y, 5);

        /// <summary>
        /// Horizontal is tested first, so a zero-length stringer, which is both horizontal and
        /// vertical, returns its Y. A horizontal stringer from (0,500) to (3000,500) returns 500.
        /// </summary>
        internal double FixedCoordinateValue()
        {
            if (IsHorizontal)
                return Coordinate1.Y;
            if (IsVertical)
                return Coordinate1.X;

            throw new Exception("Stringer is not vertical or Horizontal");
        }

        internal void SetActive(IEnumerable<Opening> openings, WallGeometry wallGeometry)
        {
            // Reset first so that a block from an earlier call does not carry over when the
            // openings change; the method returns at the first opening that blocks.
            Active = true;

            foreach (var opening in openings)
            {
                var xLines = opening.GetStringerXValues(wallGeometry);
                var yLines = opening.GetStringerYValues(wallGeometry);

                if (Coordinate2.X > Coordinate1.X &&
                    Coordinate1.X >= xLines.Min() &&
                    Coordinate2.X <= xLines.Max() &&
                    Coordinate1.Y >= opening.CoordinateStart.Y &&
                    Coordinate2.Y <= opening.CoordinateEnd.Y)
                {
                    Active = false;
                    return;
                }

                // This is the same test for vertical stringers running in +Y, using the opening's
                // stringer Y lines for the span and its X edges for the position.
                if (Coordinate2.Y > Coordinate1.Y &&
                    Coordinate1.Y >= yLines.Min() &&
                    Coordinate2.Y <= yLines.Max() &&
                    Coordinate1.X >= opening.CoordinateStart.X &&
                    Coordinate2.X <= opening.CoordinateEnd.X)
                {
                    Active = false;
                    return;
                }
            }
        }
    }

    internal static class StringerExtensions
    {
        /// <summary>
        /// Collects every Coordinate1 and then every Coordinate2, keeping the first of each exact X
        /// and Y pair, so the shared end of two joined stringers appears once. There is no rounding
        /// here, so points that differ by tiny amounts stay separate.
        /// </summary>
        internal static List<Coordinate> GetDistinctCoordinates(this IEnumerable<Stringer> stringers)
        {
            var coordinates = new List<Coordinate>();
            coordinates.AddRange(stringers.Select(item => item.Coordinate1));
            coordinates.AddRange(stringers.Select(item => item.Coordinate2));

            var nodeCoordinates = new List<Coordinate>();

            foreach (var coordinate in coordinates)
            {
                var coordinateExist = nodeCoordinates.Find(item =>
                    item.X == coordinate.X && item.Y == coordinate.Y);
                if (coordinateExist == null)
                    nodeCoordinates.Add(coordinate);
            }

            return nodeCoordinates;
        }

        /// <summary>
        /// Returns vertical stringers that start or end at yValue, meaning they touch that height,
        /// not ones that lie along it.
        /// </summary>
        internal static List<Stringer> GetVerticalStringersAtYValue(this IEnumerable<Stringer> stringers,
            double yValue)
        {
            return stringers.Where(stringer =>
                (Math.Round(stringer.Coordinate1.Y, 5) == Math.Round(yValue, 5) ||
                 Math.Round(stringer.Coordinate2.Y, 5) == Math.Round(yValue, 5)) &&
                stringer.IsVertical).ToList();
        }

        /// <summary>
        /// Horizontal stringers are not part of the result. Vertical ones are grouped by X rounded
        /// to five decimals, and each group is reduced to one stringer.
        /// </summary>
        internal static List<Stringer> RemoveSameXValueVerticalStringers(this IEnumerable<Stringer> stringers)
        {
            var verticalStringers = stringers.Where(item => item.IsVertical).ToList();

            var xValues = verticalStringers.Select(item => Math.Round(item.Coordinate1.X, 5)).ToList();
            var distinctXValues = xValues.Distinct().ToList();

            var result = new List<Stringer>();

            foreach (var stringerXValue in distinctXValues)
            {
                var sameXValueStringers = verticalStringers.ToList()
                    .FindAll(item => Math.Round(item.Coordinate1.X, 5) == Math.Round(stringerXValue, 5));

                if (sameXValueStringers.Count == 1)
                {
                    result.AddRange(sameXValueStringers);
                    continue;
                }

                // When two stringers share an X, such as the pieces on either side of an opening,
                // the first active one is kept; if neither is active, the first in input order is
                // kept.
                if (sameXValueStringers.Count == 2)
                {
                    var activeStringer = sameXValueStringers.Find(item => item.Active);

                    if (activeStringer != null)
                        result.Add(activeStringer);
                    else
                        result.Add(sameXValueStringers.First());

                    continue;
                }

                // Three or more stringers on one X line end the method with an exception.
                throw new Exception();
            }

            return result;
        }

        /// <summary>
        /// Mirrors RemoveSameXValueVerticalStringers for horizontal stringers grouped by rounded Y;
        /// vertical ones are dropped, and more than two per Y throws.
        /// </summary>
        internal static List<Stringer> RemoveSameYValueHorizontalStringers(this IEnumerable<Stringer> stringers)
        {
            var horizontalStringers = stringers.Where(item => item.IsHorizontal).ToList();

            var yValues = horizontalStringers.Select(item => Math.Round(item.Coordinate1.Y, 5)).ToList();
            var distinctYValues = yValues.Distinct().ToList();

            var result = new List<Stringer>();

            foreach (var stringerYValue in distinctYValues)
            {
                var sameYValueStringers = horizontalStringers.ToList()
                    .FindAll(item => Math.Round(item.Coordinate1.Y, 5) == Math.Round(stringerYValue, 5));

                if (sameYValueStringers.Count == 1)
                {
                    result.AddRange(sameYValueStringers);
                    continue;
                }

                if (sameYValueStringers.Count == 2)
                {
                    var activeStringer = sameYValueStringers.Find(item => item.Active);

                    if (activeStringer != null)
                        result.Add(activeStringer);
                    else
                        result.Add(sameYValueStringers.First());

                    continue;
                }

                throw new Exception();
            }

            return result;
        }

        /// <summary>
        /// Unlike GetVerticalStringersAtYValue, this requires both ends to be at yValue, so it
        /// returns the stringers lying on that line.
        /// </summary>
        internal static List<Stringer> GetHorizontalStringersAtYValue(this IEnumerable<Stringer> stringers,
            double yValue)
        {
            return stringers.Where(stringer =>
                Math.Round(stringer.Coordinate1.Y, 5) == Math.Round(yValue, 5) &&
                Math.Round(stringer.Coordinate2.Y, 5) == Math.Round(yValue, 5) &&
                stringer.IsHorizontal).ToList();
        }

        internal static List<Stringer> GetHorizontalStringersAtXValue(this IEnumerable<Stringer> stringers,
            double xValue)
        {
            return stringers.Where(stringer =>
                (Math.Round(stringer.Coordinate1.X, 5) == Math.Round(xValue, 5) ||
                 Math.Round(stringer.Coordinate2.X, 5) == Math.Round(xValue, 5)) && stringer.IsHorizontal).ToList();
        }

        internal static List<Stringer> GetVerticalStringersAtXValue(this IEnumerable<Stringer> stringers,
            double xValue)
        {
            return stringers.Where(stringer =>
                Math.Round(stringer.Coordinate1.X, 5) == Math.Round(xValue, 5) &&
                Math.Round(stringer.Coordinate2.X, 5) == Math.Round(xValue, 5) &&
                stringer.IsVertical).ToList();
        }

        /// <summary>
        /// Picks the horizontal stringer nearest yValue, then returns every horizontal stringer on
        /// that same Y. Example: for yValue 1200 with lines at 1000 and 1500, the distances are 200
        /// and 300, so all stringers at 1000 are returned. With no horizontal stringers, First
        /// throws InvalidOperationException. On ties, OrderBy keeps input order.
        /// </summary>
        internal static List<Stringer> GetClosestHorizontalStringers(this IEnumerable<Stringer> stringers,
            double yValue)
        {
            var horizontal = stringers.Where(item => item.IsHorizontal);

            var closestStringer = horizontal.OrderBy(stringer => Math.Abs(stringer.Coordinate1.Y - yValue)).First();

            return GetHorizontalStringersAtYValue(stringers, closestStringer.Coordinate1.Y);
        }

        /// <summary>
        /// Vertical counterpart: nearest X line to xValue, then all vertical stringers on it.
        /// </summary>
        internal static List<Stringer> GetClosestVerticalStringers(this IEnumerable<Stringer> stringers, double xValue)
        {
            var vertical = stringers.Where(item => item.IsVertical);

            var closestStringer = vertical.OrderBy(stringer => Math.Abs(stringer.Coordinate1.X - xValue)).First();

            return GetVerticalStringersAtXValue(stringers, closestStringer.Coordinate1.X);
        }
    }
}
