/*
 * Equality comparer that treats doubles as equal when they lie within a tolerance.
 */
using System;
using System.Collections.Generic;

namespace CyveVik.Tool.Wall.DesktopUI.Extensions
{
    internal class ClosenessComparer : IEqualityComparer<double>
    {
        readonly double delta;

        public ClosenessComparer(double delta)
        {
            this.delta = delta;
        }

        public bool Equals(double x, double y)
        {
            // With delta 0.1, the values 1.0 and 1.05 count as equal, while 1.0 and 1.15 do not.
            return Math.Abs(x - y) < delta;
        }

        public int GetHashCode(double obj)
        {
            // Every value hashes to 0, so hashed lookups fall back to Equals.
            return 0;
        }
    }
}
