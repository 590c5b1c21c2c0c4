using System;

namespace CyveVik.Tool.Wall.Library.Models
{
    /// <summary>
    /// Point force on the wall; the moment is taken about the origin (0,0).
    /// </summary>
    public class PointLoad
    {

        /// <summary>
        /// PointLoad is a point load force on the wall that will be directed to the closest stringers.
        /// </summary>
        /// <param name="loadCombination"></param>
        /// <param name="coordinate"></param>
        /// <param name="forceFx"></param>
        /// <param name="forceFy"></param>
        public PointLoad(LoadCombination loadCombination, Coordinate coordinate, double forceFx, double forceFy)
        {
            LoadCombination = loadCombination;
            Coordinate = coordinate;
            ForceFx = forceFx;
            ForceFy = forceFy;

            // IsInfinity already covers negative infinity. The properties are set before this
            // check, but the object is unusable when it throws.
            if (double.IsNaN(forceFx) || double.IsInfinity(forceFx) || double.IsNegativeInfinity(forceFx))
                throw new Exception("Fx force is invalid");

            if (double.IsNaN(forceFy) || double.IsInfinity(forceFy) || double.IsNegativeInfinity(forceFy))
                throw new Exception("Fy force is invalid");
        }

        public LoadCombination LoadCombination { get; }
        public Coordinate Coordinate { get; }
        public double ForceFx { get; }
        public double ForceFy { get; }

        internal double GetForceM()
        {
            // Moment about the origin, M = Fx*y - Fy*x; e.g. Fx 10 at y 200 with Fy 0 gives 2000.
            return ForceFx * Coordinate.Y - ForceFy * Coordinate.X;
        }
    }
}
