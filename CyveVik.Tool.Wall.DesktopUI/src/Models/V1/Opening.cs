/*
 * Describes a rectangular opening by two corner coordinates and four edge distances, and derives
 * from them the positions of the strips along the opening's sides. Every init setter rejects NaN,
 * negatives, double.MaxValue and infinity. Coordinates default to 0 and edge distances to 0.05.
 * The setters neither order X1 against X2 or Y1 against Y2 nor refuse a zero distance;
 * Wall.IsOpeningValid later drops openings with equal coordinates or a distance that is not above
 * zero.
 */
using System;
using System.Collections.Generic;

namespace CyveVik.Tool.Wall.DesktopUI.Models.V1
{
    public class Opening
    {
        private double _x1 = 0.0;
        public double X1
        {
            get => _x1;
            init
            {
                // An unchanged value returns early; the value already held is either the default 0
                // or one that passed this same check.
                if (value == _x1)
                    return;

                if (double.IsNaN(value) || value < 0 || value >= double.MaxValue)
                    throw new ArgumentOutOfRangeException(nameof(X1), $"'{value}' is not a valid input for {nameof(X1)}");
                _x1 = value;
            }
        }
        private double _x2 = 0.0;
        public double X2
        {
            get => _x2;
            init
            {
                if (value == _x2)
                    return;

                if (double.IsNaN(value) || value < 0 || value >= double.MaxValue)
                    throw new ArgumentOutOfRangeException(nameof(X2), $"'{value}' is not a valid input for {nameof(X2)}");
                _x2 = value;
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

                if (double.IsNaN(value) || value < 0 || value >= double.MaxValue)
                    throw new ArgumentOutOfRangeException(nameof(Y1), $"'{value}' is not a valid input for {nameof(Y1)}");
                _y1 = value;
            }
        }
        private double _y2 = 0.0;
        public double Y2
        {
            get => _y2;
            init
            {
                if (value == _y2)
                    return;

                if (double.IsNaN(value) || value < 0 || value >= double.MaxValue)
                    throw new ArgumentOutOfRangeException(nameof(Y2), $"'{value}' is not a valid input for {nameof(Y2)}");
                _y2 = value;
            }
        }
        /// <summary>
        /// The default is 0.05 rather than 0, so an opening built without distances still passes
        /// the strictly positive distance test in Wall.IsOpeningValid.
        /// </summary>
        private double _stringerDistanceLeft = 0.05;
        public double StringerDistanceLeft
        {
            get => _stringerDistanceLeft;
            init
            {
                if (value == _stringerDistanceLeft)
                    return;

                if (double.IsNaN(value) || value < 0 || value >= double.MaxValue)
                    throw new ArgumentOutOfRangeException(nameof(StringerDistanceLeft), $"'{value}' is not a valid input for {nameof(StringerDistanceLeft)}");
                _stringerDistanceLeft = value;
            }
        }
        private double _stringerDistanceTop = 0.05;
        public double StringerDistanceTop
        {
            get => _stringerDistanceTop;
            init
            {
                if (value == _stringerDistanceTop)
                    return;

                if (double.IsNaN(value) || value < 0 || value >= double.MaxValue)
                    throw new ArgumentOutOfRangeException(nameof(StringerDistanceTop), $"'{value}' is not a valid input for {nameof(StringerDistanceTop)}");
                _stringerDistanceTop = value;
            }
        }
        private double _stringerDistanceRight = 0.05;
        public double StringerDistanceRight
        {
            get => _stringerDistanceRight;
            init
            {
                if (value == _stringerDistanceRight)
                    return;

                if (double.IsNaN(value) || value < 0 || value >= double.MaxValue)
                    throw new ArgumentOutOfRangeException(nameof(StringerDistanceRight), $"'{value}' is not a valid input for {nameof(StringerDistanceRight)}");
                _stringerDistanceRight = value;
            }
        }
        private double _stringerDistanceBottom = 0.05;
        public double StringerDistanceBottom
        {
            get => _stringerDistanceBottom;
            init
            {
                if (value == _stringerDistanceBottom)
                    return;

                if (double.IsNaN(value) || value < 0 || value >= double.MaxValue)
                    throw new ArgumentOutOfRangeException(nameof(StringerDistanceBottom), $"'{value}' is not a valid input for {nameof(StringerDistanceBottom)}");
                _stringerDistanceBottom = value;
            }
        }

        /// <summary>
        /// Delegates to the private geometry helper, which builds a new two-item list on every
        /// call.
        /// </summary>
        internal List<double> GetStringerXValues()
        {
            return GetStringerXValuesForActualGeometry();
        }

        /// <summary>
        /// Places one strip StringerDistanceLeft to the left of X1 and one StringerDistanceRight to
        /// the right of X2. With X1 = 1.0, X2 = 2.0 and the default distances, the result is [0.95,
        /// 2.05]. The list keeps that order and is neither sorted nor compared with the wall.
        /// </summary>
        private List<double> GetStringerXValuesForActualGeometry()
        {
            return new List<double>
            {
                X1 - StringerDistanceLeft,
                X2 + StringerDistanceRight
            };
        }

        internal List<double> GetStringerYValues()
        {
            return GetStringerYValuesForActualGeometry();
        }

        /// <summary>
        /// Applies the same rule vertically, with the bottom distance below Y1 and the top distance
        /// above Y2. Y1 = 0.5 and Y2 = 1.5, with a bottom of 0.05 and a top of 0.1, give [0.45,
        /// 1.6].
        /// </summary>
        private List<double> GetStringerYValuesForActualGeometry()
        {
            return new List<double>
            {
                Y1 - StringerDistanceBottom,
                Y2 + StringerDistanceTop
            };
        }
    }
}
