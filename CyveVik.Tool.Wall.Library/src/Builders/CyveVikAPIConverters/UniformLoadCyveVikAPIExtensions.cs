/*
 * Turns uniform line loads into point loads placed on stringer lines. Each load is first cut at
 * every distinct stringer X or Y value, so each piece lies between two neighbouring values or
 * beyond the outermost one. Each piece is then shifted sideways onto the nearest stringer line.
 * Horizontal pieces are then carried by a pair of active vertical stringers at their Y value, and
 * UniformLoadSupport splits each piece between that pair by lever arms. Vertical pieces go to the
 * Fx conversion. A load that is neither horizontal nor vertical raises an exception.
 */
using CyveVik.Tool.Wall.Library.Exceptions;
using CyveVik.Tool.Wall.Library.Models;

namespace CyveVik.Tool.Wall.Library.Builders.CyveVikAPIConverters;

/// <summary>
/// Gör om-funktioner för att göra om modellen till en CyveVik modell
/// </summary>
internal static partial class UniformLoadCyveVikAPIExtensions
{
    /// <summary>
    /// Works in two passes: every load is split and moved before any piece is converted, so the
    /// conversion only sees pieces that lie on one stringer line within one interval.
    /// </summary>
    internal static List<PointLoad> ConvertToPointLoads(
        this IEnumerable<UniformLoad> uniformLoads,
        IEnumerable<Stringer> stringers)
    {
        var pointLoads = new List<PointLoad>();
        var newUniformLoads = new List<UniformLoad>();

        // Gå igenom alla jämt utbredda laster och dela upp dem i 2 jämt utbredda laster/punktlaster vid stringers
        var distinctCoordinates = stringers.GetDistinctCoordinates();
        // X and Y values are collected separately over all stringers, so a load is cut at every
        // stringer X or Y, not only at stringers lying on its own line.
        var coordinatesX = distinctCoordinates.Select(item => item.X).Distinct().ToList();
        var coordinatesY = distinctCoordinates.Select(item => item.Y).Distinct().ToList();
        foreach (var uniformLoad in uniformLoads)
        {
            newUniformLoads.AddRange(SplitAndMoveUniformLoadToStringer(uniformLoad, coordinatesX, coordinatesY));
        }

        foreach (var newUniformLoad in newUniformLoads)
        {
            pointLoads.AddRange(ConvertUniformLoadToPointLoads(newUniformLoad, stringers));
        }
        return pointLoads;
    }


    /// <summary>
    /// Funktion som gör om jämt utbredda laster till punktlaster
    /// Under antagandet att alla stringers sitter i grupp om först 2 stycken vertikala stringers och sedan horisontell n-antal stringers
    /// </summary>
    private static List<PointLoad> ConvertUniformLoadToPointLoads(
        UniformLoad uniformLoad,
        IEnumerable<Stringer> stringers)
    {
        List<double> xValues = uniformLoad.GetXValues();
        List<double> yValues = uniformLoad.GetYValues();

        // The load's direction is read from the value counts: one X and two Y values means a
        // vertical load, and one Y and two X values a horizontal one. A zero-length load, with one
        // value of each, falls through to the exception.
        if (xValues.Count == 1 && yValues.Count == 2)
        {
            return ConvertUniformLoadToPointLoadsFx(uniformLoad, stringers);
        }
        else if (yValues.Count == 1 && xValues.Count == 2)
        {
            return ConvertUniformLoadToPointLoadsFy(uniformLoad, stringers);
        }
        else
        {
            throw new Exception("Uniform load must be in either x or y direction");
        }
    }



    /// <summary>
    /// Funktion som gör om jämt utbredda laster i y-led till punktlaster
    /// </summary>
    private static List<PointLoad> ConvertUniformLoadToPointLoadsFy(
        UniformLoad uniformLoad,
        IEnumerable<Stringer> stringers)
    {
        var newPointLoads = new List<PointLoad>();

        // Gör om alla stringers som är relevanta till punktlaster baserat på yvärde
        var yValue = uniformLoad.CoordinateStart.Y;
        // Comparing values rounded to five decimals lets through a load whose end Y differs from
        // its start Y only by floating-point noise.
        if (Math.Round(yValue, 5) != Math.Round(uniformLoad.CoordinateEnd.Y, 5)) throw new Exception("Uniform load is not same Y");
        var stringersAtLocationY = stringers.GetVerticalStringersAtYValue(yValue);
        stringersAtLocationY = stringersAtLocationY.RemoveSameXValueVerticalStringers(); // Remove stringers at same X value (two vertical at each support)
        // Sorting by X makes neighbouring list indices neighbouring supports, which the index
        // steps below rely on.
        stringersAtLocationY = stringersAtLocationY.OrderBy(item => item.Coordinate1.X).ToList();
        Stringer stringerBefore;
        Stringer stringerAfter;

        // A load starting left of the first support takes the first two supports, and one ending
        // right of the last takes the last two. The overhang then acts outside that pair. Both
        // branches need at least two supports and ignore Active.
        if (Math.Round(uniformLoad.CoordinateStart.X, 5) < stringersAtLocationY.Min(item => Math.Round(item.Coordinate1.X, 5)))
        {
            stringerBefore = stringersAtLocationY[0];
            stringerAfter = stringersAtLocationY[1];
        }
        else if (Math.Round(uniformLoad.CoordinateEnd.X, 5) > stringersAtLocationY.Max(item => Math.Round(item.Coordinate1.X, 5)))
        {
            stringerBefore = stringersAtLocationY[^2];
            stringerAfter = stringersAtLocationY.Last();
        }
        else
        {
            // Hitta stringers som är innan och efter x-värdet i uniformLoad
            Stringer stringerBeforeTmp = stringersAtLocationY.Where(item => Math.Round(item.Coordinate1.X, 5) <= Math.Round(uniformLoad.CoordinateStart.X, 5)).Last();
            // Because both earlier branches failed, the start is at or right of the first support
            // and the end at or left of the last, so both filters find a match. After splitting,
            // they are normally the two supports that bound the piece.
            Stringer stringerAfterTmp = stringersAtLocationY.Where(item => Math.Round(item.Coordinate1.X, 5) >= Math.Round(uniformLoad.CoordinateEnd.X, 5)).First();
            // An inactive support is replaced by shifting one step past it. The active neighbour
            // becomes one end, and the next support outward becomes the other end, or, where the
            // active neighbour is the outermost, the support beyond the inactive one. That support
            // is not checked for being active.
            if (stringerBeforeTmp.Active && stringerAfterTmp.Active)
            {
                stringerBefore = stringerBeforeTmp;
                stringerAfter = stringerAfterTmp;
            }
            else if (!stringerBeforeTmp.Active && stringerAfterTmp.Active)
            {
                // Example: supports at x = 0, 2, 4, 6, with the one at 2 inactive, and a load from
                // 2 to 4. The after support is 4 at index 2, newIndex is 3, so the pair becomes 4
                // and 6 and the load sits outside that span.
                int newIndex = stringersAtLocationY.FindIndex(item => item == stringerAfterTmp) + 1;
                // With no support after the last one, the pair spans the inactive support instead.
                bool shifts = newIndex < stringersAtLocationY.Count;
                stringerBefore = shifts ? stringerAfterTmp : stringersAtLocationY[stringersAtLocationY.FindIndex(item => item == stringerBeforeTmp) - 1];
                stringerAfter = shifts ? stringersAtLocationY[newIndex] : stringerAfterTmp;
            }
            else if (stringerBeforeTmp.Active && !stringerAfterTmp.Active)
            {
                // Mirror example: supports at x = 0, 2, 4, 6, with the one at 4 inactive, and a
                // load from 2 to 4. The before support is 2 at index 1, newIndex is 0, so the pair
                // becomes 0 and 2.
                int newIndex = stringersAtLocationY.FindIndex(item => item == stringerBeforeTmp) - 1;
                // With no support before the first one, the pair spans the inactive support instead.
                bool shifts = newIndex >= 0;
                stringerBefore = shifts ? stringersAtLocationY[newIndex] : stringerBeforeTmp;
                stringerAfter = shifts ? stringerBeforeTmp : stringersAtLocationY[stringersAtLocationY.FindIndex(item => item == stringerAfterTmp) + 1];
            }
            else
            {
                // With both neighbours inactive no pair can be formed, and the message names the
                // load's X span, its Y and its load combination.
                string modelConversionErrorMessage = "Error converting uniformload to CyveVik" + "\n";
                string message = modelConversionErrorMessage + $"uniform load at x = {uniformLoad.CoordinateStart.X.ToString("N2")}-{uniformLoad.CoordinateEnd.X.ToString("N2")}, y = {uniformLoad.CoordinateStart.Y.ToString("N2")}, loadcombination - {uniformLoad.LoadCombination.Name}.";
                throw new ModelCouldNotConvertToCyveVikException(message);
            }
        }

        // Beräkna ut reaktionskrafter med baskraft och moment
        UniformLoadSupport uniformLoadSupport = new UniformLoadSupport(uniformLoad, stringerBefore.Coordinate1.X, stringerAfter.Coordinate1.X);
        // The stringers' X values serve as the support positions along the load. Each reaction
        // keeps the load's own Y.
        newPointLoads.Add(uniformLoadSupport.GetPointReactionStart());
        newPointLoads.Add(uniformLoadSupport.GetPointReactionEnd());
        return newPointLoads;
    }


    /// <summary>
    /// Funktion som delar upp och flyttar uniformLoad så att den startar och slutar vid rimligt Stringer-kordinat
    /// </summary>
    private static List<UniformLoad> SplitAndMoveUniformLoadToStringer(
        UniformLoad uniformLoad,
        IEnumerable<double> xValues,
        IEnumerable<double> yValues)
    {
        // Splitting runs first, while the load still has its own cross position. Moving afterwards
        // changes only that cross position, so the pieces keep their lengths.
        var uniformLoads = SplitUniformLoadsAtCoordinates(uniformLoad, xValues, yValues);
        uniformLoads = MoveUniformLoadsToClosestCoordinate(uniformLoads, xValues, yValues);
        return uniformLoads;
    }


    private static List<UniformLoad> SplitUniformLoadsAtCoordinates(
        UniformLoad uniformLoad,
        IEnumerable<double> xValues,
        IEnumerable<double> yValues)
    {
        // Exact equality is used here, not the rounding used in the Fy conversion. A load with
        // equal start and end in both X and Y counts as vertical.
        if (uniformLoad.CoordinateStart.X == uniformLoad.CoordinateEnd.X)
        {
            return SplitUniformLoadsAtYValues(uniformLoad, yValues);
        }
        else if (uniformLoad.CoordinateStart.Y == uniformLoad.CoordinateEnd.Y)
        {
            return SplitUniformLoadsAtXValues(uniformLoad, xValues);
        }
        else
        {
            throw new Exception("Uniform load must be either vertical or horizontal.");
        }
    }

    private static List<UniformLoad> MoveUniformLoadsToClosestCoordinate(
        List<UniformLoad> uniformLoads,
        IEnumerable<double> xValues,
        IEnumerable<double> yValues)
    {
        var movedUniformLoads = new List<UniformLoad>();
        foreach (var uniformLoad in uniformLoads)
        {
            // A vertical load keeps its Y span and has its X snapped to a stringer X. A horizontal
            // load keeps its X span and has its Y snapped to a stringer Y.
            if (uniformLoad.CoordinateStart.X == uniformLoad.CoordinateEnd.X)
            {
                movedUniformLoads.Add(MoveUniformLoadToClosestCoordinateXDirection(uniformLoad, xValues));
            }
            else if (uniformLoad.CoordinateStart.Y == uniformLoad.CoordinateEnd.Y)
            {
                movedUniformLoads.Add(MoveUniformLoadToClosestCoordinateYDirection(uniformLoad, yValues));
            }
            else
            {
                throw new Exception("Uniform load must be either vertical or horizontal.");
            }
        }
        return movedUniformLoads;
    }

    private static List<UniformLoad> SplitUniformLoadsAtYValues(
        UniformLoad uniformLoad, 
        IEnumerable<double> YValues)
    {
        var list = new List<UniformLoad>();
        // Example: Y values 0, 3, 6 and a load from 1 to 8. The loop gives 1..3 and 3..6, and the
        // block after it adds 6..8.
        var orderedYValues = YValues.Distinct().OrderBy(item => item).ToList();
        for (int i = 1; i < orderedYValues.Count; i++)
        {
            // The overlap test is strict, so a load that only touches an interval at one end gets
            // no piece for it. The clipping assumes start Y lies below end Y.
            if (uniformLoad.CoordinateStart.Y < orderedYValues[i] && uniformLoad.CoordinateEnd.Y > orderedYValues[i - 1])
            {
                var yValueStart = Math.Max(uniformLoad.CoordinateStart.Y, orderedYValues[i - 1]);
                var yValueEnd = Math.Min(uniformLoad.CoordinateEnd.Y, orderedYValues[i]);
                var coordinateStart = new Coordinate(uniformLoad.CoordinateStart.X, yValueStart);
                var coordinateEnd = new Coordinate(uniformLoad.CoordinateEnd.X, yValueEnd);
                var newUniformLoad = new UniformLoad(uniformLoad.LoadCombination, coordinateStart, coordinateEnd, uniformLoad.Force);
                list.Add(newUniformLoad);
            }
        }

        // Lägg till jämna utbredda laster utanför första och sista stringeryvärdet
        if (uniformLoad.CoordinateStart.Y < orderedYValues.Min())
        {
            var coordinateStart = new Coordinate(uniformLoad.CoordinateStart.X, uniformLoad.CoordinateStart.Y);
            double yValue = Math.Min(orderedYValues.Min(), uniformLoad.CoordinateEnd.Y);
            var coordinateEnd = new Coordinate(uniformLoad.CoordinateEnd.X, yValue);
            var newUniformLoad = new UniformLoad(uniformLoad.LoadCombination, coordinateStart, coordinateEnd, uniformLoad.Force);
            list.Add(newUniformLoad);
        }
        if (uniformLoad.CoordinateEnd.Y > orderedYValues.Max())
        {
            double yValue = Math.Max(orderedYValues.Max(), uniformLoad.CoordinateStart.Y);
            var coordinateStart = new Coordinate(uniformLoad.CoordinateStart.X, yValue);
            var coordinateEnd = new Coordinate(uniformLoad.CoordinateEnd.X, uniformLoad.CoordinateEnd.Y);
            var newUniformLoad = new UniformLoad(uniformLoad.LoadCombination, coordinateStart, coordinateEnd, uniformLoad.Force);
            list.Add(newUniformLoad);
        }
        return list;
    }

    private static List<UniformLoad> SplitUniformLoadsAtXValues(
        UniformLoad uniformLoad,
        IEnumerable<double> XValues)
    {
        var list = new List<UniformLoad>();
        // Mirrors the Y split along X. For example, X values 0, 2, 5 and a load from -1 to 3 give
        // 0..2 and 2..3 from the loop, then -1..0 from the block after it.
        var orderedXValues = XValues.Distinct().OrderBy(item => item).ToList();
        for (int i = 1; i < orderedXValues.Count; i++)
        {
            if (uniformLoad.CoordinateStart.X < orderedXValues[i] && uniformLoad.CoordinateEnd.X > orderedXValues[i - 1])
            {
                var xValueStart = Math.Max(uniformLoad.CoordinateStart.X, orderedXValues[i - 1]);
                var xValueEnd = Math.Min(uniformLoad.CoordinateEnd.X, orderedXValues[i]);
                var coordinateStart = new Coordinate(xValueStart, uniformLoad.CoordinateStart.Y);
                var coordinateEnd = new Coordinate(xValueEnd, uniformLoad.CoordinateEnd.Y);
                var newUniformLoad = new UniformLoad(uniformLoad.LoadCombination, coordinateStart, coordinateEnd, uniformLoad.Force);
                list.Add(newUniformLoad);
            }
        }

        // Lägg till jämna utbredda laster utanför första och sista stringerxvärdet
        if (uniformLoad.CoordinateStart.X < orderedXValues.Min())
        {
            var coordinateStart = new Coordinate(uniformLoad.CoordinateStart.X, uniformLoad.CoordinateStart.Y);
            double xValue = Math.Min(orderedXValues.Min(), uniformLoad.CoordinateEnd.X);
            var coordinateEnd = new Coordinate(xValue, uniformLoad.CoordinateEnd.Y);
            var newUniformLoad = new UniformLoad(uniformLoad.LoadCombination, coordinateStart, coordinateEnd, uniformLoad.Force);
            list.Add(newUniformLoad);
        }
        if (uniformLoad.CoordinateEnd.X > orderedXValues.Max())
        {
            double xValue = Math.Max(orderedXValues.Max(), uniformLoad.CoordinateStart.X);
            var coordinateStart = new Coordinate(xValue, uniformLoad.CoordinateStart.Y);
            var coordinateEnd = new Coordinate(uniformLoad.CoordinateEnd.X, uniformLoad.CoordinateEnd.Y);
            var newUniformLoad = new UniformLoad(uniformLoad.LoadCombination, coordinateStart, coordinateEnd, uniformLoad.Force);
            list.Add(newUniformLoad);
        }
        return list;
    }

    private static UniformLoad MoveUniformLoadToClosestCoordinateYDirection(
        UniformLoad uniformLoad,
        IEnumerable<double> yValues)
    {
        // Picks the value nearest the load's start Y and puts both ends on it. For example, with Y
        // values 0, 3, 6, a load at 4.4 moves to 3. OrderBy is stable, so a tie goes to the
        // earlier value in the list.
        var yValue = yValues.OrderBy(item => Math.Abs(item - uniformLoad.CoordinateStart.Y)).First();
        var coordinateStart = new Coordinate(uniformLoad.CoordinateStart.X, yValue);
        var coordinateEnd = new Coordinate(uniformLoad.CoordinateEnd.X, yValue);
        return new UniformLoad(uniformLoad.LoadCombination, coordinateStart, coordinateEnd, uniformLoad.Force);
    }

    private static UniformLoad MoveUniformLoadToClosestCoordinateXDirection(
        UniformLoad uniformLoad,
        IEnumerable<double> xValues)
    {
        // Same rule along X, applied to a vertical load: both ends get the stringer X nearest the
        // start X.
        var xValue = xValues.OrderBy(item => Math.Abs(item - uniformLoad.CoordinateStart.X)).First();
        var coordinateStart = new Coordinate(xValue, uniformLoad.CoordinateStart.Y);
        var coordinateEnd = new Coordinate(xValue, uniformLoad.CoordinateEnd.Y);
        return new UniformLoad(uniformLoad.LoadCombination, coordinateStart, coordinateEnd, uniformLoad.Force);
    }
}
