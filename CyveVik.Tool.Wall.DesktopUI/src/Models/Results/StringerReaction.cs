/*
 * Holds the force carried by a stretch of stringer from X1 to X2, with Y fixed at zero, and gives
 * its force per length. Values are set only during initialization, and each init accessor checks
 * the new value against the current fields. A value equal to the current field returns early.
 */
using System;

namespace CyveVik.Tool.Wall.DesktopUI.Models.Results
{
    internal class StringerReaction
    {
        private double _x1;
        private double _x2;
        private double _force;

        public double X2
        {
            get => _x2;
            init
            {
                if (value.Equals(_x2))
                {
                    return;
                }

                // Because X2 is checked against _x1, the order in the initializer matters. With
                // both fields at 0, X2 = 6 then X1 = 2 passes, while X1 = 2 first throws.
                if (double.IsNaN(value) || value < 0 || value >= double.MaxValue || value < _x1)
                {
                    throw new ArgumentOutOfRangeException(nameof(X2), $"'{value}' is not a valid input for {nameof(X2)}");
                }

                _x2 = value;
            }
        }

        public double X1
        {
            get => _x1;
            init
            {
                if (value.Equals(_x1))
                {
                    return;
                }

                if (double.IsNaN(value) || value < 0 || value >= double.MaxValue || value > _x2)
                {
                    throw new ArgumentOutOfRangeException(nameof(X1), $"'{value}' is not a valid input for {nameof(X1)}");
                }

                _x1 = value;
            }
        }

        public double Y => 0;

        public double Force
        {
            get => _force;
            init
            {
                if (value.Equals(_force))
                {
                    return;
                }

                // Negative forces pass. NaN, infinities and the exact double extremes throw.
                if (double.IsNaN(value) || value <= double.MinValue || value >= double.MaxValue)
                {
                    throw new ArgumentOutOfRangeException(nameof(Force), $"'{value}' is not a valid input for {nameof(Force)}");
                }

                _force = value;
            }
        }

        /// <summary>
        /// Worked example: Force 10 with X1 = 2 and X2 = 6 gives 10 / 4 = 2.5. If X1 equals X2, the
        /// double division gives infinity, or NaN for zero force, instead of throwing.
        /// </summary>
        public double GetForcePerLength()
        {
            return Force / (X2 - X1);
        }
    }
}
