/*
 * Holds a force per unit length along an axis-aligned segment and turns it into a resultant and a
 * moment. A vertical segment gives Fx and a horizontal one gives Fy, the reverse of StringerLoad,
 * each being Force times the signed length, so swapping start and end flips the sign. Sloped or
 * zero-length segments give zero.
 */
namespace CyveVik.Tool.Wall.Library.Models
{
    public class UniformLoad
    {

        /// <summary>
        /// UniformLoad is continuous force on the wall that will be directed to the closest stringers.
        /// </summary>
        /// <param name="loadCombination"></param>
        /// <param name="coordinateStart"></param>
        /// <param name="coordinateEnd"></param>
        /// <param name="force"></param>
        public UniformLoad(LoadCombination loadCombination, Coordinate coordinateStart, Coordinate coordinateEnd, double force)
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

        /// <summary>
        /// Exact comparisons are used here. Example: (500,0) to (500,3000) with Force 2 gives Fx =
        /// 6000.
        /// </summary>
        internal double GetForceFx()
        {
            if (CoordinateStart.X == CoordinateEnd.X && CoordinateStart.Y != CoordinateEnd.Y)
            {
                var distanceY = CoordinateEnd.Y - CoordinateStart.Y;
                return Force * distanceY;
            }

            return 0;
        }

        /// <summary>
        /// Example: (0,3000) to (2000,3000) with Force 2 gives Fy = 4000; given as (2000,3000) to
        /// (0,3000), it gives -4000.
        /// </summary>
        internal double GetForceFy()
        {
            if (CoordinateStart.X != CoordinateEnd.X && CoordinateStart.Y == CoordinateEnd.Y)
            {
                var distanceX = CoordinateEnd.X - CoordinateStart.X;
                return Force * distanceX;
            }

            return 0;
        }

        internal double GetForceM()
        {
            return GetForceM(new Coordinate(0, 0));
        }

        /// <summary>
        /// The moment is taken about referenceCoordinate, using the resultant at the segment
        /// midpoint. With the horizontal example (Fy 4000, center X 1000) about (0,0), M = -4000 ×
        /// 1000 = -4,000,000.
        /// </summary>
        internal double GetForceM(Coordinate referenceCoordinate)
        {
            var centerX = (CoordinateEnd.X + CoordinateStart.X) / 2 - referenceCoordinate.X;
            var centerY = (CoordinateEnd.Y + CoordinateStart.Y) / 2 - referenceCoordinate.Y;

            return GetForceFx() * centerY - GetForceFy() * centerX;
        }

        /// <summary>
        /// N3 and N0 use the current culture's separators, and N0 rounds Force to a whole number
        /// for display.
        /// </summary>
        public override string ToString()
        {
            return
                $"x1 = {this.CoordinateStart.X.ToString("N3")} - x2 = {this.CoordinateEnd.X.ToString("N3")} - y1 = {this.CoordinateStart.Y.ToString("N3")} - y2 = {this.CoordinateEnd.Y.ToString("N3")} - Force = {this.Force.ToString("N0")}";
        }
    }
}
