using System;

namespace CyveVik.Tool.Wall.Library.Models
{
    /// <summary>
    /// Hole in the wall that will have its openings highlighted with the preferred stringer spacing.
    /// </summary>
    public class Opening
    {
        /// <summary>
        /// Represents an hole in the wall
        /// </summary>
        /// <param name="coordinateStart"></param>
        /// <param name="coordinateEnd"></param>
        public Opening(Coordinate coordinateStart, Coordinate coordinateEnd)
        {
            CoordinateStart = coordinateStart;
            CoordinateEnd = coordinateEnd;
        }

        public Coordinate CoordinateStart { get; }
        public Coordinate CoordinateEnd { get; }

        /// <summary>
        /// How far from the openings coordinates are the stringers.
        /// </summary>
        public double StringerDistanceFromLeft { get; init; }

        /// <summary>
        /// How far from the openings coordinates are the stringers.
        /// </summary>
        public double StringerDistanceFromTop { get; init; }

        /// <summary>
        /// How far from the openings coordinates are the stringers.
        /// </summary>
        public double StringerDistanceFromRight { get; init; }

        /// <summary>
        /// How far from the openings coordinates are the stringers.
        /// </summary>
        public double StringerDistanceFromBottom { get; init; }

        /// <summary>
        /// Left stringer line of the opening; throws unless exactly two x values are produced.
        /// </summary>
        internal double GetStringerX1(WallGeometry wallGeometry)
        {
            var xLines = GetStringerXValues(wallGeometry);

            if (xLines != null && xLines.Count == 2)
                return xLines.Min();

            throw new Exception("X-value could not be found");
        }

        internal double GetStringerX2(WallGeometry wallGeometry)
        {
            var xLines = GetStringerXValues(wallGeometry);

            if (xLines != null && xLines.Count == 2)
                return xLines.Max();

            throw new Exception("X-value could not be found");
        }

        internal double GetStringerY1(WallGeometry wallGeometry)
        {
            var yLines = GetStringerYValues(wallGeometry);

            if (yLines != null && yLines.Count == 2)
                return yLines.Min();

            throw new Exception("Y-value could not be found");
        }

        internal double GetStringerY2(WallGeometry wallGeometry)
        {
            var yLines = GetStringerYValues(wallGeometry);

            if (yLines != null && yLines.Count == 2)
                return yLines.Max();

            throw new Exception("Y-value could not be found");
        }

        /// <summary>
        /// Widens the opening by the left and right offsets, clamped to the wall's outermost
        /// stringer x values. Example: start 500, offset 100, wall minimum 0 gives 400; start 50
        /// would clamp to 0.
        /// </summary>
        internal List<double> GetStringerXValues(WallGeometry wallGeometry)
        {
            var result = new List<double>();
            var xValues = wallGeometry.GetStringerXValues();

            result.Add(Math.Max(CoordinateStart.X - this.StringerDistanceFromLeft, xValues.Min()));
            result.Add(Math.Min(CoordinateEnd.X + StringerDistanceFromRight, xValues.Max()));

            // Rounding to eight decimals keeps later Min/Max and equality checks from tripping
            // over floating-point noise.
            result = result.Select(item => Math.Round(item, 8)).ToList();

            return result;
        }

        /// <summary>
        /// Same as the x values, using bottom and top offsets clamped to the wall's stringer y
        /// range.
        /// </summary>
        internal List<double> GetStringerYValues(WallGeometry wallGeometry)
        {
            var result = new List<double>();
            var yValues = wallGeometry.GetStringerYValues();

            result.Add(Math.Max(CoordinateStart.Y - this.StringerDistanceFromBottom, yValues.Min()));
            result.Add(Math.Min(CoordinateEnd.Y + StringerDistanceFromTop, yValues.Max()));

            result = result.Select(item => Math.Round(item, 8)).ToList();

            return result;
        }
    }
}
