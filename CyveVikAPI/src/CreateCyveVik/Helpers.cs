using CyveVikAPI.Models;
using System;
using System.Collections.Generic;

namespace CyveVikAPI.CreateCyveVik
{
    /// <summary>
    /// Matching rules for coordinates, stringers and shear fields. Coordinates are the same when
    /// they agree to five decimals; a stringer or shear field matches also when its ends or corners
    /// are given the other way round.
    /// </summary>
    internal static class Helpers
    {
        internal static bool isSameCoordinate(double coordinate1, double coordinate2)
        {
            return Math.Round(coordinate1, 5) == Math.Round(coordinate2, 5);
        }

        internal static APIStringerSupportModel? findStringerModelAtSameLocation(double x1, double x2, double y1, double y2, List<APIStringerSupportModel> currentStringerSupports)
        {
            return currentStringerSupports.Find(item => isSameLocation(x1, x2, y1, y2, item.X1, item.X2, item.Y1, item.Y2));
        }

        internal static APIStringerModel? findStringerModelAtSameLocation(double x1, double x2, double y1, double y2, List<APIStringerModel> currentStringers)
        {
            return currentStringers.Find(item => isSameLocation(x1, x2, y1, y2, item.X1, item.X2, item.Y1, item.Y2));
        }

        internal static APIShearFieldModel? findShearFieldModelAtSameLocation(double x1, double x2, double y1, double y2, List<APIShearFieldModel> currentShearFields)
        {
            return currentShearFields.Find(item => isSameLocation(x1, x2, y1, y2, item.X1, item.X2, item.Y1, item.Y2));
        }

        /// <summary>
        /// Stringers lie along a grid line, so swapping both ends is the same as swapping the x
        /// values and the y values each on their own, which is also how shear field corners match.
        /// </summary>
        private static bool isSameLocation(double x1, double x2, double y1, double y2, double otherX1, double otherX2, double otherY1, double otherY2)
        {
            return isSamePair(x1, x2, otherX1, otherX2) && isSamePair(y1, y2, otherY1, otherY2);
        }

        private static bool isSamePair(double value1, double value2, double otherValue1, double otherValue2)
        {
            return (isSameCoordinate(value1, otherValue1) && isSameCoordinate(value2, otherValue2))
                || (isSameCoordinate(value1, otherValue2) && isSameCoordinate(value2, otherValue1));
        }
    }
}
