/*
 * Holds user-chosen strip positions together with a few strip flags and spacings, and filters the
 * positions down to those that lie within a given wall.
 */
using System.Collections.Generic;
using System.Linq;

namespace CyveVik.Tool.Wall.DesktopUI.Models.V2
{
    public class StringerSettings
    {
        public List<double> UserXValues { get; init; } = new List<double>();

        /// <summary>
        /// Keeps entries with 0 &lt;= x &lt;= wall.Width: with Width 6, [-1, 0, 3, 7] becomes [0,
        /// 3]. The stored list is not changed.
        /// </summary>
        internal List<double> GetValidUserXValues(Wall wall)
        {
            return UserXValues.Where(item => wall.IsValidXValue(item)).ToList();
        }

        public List<double> UserYValues { get; init; } = new List<double>();

        internal List<double> GetValidUserYValues(Wall wall)
        {
            return UserYValues.Where(item => wall.IsValidYValue(item)).ToList();
        }

        public bool XOpening { get; init; } = true;
        public bool YOpening { get; init; } = false;
        public double XDistance { get; init; } = 1.0;
        public double YDistance { get; init; } = 5;
    }
}
