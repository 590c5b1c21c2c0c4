/*
 * Holds one concentrated load: a position X, an optional height Y and two force components, each
 * checked when set through its init setter.
 */
using System;

namespace CyveVik.Tool.Wall.DesktopUI.Models.V2
{
    public class PointLoad
    {
        private double _x = 0.0;
        public double X
        {
            get => _x;
            init
            {
                if (value == _x)
                    return;

                // X must be finite and non-negative; the upper bound against the wall width is
                // applied later by Wall.IsPointLoadValid.
                if (double.IsNaN(value) || value < 0 || value >= double.MaxValue)
                    throw new ArgumentOutOfRangeException(nameof(X), $"'{value}' is not a valid input for {nameof(X)}");
                _x = value;
            }
        }
        /// <summary>
        /// Y starts as null and may stay null; only a value that is present must be finite and
        /// non-negative.
        /// </summary>
        private double? _y = null;
        public double? Y
        {
            get => _y;
            init
            {
                if (value == _y)
                    return;

                if (value.HasValue == true && (double.IsNaN(value.Value) || value < 0 || value >= double.MaxValue))
                    throw new ArgumentOutOfRangeException(nameof(Y), $"'{value}' is not a valid input for {nameof(Y)}");
                _y = value;
            }
        }
        /// <summary>
        /// Forces may be negative or zero. Only NaN, double.MinValue, double.MaxValue and the two
        /// infinities are rejected, since the infinities also meet the &lt;= and &gt;= bounds.
        /// </summary>
        private double _forceFx = 0.0;
        public double ForceFx
        {
            get => _forceFx;
            init
            {
                if (value == _forceFx)
                    return;

                if (double.IsNaN(value) || value <= double.MinValue || value >= double.MaxValue)
                    throw new ArgumentOutOfRangeException(nameof(ForceFx), $"'{value}' is not a valid input for {nameof(ForceFx)}");
                _forceFx = value;
            }
        }

        private double _forceFy = 0.0;
        public double ForceFy
        {
            get => _forceFy;
            init
            {
                if (value == _forceFy)
                    return;

                if (double.IsNaN(value) || value <= double.MinValue || value >= double.MaxValue)
                    throw new ArgumentOutOfRangeException(nameof(ForceFy), $"'{value}' is not a valid input for {nameof(ForceFy)}");
                _forceFy = value;
            }
        }
    }
}
