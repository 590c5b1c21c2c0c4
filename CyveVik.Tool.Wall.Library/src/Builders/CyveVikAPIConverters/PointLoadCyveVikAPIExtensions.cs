using CyveVik.Tool.Wall.Library.Exceptions;
using CyveVik.Tool.Wall.Library.Models;

namespace CyveVik.Tool.Wall.Library.Builders.CyveVikAPIConverters;

internal static class PointLoadCyveVikAPIExtensions
{
    /// <summary>
    /// Each input load may expand into zero, one or several loads, and the results keep the input
    /// order. A load with both components zero produces nothing.
    /// </summary>
    internal static List<PointLoad> ConvertToPointLoads(this IEnumerable<PointLoad> pointLoads, IEnumerable<Stringer> stringers)
    {
        List<PointLoad> convertedPointLoads = new List<PointLoad>();

        foreach (var pointLoad in pointLoads)
        {
            convertedPointLoads.AddRange(pointLoad.ConvertToPointLoads(stringers));
        }

        return convertedPointLoads;
    }

    /// <summary>
    /// Fx and Fy are spread independently. A load with both components gives the Fx results first,
    /// then the Fy results.
    /// </summary>
    internal static List<PointLoad> ConvertToPointLoads(this PointLoad pointLoad, IEnumerable<Stringer> stringers)
    {
        List<PointLoad> convertedPointLoads = new List<PointLoad>();

        if(pointLoad.ForceFx != 0d)
        {
            convertedPointLoads.AddRange(ConvertToPointLoadsFx(pointLoad, stringers));
        }

        if (pointLoad.ForceFy != 0d)
        {
            convertedPointLoads.AddRange(ConvertToPointLoadsFy(pointLoad, stringers));
        }

        return convertedPointLoads;
    }

    private static List<PointLoad> ConvertToPointLoadsFx(PointLoad pointLoad, IEnumerable<Stringer> stringers)
    {
        List<PointLoad> convertedPointLoads = new List<PointLoad>();
        // The load is first moved onto the nearest vertical stringer line. Only the first returned
        // stringer is used, so if two lines are equally close, the choice depends on the order
        // GetClosestVerticalStringers returns them in.
        double closestXValue = stringers.GetClosestVerticalStringers(pointLoad.Coordinate.X).First().Coordinate1.X;
        List<Stringer> horizontalStringersAtPointLoad = stringers.GetHorizontalStringersAtXValue(closestXValue);
        // Duplicate Y positions are removed before sorting, so that the neighbours picked by
        // GetSupportingStringers are distinct. Otherwise the two supports could coincide and the
        // split would divide by zero.
        horizontalStringersAtPointLoad = horizontalStringersAtPointLoad.RemoveSameYValueHorizontalStringers();
        horizontalStringersAtPointLoad = horizontalStringersAtPointLoad.OrderBy(item => item.Coordinate1.Y).ToList();

        // If the load already sits on an active horizontal stringer (to 5 decimals), it goes wholly
        // to that stringer and no split is needed.
        if(IsPointLoadFxAtStringerYLocation(pointLoad, horizontalStringersAtPointLoad))
        {
            return PointLoadFxAtStringerYLocation(pointLoad, horizontalStringersAtPointLoad,closestXValue);
        }

        var (stringerBefore, stringerAfter) = GetSupportingStringers(pointLoad, pointLoad.Coordinate.Y, horizontalStringersAtPointLoad);

        // Only the Fx component is carried on. Fy is handled separately by ConvertToPointLoadsFy.
        PointLoad movedPointLoad = new PointLoad(
            pointLoad.LoadCombination,
            new Coordinate(closestXValue, pointLoad.Coordinate.Y),
            pointLoad.ForceFx, 0d);
        PointLoadSupport supportedPointLoad = new(movedPointLoad, stringerBefore.Coordinate1.Y, stringerAfter.Coordinate1.Y);

        convertedPointLoads.Add(supportedPointLoad.GetPointReactionStart());
        convertedPointLoads.Add(supportedPointLoad.GetPointReactionEnd());

        return convertedPointLoads;
    }

    private static List<PointLoad> ConvertToPointLoadsFy(PointLoad pointLoad, IEnumerable<Stringer> stringers)
    {
        List<PointLoad> convertedPointLoads = new List<PointLoad>();
        // This mirrors the Fx path with the axes swapped: snap Y to the nearest horizontal
        // stringer, then split along X between vertical stringers.
        double closestYValue = stringers.GetClosestHorizontalStringers(pointLoad.Coordinate.Y).First().Coordinate1.Y;
        List<Stringer> verticalStringersAtPointLoad = stringers.GetVerticalStringersAtYValue(closestYValue);
        verticalStringersAtPointLoad = verticalStringersAtPointLoad.RemoveSameXValueVerticalStringers();
        verticalStringersAtPointLoad = verticalStringersAtPointLoad.OrderBy(item => item.Coordinate1.X).ToList();

        if (IsPointLoadFyAtStringerXLocation(pointLoad, verticalStringersAtPointLoad))
        {
            return PointLoadFyAtStringerXLocation(pointLoad, verticalStringersAtPointLoad, closestYValue);
        }

        var (stringerBefore, stringerAfter) = GetSupportingStringers(pointLoad, pointLoad.Coordinate.X, verticalStringersAtPointLoad);

        PointLoad movedPointLoad = new PointLoad(
            pointLoad.LoadCombination,
            new Coordinate(pointLoad.Coordinate.X, closestYValue),
            0d, pointLoad.ForceFy);
        PointLoadSupport supportedPointLoad = new(movedPointLoad, stringerBefore.Coordinate1.X, stringerAfter.Coordinate1.X);

        convertedPointLoads.Add(supportedPointLoad.GetPointReactionStart());
        convertedPointLoads.Add(supportedPointLoad.GetPointReactionEnd());

        return convertedPointLoads;
    }


    private static bool IsPointLoadFxAtStringerYLocation(PointLoad pointLoad, IEnumerable<Stringer> supportingStringers)
    {
        if (supportingStringers is not null && supportingStringers.Any())
        {
            // Comparing rounded to 5 decimals absorbs floating-point noise, so 1.000000001 counts
            // as being on a stringer at 1.0. Inactive stringers carry no load.
            if(supportingStringers.Where(item => item.Active && Math.Round(item.Coordinate1.Y, 5) == Math.Round(pointLoad.Coordinate.Y, 5)).Any())
            {
                return true;
            }
        }
        return false;
    }

    private static List<PointLoad> PointLoadFxAtStringerYLocation(PointLoad pointLoad, IEnumerable<Stringer> supportingStringers, double closestXValue)
    {
        if(IsPointLoadFxAtStringerYLocation(pointLoad, supportingStringers))
        {
            var newPointLoad = new PointLoad(pointLoad.LoadCombination, new Coordinate(closestXValue, pointLoad.Coordinate.Y), pointLoad.ForceFx, 0d);
            return new List<PointLoad>() { newPointLoad };
        }

        return [];
    }

    private static bool IsPointLoadFyAtStringerXLocation(PointLoad pointLoad, IEnumerable<Stringer> supportingStringers)
    {
        if (supportingStringers is not null && supportingStringers.Any())
        {
            if (supportingStringers.Where(item => item.Active && Math.Round(item.Coordinate1.X, 5) == Math.Round(pointLoad.Coordinate.X, 5)).Any())
            {
                return true;
            }
        }
        return false;
    }

    private static List<PointLoad> PointLoadFyAtStringerXLocation(PointLoad pointLoad, IEnumerable<Stringer> supportingStringers, double closestYValue)
    {
        if (IsPointLoadFyAtStringerXLocation(pointLoad, supportingStringers))
        {
            var newPointLoad = new PointLoad(pointLoad.LoadCombination, new Coordinate(pointLoad.Coordinate.X, closestYValue), 0d, pointLoad.ForceFy);
            return new List<PointLoad>() { newPointLoad };
        }

        return [];
    }
    /// <summary>
    /// The list must be sorted by the fixed coordinate. If the load lies below or beyond every
    /// stringer, or on the outermost one, the two outermost stringers on that side are used and the
    /// split extrapolates. Those cases need at least two stringers, and skip the Active checks.
    /// </summary>
    private static (Stringer stringerBefore, Stringer stringerAfter) GetSupportingStringers(PointLoad pointLoad, double coordinateValue, List<Stringer> supportingStringers)
    {
        if (Math.Round(coordinateValue, 5) <= supportingStringers.Min(item => Math.Round(item.FixedCoordinateValue(), 5)))
        {
            return (supportingStringers[0], supportingStringers[1]);
        }
        else if(Math.Round(coordinateValue, 5) >= supportingStringers.Max(item => Math.Round(item.FixedCoordinateValue(), 5)))
        {
            return (supportingStringers[supportingStringers.Count - 2], supportingStringers.Last());
        }
        else
        {
            // Exact hits on active stringers were already routed elsewhere, and an inactive
            // stringer under the load is passed over, so before and after are different
            // neighbours on either side of the load.
            var stringerBefore = supportingStringers.Where(item => Math.Round(item.FixedCoordinateValue(), 5) < Math.Round(coordinateValue, 5)).Last();
            var stringerAfter = supportingStringers.Where(item => Math.Round(item.FixedCoordinateValue(), 5) > Math.Round(coordinateValue, 5)).First();

            // Only active stringers can carry load. If one neighbour is inactive, the pair shifts
            // one position away from it, past the active neighbour, or spans the inactive one where
            // the active neighbour is the outermost. The shifted-in stringer's Active flag is not
            // checked.
            if(stringerBefore.Active && stringerAfter.Active)
            {
                return (stringerBefore, stringerAfter);
            }
            else if(!stringerBefore.Active && stringerAfter.Active)
            {
                // The active stringer after the load becomes the start support, and the next
                // stringer becomes the end support. With no further stringer, the stringer before
                // the inactive one becomes the start support instead.
                int indexOfStringerAfter = supportingStringers.FindIndex(item => item == stringerAfter) + 1;
                if (indexOfStringerAfter == supportingStringers.Count)
                    return (supportingStringers[supportingStringers.FindIndex(item => item == stringerBefore) - 1], stringerAfter);
                var updatedStringerAfter = supportingStringers[indexOfStringerAfter];

                return (stringerAfter, updatedStringerAfter);
            }
            else if(stringerBefore.Active && !stringerAfter.Active)
            {
                int indexOfStringerBefore = supportingStringers.FindIndex(item => item == stringerBefore) - 1;
                if (indexOfStringerBefore < 0)
                    return (stringerBefore, supportingStringers[supportingStringers.FindIndex(item => item == stringerAfter) + 1]);
                var updatedStringerBefore = supportingStringers[indexOfStringerBefore];

                return (updatedStringerBefore, stringerBefore);
            }
            else
            {
                // If both neighbours are inactive, there is nothing to shift to, so conversion
                // fails with the load's position and load combination in the message.
                string errorMessage = "Error converting pointload to CyveVik\n";
                var message = $"Point load at x = {pointLoad.Coordinate.X.ToString("N2")}, y = {pointLoad.Coordinate.Y.ToString("N2")}, loadcombination - {pointLoad.LoadCombination.Name}.";
                throw new ModelCouldNotConvertToCyveVikException(errorMessage + message);
            }
        }
    }
}
