/*
 * Holds one support reaction along the wall base, spanning X1 to X2 with Y fixed at zero, plus its
 * force. Values can only be set during initialization, and each init accessor checks the new
 * value. A value equal to the current field returns early and skips every check.
 */
using System;

using CyveVik.Tool.Wall.DesktopUI.Services;

namespace CyveVik.Tool.Wall.DesktopUI.Models.Results
{
    internal class Reaction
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

                // X1 and X2 check each other, so initializer order matters. Both fields start at
                // 0, so setting X2 = 5 and then X1 = 2 passes, but setting X1 = 2 first throws
                // because 2 > _x2 (0).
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

        /// <summary>
        /// Reactions always lie on the base line, so Y is not stored.
        /// </summary>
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

                // Negative forces are allowed. Only NaN, double.MinValue, negative infinity,
                // double.MaxValue and positive infinity are rejected.
                if (double.IsNaN(value) || value <= double.MinValue || value >= double.MaxValue)
                {
                    throw new ArgumentOutOfRangeException(nameof(Force), $"'{value}' is not a valid input for {nameof(Force)}");
                }

                _force = value;
            }
        }
    }
}
