/*
 * Describes a force spread over a vertical stretch from Y1 to Y2 at position X, and gives its
 * force per unit length.
 */
using System;

namespace CyveVik.Tool.Wall.DesktopUI.Models.V1
{
    public class StringerFyLoad
    {
        private double _x = 0.0;
        public double X
        {
            get => _x;
            init
            {
                if (value == _x)
                    return;

                if (double.IsNaN(value) || value < 0 || value >= double.MaxValue)
                    throw new ArgumentOutOfRangeException(nameof(X), $"'{value}' is not a valid input for {nameof(X)}");
                _x = value;
            }
        }
        private double _y2 = 0.0;
        private bool _y2Set;
        /// <summary>
        /// Y2 is checked against the Y1 already held, and Y1 against a Y2 already set, so Y1 = 2
        /// then Y2 = 5 and Y2 = 5 then Y1 = 2 both succeed.
        /// </summary>
        public double Y2
        {
            get => _y2;
            init
            {
                if (value == _y2)
                    return;

                if (double.IsNaN(value) || value < 0 || value >= double.MaxValue || value < _y1)
                    throw new ArgumentOutOfRangeException(nameof(Y2), $"'{value}' is not a valid input for {nameof(Y2)}");
                _y2 = value;
                _y2Set = true;
            }
        }
        private double _y1 = 0.0;
        public double Y1
        {
            get => _y1;
            init
            {
                if (value == _y1)
                    return;

                if (double.IsNaN(value) || value < 0 || value >= double.MaxValue || (_y2Set && value > _y2))
                    throw new ArgumentOutOfRangeException(nameof(Y1), $"'{value}' is not a valid input for {nameof(Y1)}");
                _y1 = value;
            }
        }
        private double _force = 0;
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
        /// Divides Force by Y2 - Y1: a Force of -9 from Y1 = 1 to Y2 = 4 gives -3. Loads that pass
        /// Wall.IsStringerFyLoadValid have Y1 != Y2, so the divisor is nonzero for them.
        /// </summary>
        public double GetForcePerLength()
        {
            return Force / (Y2 - Y1);
        }
    }
}
