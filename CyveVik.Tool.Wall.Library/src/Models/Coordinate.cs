namespace CyveVik.Tool.Wall.Library.Models
{

    /// <summary>
    /// Immutable point on the wall; both axes are restricted to the non-negative quadrant, so the
    /// wall origin is its lower-left corner.
    /// </summary>
    public class Coordinate
    {

        /// <summary>
        /// Coordinate in the horizontal axis in millimeters.
        /// </summary>
        public double X { get; }

        /// <summary>
        /// Coordinate in the vertical axis in millimeters.
        /// </summary>
        public double Y { get; }

        /// <summary>
        /// Represents a space in Cartesian coordinates.
        /// </summary>
        /// <param name="x">Coordinate in the horizontal axis in millimeters.</param>
        /// <param name="y">Coordinate in the vertical axis in millimeters.</param>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public Coordinate(double x, double y)
        {
            #region x

            // Rejects NaN, negatives and both infinities; NaN must be tested explicitly because
            // every comparison with NaN is false.
            if (double.IsNaN(x) || x < 0 || x >= double.MaxValue)
                throw new ArgumentOutOfRangeException(nameof(x), $@"{x} is not at valid input for {nameof(x)}");

            #endregion x

            #region y

            if (double.IsNaN(y) || y < 0 || y >= double.MaxValue)
                throw new ArgumentOutOfRangeException(nameof(y), $@"{y} is not at valid input for {nameof(y)}");

            #endregion y

            X = x;
            Y = y;
        }

        #region Internal Methods

        /// <summary>
        /// Equality within five decimals, so 1.000004 and 1.000001 both round to 1.00000 and match;
        /// exact == would split them.
        /// </summary>
        internal bool IsSameCoordinate(Coordinate coordinate)
        {
            if (Math.Round(X, 5) == Math.Round(coordinate.X, 5)
                && Math.Round(Y, 5) == Math.Round(coordinate.Y, 5))
                return true;
            return false;
        }


        internal double DistanceToCoordinate(Coordinate coordinate)
        {
            var dx = X - coordinate.X;
            var dy = Y - coordinate.Y;
            // Euclidean distance, e.g. from (0,0) to (3,4) gives 5.
            return Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2));
        }
        #endregion Internal Methods
    }
}
