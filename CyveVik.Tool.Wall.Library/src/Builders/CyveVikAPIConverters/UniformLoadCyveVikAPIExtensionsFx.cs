/*
 * Turns a uniform load that runs along y at a single x into two Fx point loads on horizontal
 * stringers at that x. The stringers are reduced to one per y and sorted by y, then a lower and an
 * upper stringer are picked around the load, stepping past an inactive one when a neighbour allows
 * it. UniformLoadSupport splits the load between the two chosen y values, and the start and end
 * reactions are returned in that order.
 */
using CyveVik.Tool.Wall.Library.Exceptions;
using CyveVik.Tool.Wall.Library.Models;

namespace CyveVik.Tool.Wall.Library.Builders.CyveVikAPIConverters;

internal static partial class UniformLoadCyveVikAPIExtensions
{
    /// <summary>
    /// Converts a uniform load along y (one x value) into Fx point loads on the two horizontal
    /// stringer lines around it; the mirror of ConvertUniformLoadToPointLoadsFy.
    /// </summary>
    private static List<PointLoad> ConvertUniformLoadToPointLoadsFx(
        UniformLoad uniformLoad,
        IEnumerable<Stringer> stringers)
    {
        var newPointLoads = new List<PointLoad>();

        var xValue = uniformLoad.CoordinateStart.X;
        // Both ends must share x to 5 decimals, so 2.000001 and 2.000004 both round to 2.00000 and
        // pass.
        if (Math.Round(xValue, 5) != Math.Round(uniformLoad.CoordinateEnd.X, 5)) throw new Exception("Uniform load is not same X");
        var stringersAtLocationX = stringers.GetHorizontalStringersAtXValue(xValue);
        // One horizontal stringer is kept per y, so the neighbour lookups by index step from
        // support to support.
        stringersAtLocationX = stringersAtLocationX.RemoveSameYValueHorizontalStringers();
        stringersAtLocationX = stringersAtLocationX.OrderBy(item => item.Coordinate1.Y).ToList();
        Stringer stringerBefore;
        Stringer stringerAfter;

        // A load that starts below the lowest stringer takes the lowest two stringers as its pair.
        // The highest two are used when the load ends above the top one.
        if (Math.Round(uniformLoad.CoordinateStart.Y, 5) < stringersAtLocationX.Min(item => Math.Round(item.Coordinate1.Y, 5)))
        {
            stringerBefore = stringersAtLocationX[0];
            stringerAfter = stringersAtLocationX[1];
        }
        else if (Math.Round(uniformLoad.CoordinateEnd.Y, 5) > stringersAtLocationX.Max(item => Math.Round(item.Coordinate1.Y, 5)))
        {
            stringerBefore = stringersAtLocationX[^2];
            stringerAfter = stringersAtLocationX.Last();
        }
        else
        {
            // Otherwise the pair is the nearest stringer at or below the start and the nearest at
            // or above the end. With stringers at y 0, 1, 2 and 3 and a load from 1.2 to 1.8,
            // these are the stringers at 1 and 2.
            Stringer stringerBeforeTmp = stringersAtLocationX.Where(item => Math.Round(item.Coordinate1.Y, 5) <= Math.Round(uniformLoad.CoordinateStart.Y, 5)).Last();
            Stringer stringerAfterTmp = stringersAtLocationX.Where(item => Math.Round(item.Coordinate1.Y, 5) >= Math.Round(uniformLoad.CoordinateEnd.Y, 5)).First();
            if (stringerBeforeTmp.Active && stringerAfterTmp.Active)
            {
                stringerBefore = stringerBeforeTmp;
                stringerAfter = stringerAfterTmp;
            }
            else if (!stringerBeforeTmp.Active && stringerAfterTmp.Active)
            {
                // An inactive lower stringer moves the pair up by one. In the example above, with
                // the stringer at 1 inactive, the pair becomes 2 and 3.
                int newIndex = stringersAtLocationX.FindIndex(item => item == stringerAfterTmp) + 1;
                // With no support after the last one, the pair spans the inactive support instead.
                bool shifts = newIndex < stringersAtLocationX.Count;
                stringerBefore = shifts ? stringerAfterTmp : stringersAtLocationX[stringersAtLocationX.FindIndex(item => item == stringerBeforeTmp) - 1];
                stringerAfter = shifts ? stringersAtLocationX[newIndex] : stringerAfterTmp;
            }
            else if (stringerBeforeTmp.Active && !stringerAfterTmp.Active)
            {
                // An active lower stringer with an inactive upper one moves the pair down by one.
                // With the stringer at 2 inactive, the pair becomes 0 and 1.
                int newIndex = stringersAtLocationX.FindIndex(item => item == stringerBeforeTmp) - 1;
                // With no support before the first one, the pair spans the inactive support instead.
                bool shifts = newIndex >= 0;
                stringerBefore = shifts ? stringersAtLocationX[newIndex] : stringerBeforeTmp;
                stringerAfter = shifts ? stringerBeforeTmp : stringersAtLocationX[stringersAtLocationX.FindIndex(item => item == stringerAfterTmp) + 1];
            }
            else
            {
                // When both neighbours are inactive there is no pair, so the conversion stops and
                // the message gives the load's position and its combination name.
                string modelConversionErrorMessage = "Error converting uniformload to CyveVik" + "\n";
                string message = modelConversionErrorMessage + $"uniform load at x = {uniformLoad.CoordinateStart.X.ToString("N2")}, y = {uniformLoad.CoordinateStart.Y.ToString("N2")}-{uniformLoad.CoordinateEnd.Y.ToString("N2")}, loadcombination - {uniformLoad.LoadCombination.Name}.";
                throw new ModelCouldNotConvertToCyveVikException(message);
            }
        }

        // The reactions are computed between the two chosen y values, which can lie outside the
        // load's own span after a shift.
        UniformLoadSupport uniformLoadSupport = new UniformLoadSupport(uniformLoad, stringerBefore.Coordinate1.Y, stringerAfter.Coordinate1.Y);
        newPointLoads.Add(uniformLoadSupport.GetPointReactionStart());
        newPointLoads.Add(uniformLoadSupport.GetPointReactionEnd());
        return newPointLoads;
    }
}
