/*
 * Holds a fixed force along a segment and turns it into components and a moment for one load
 * combination. The whole Force goes to Fx on a horizontal segment or to Fy on a vertical one,
 * without scaling by length. Sloped or zero-length segments give zero for both. The orientation
 * checks in the force methods compare exactly, while IsVertical and IsHorizontal round to five
 * decimals.
 */
using System;

namespace CyveVik.Tool.Wall.Library.Models
{
    public class StringerLoad
    {
        /// <summary>
        /// StringerLoad is an exact load on the stringer that will not be translated for different stringer solutions.
        /// </summary>
        /// <param name="loadCombination"></param>
        /// <param name="coordinateStart"></param>
        /// <param name="coordinateEnd"></param>
        /// <param name="force"></param>
        public StringerLoad(LoadCombination loadCombination, Coordinate coordinateStart, Coordinate coordinateEnd, double force)
        {
            LoadCombination = loadCombination;
            CoordinateStart = coordinateStart;
            CoordinateEnd = coordinateEnd;
            Force = force;
        }

        public LoadCombination LoadCombination { get; }
        public Coordinate CoordinateStart { get; }
        public Coordinate CoordinateEnd { get; }
        public double Force { get; }

        internal bool IsVertical => Math.Round(CoordinateStart.X, 5) == Math.Round(CoordinateEnd.X, 5);

        internal bool IsHorizontal => Math.Round(CoordinateStart.Y, 5) == Math.Round(CoordinateEnd.Y, 5);

        /// <summary>
        /// Sorted ascending with duplicates removed, so a vertical load returns a single X value.
        /// </summary>
        internal List<double> GetXValues()
        {
            var xValues = new List<double>();
            xValues.Add(CoordinateStart.X);
            xValues.Add(CoordinateEnd.X);
            xValues.Sort();
            xValues = xValues.Distinct().ToList();
            return xValues;
        }

        internal List<double> GetYValues()
        {
            var yValues = new List<double>();
            yValues.Add(CoordinateStart.Y);
            yValues.Add(CoordinateEnd.Y);
            yValues.Sort();
            yValues = yValues.Distinct().ToList();
            return yValues;
        }

        internal double GetForceFx()
        {
            if (CoordinateStart.X != CoordinateEnd.X && CoordinateStart.Y == CoordinateEnd.Y)
                return Force;

            return 0;
        }

        internal double GetForceFy()
        {
            if (CoordinateStart.X == CoordinateEnd.X && CoordinateStart.Y != CoordinateEnd.Y)
                return Force;

            return 0;
        }

        /// <summary>
        /// Moment about the origin through the segment midpoint. Example: a vertical load from
        /// (1000,0) to (1000,2000) with Force 5 gives Fy = 5 and center X 1000, so M = -5000.
        /// </summary>
        internal double GetForceM()
        {
            var centerX = (CoordinateEnd.X + CoordinateStart.X) / 2;
            var centerY = (CoordinateEnd.Y + CoordinateStart.Y) / 2;

            return GetForceFx() * centerY - GetForceFy() * centerX;
        }
    }
}
