/*
 * Holds a distributed load between X1 and X2, with an optional height Y and a total force, each
 * checked when set through an init setter.
 */
using System;

namespace CyveVik.Tool.Wall.DesktopUI.Models.V1
{
    public class UniformLoad
    {
        private double _x1 = 0.0;
        /// <summary>
        /// As with the strip loads, X2 is bounded below by the X1 already held and X1 above by an
        /// X2 already set, so the two can be assigned in either order.
        /// </summary>
        public double X2
        {
            get => _x2;
            init
            {
                if (value == _x2)
                    return;

                if (double.IsNaN(value) || value < 0 || value >= double.MaxValue || value < _x1)
                    throw new ArgumentOutOfRangeException(nameof(X2), $"'{value}' is not a valid input for {nameof(X2)}");
                _x2 = value;
                _x2Set = true;
            }
        }
        private double _x2 = 0.0;
        private bool _x2Set;
        public double X1
        {
            get => _x1;
            init
            {
                if (value == _x1)
                    return;

                if (double.IsNaN(value) || value < 0 || value >= double.MaxValue || (_x2Set && value > _x2))
                    throw new ArgumentOutOfRangeException(nameof(X1), $"'{value}' is not a valid input for {nameof(X1)}");
                _x1 = value;
            }
        }
        private double? _y = null;
        /// <summary>
        /// A null Y is always accepted here, and Wall.IsUniformLoadValid also lets a null Y through
        /// because the lifted &gt; comparison is false.
        /// </summary>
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
        /// Force may be negative; only NaN and values at or beyond the double limits are refused.
        /// </summary>
        private double _force = 0.0;
        public double Force
        {
            get => _force;
            init
            {
                if (value == _force)
                    return;

                if (double.IsNaN(value) || value <= double.MinValue || value >= double.MaxValue)
                    throw new ArgumentOutOfRangeException(nameof(Force), $"'{value}' is not a valid input for {nameof(Force)}");
                _force = value;
            }
        }
    }
}
