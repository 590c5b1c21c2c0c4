/*
 * Describes a force spread over a horizontal stretch from X1 to X2 at height Y, and gives its
 * force per unit length.
 */
using System;

namespace CyveVik.Tool.Wall.DesktopUI.Models.V2
{
    public class StringerFxLoad
    {
        private double _x1 = 0.0;
        /// <summary>
        /// X2 may not fall below the X1 already held, and X1 may not exceed an X2 already set, so
        /// X1 = 1 then X2 = 3 and X2 = 3 then X1 = 1 both succeed.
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
        private double _y = 0;
        public double Y
        {
            get => _y;
            init
            {
                if (value == _y)
                    return;

                if (double.IsNaN(value) || value < 0 || value >= double.MaxValue)
                    throw new ArgumentOutOfRangeException(nameof(Y), $"'{value}' is not a valid input for {nameof(Y)}");
                _y = value;
            }
        }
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

        /// <summary>
        /// Divides Force by the span: a Force of 10 over X1 = 2, X2 = 4 gives 5. Loads returned by
        /// LoadCombination.GetValidStringerFxLoads have X1 != X2, so the divisor is not zero for
        /// them.
        /// </summary>
        public double GetForcePerLength()
        {
            return Force / (X2 - X1);
        }
    }
}
