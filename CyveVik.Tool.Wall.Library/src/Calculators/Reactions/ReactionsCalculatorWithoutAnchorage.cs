/*
 * Finds the support reactions of a wall that has no anchorage: it decides which parts of the
 * possible concrete compression zones actually bear, spreads the wall's total vertical load evenly
 * over them, and gives each bearing span a stringer load. GetReactions drives the work. It splits
 * the zones at the x of the load resultant, takes moments of unit-pressure loads about that point,
 * and trims the side with the larger moment until both sides balance. The surviving pieces are
 * then merged back into continuous spans. Both public entry points rebuild the split from
 * PossibleCompressionZones on each call, so no state is kept between calls.
 */
using CyveVik.Tool.Wall.Library.Exceptions;
using CyveVik.Tool.Wall.Library.Models;

namespace CyveVik.Tool.Wall.Library.Calculators.Reactions;

/// <summary>
/// Calculator for wall reactions
/// </summary>
internal class ReactionsCalculatorWithoutAnchorage(LoadsOnWall loadsOnWall, IEnumerable<ConcreteCompressionZone> possibleCompressionZones)
{
    /// <summary>
    /// The current loads on the wall
    /// </summary>
    internal LoadsOnWall LoadsOnWall { get; } = loadsOnWall;


    /// <summary>
    /// The possible compression zones of the wall
    /// </summary>
    internal IEnumerable<ConcreteCompressionZone> PossibleCompressionZones { get; } = possibleCompressionZones;


    /// <summary>
    /// Calculates the reactions
    /// </summary>
    internal WallReactions GetReactions(LoadCombination loadCombination)
    {
        // The resultant's x is the pivot for every moment below; the balancing step needs both
        // sides of this point.
        double xDistanceToResultantForce = LoadsOnWall.GetXDistanceToResultantForce();

        (List<UniformLoad> LeftOfResultant, List<UniformLoad> RightOfResultant) = CompressionZonesLeftAndRightOfResultant(loadCombination, xDistanceToResultantForce);

        // The trimmed zones come back as many small pieces in no fixed order, so they are sorted
        // and then merged into continuous spans.
        List<UniformLoad> CompressionZoneLoadList = ActualCompressionZones(loadCombination, LeftOfResultant, RightOfResultant, xDistanceToResultantForce);
        CompressionZoneLoadList = CompressionZoneLoadList.OrderBy(item => item.CoordinateStart.X).ToList();
        CompressionZoneLoadList = CombineUniformLoads(CompressionZoneLoadList);


        // Total bearing length of the merged spans, for example spans [0,1] and [3,4] give 2.
        double CompressionZonesLength = CompressionZoneLoadList.Sum(item => item.CoordinateEnd.X - item.CoordinateStart.X);

        // Pressure is the total vertical load spread evenly over the bearing length; SumForceFy =
        // -100 over a length of 4 gives 25 per unit length, while a positive SumForceFy gives a
        // negative value.
        double CompressionZoneForceMagnitudePerLength = -LoadsOnWall.SumForceFy / CompressionZonesLength;

        // A negative pressure means the net vertical load pulls the wall up, which this calculator
        // can't carry without anchorage.
        if (CompressionZoneForceMagnitudePerLength < 0)
        {
            throw new ModelIsInTensionException($"{loadCombination.Name} - The shear wall must be in compression to calculate reactions");
        }


        List<UniformLoad> compressionZoneUniformLoads = new();


        foreach (UniformLoad uniformLoad in CompressionZoneLoadList)
        {
            // Every merged span gets the same pressure, replacing the unit force used while
            // searching.
            UniformLoad compressionZoneLoad =
                new(uniformLoad.LoadCombination,
                uniformLoad.CoordinateStart,
                uniformLoad.CoordinateEnd,
                CompressionZoneForceMagnitudePerLength);

            compressionZoneUniformLoads.Add(compressionZoneLoad);
        }


        List<StringerLoad> tensionForcesOnStringer = new();


        foreach (UniformLoad uniformLoad in compressionZoneUniformLoads)
        {
            // Scales each span's vertical force by the wall's ratio of horizontal to vertical
            // load, so each span takes a share of the horizontal load in proportion to its share
            // of the vertical load.
            double stringerMagnitudePerLength = -LoadsOnWall.SumForceFx / LoadsOnWall.SumForceFy * -uniformLoad.GetForceFy();

            StringerLoad stringerLoad =
                new(loadCombination,
                uniformLoad.CoordinateStart,
                uniformLoad.CoordinateEnd,
                stringerMagnitudePerLength);

            tensionForcesOnStringer.Add(stringerLoad);
        }

        return new WallReactions(compressionZoneUniformLoads, tensionForcesOnStringer, null);
    }



    /// <summary>
    /// Works on the full untrimmed zones with unit pressure and compares the moment of the left
    /// side about the resultant with the negated moment of the right side.
    /// </summary>
    internal bool DoesRightAnchorageImproveWallCapacity(LoadCombination loadCombination)
    {
        double xDistanceToResultantForce = LoadsOnWall.GetXDistanceToResultantForce();

        (List<UniformLoad> LeftOfResultant, List<UniformLoad> RightOfResultant) = CompressionZonesLeftAndRightOfResultant(loadCombination, xDistanceToResultantForce);

        double tensionOnFixedEnd = LeftOfResultant.Sum(item => item.GetForceM(new Coordinate(xDistanceToResultantForce, 0)));
        double compressionOnFixedEnd = RightOfResultant.Sum(item => item.GetForceM(new Coordinate(xDistanceToResultantForce, 0)));

        // True when the left moment is at most the negated right moment; equality also returns
        // true.
        return tensionOnFixedEnd <= -compressionOnFixedEnd;
    }







    /// <summary>
    /// Compression zones have uniform loads with unknown forces which will have to be calculated
    /// </summary>
    private List<UniformLoad> ActualCompressionZones(LoadCombination loadCombination, List<UniformLoad> LeftOfResultant, List<UniformLoad> RightOfResultant, double xDistanceToResultantForce)
    {
        // Number of equal pieces each zone is cut into, which sets how finely the bearing edge can
        // be placed.
        int maxAttemptsForFindingUniformLoads = 10000;

        // Left zones are sorted nearest the resultant first and right zones likewise, so both
        // lists run outward from the pivot.
        List<UniformLoad> LeftOfResultantSorted = LeftOfResultant.OrderByDescending(item => item.CoordinateEnd.X).ToList();
        List<UniformLoad> RightOfResultantSorted = RightOfResultant.OrderBy(item => item.CoordinateStart.X).ToList();

        double tensionOnFixedEnd = 0;
        double compressionOnFixedEnd = 0;

        // Moments are taken about this point on the base (y = 0).
        Coordinate referenceCoordinate = new(xDistanceToResultantForce, 0);

        if (LeftOfResultant.Any())
        {
            tensionOnFixedEnd = LeftOfResultantSorted.Sum(item => item.GetForceM(referenceCoordinate));
        }

        if (RightOfResultant.Any())
        {
            compressionOnFixedEnd = RightOfResultantSorted.Sum(item => item.GetForceM(referenceCoordinate));
        }

        //Error if unstable
        if ((tensionOnFixedEnd > 0 && compressionOnFixedEnd > 0) ||
            (tensionOnFixedEnd < 0 && compressionOnFixedEnd < 0) ||
            tensionOnFixedEnd == 0 || compressionOnFixedEnd == 0)
        {
            // Reached when both sides turn the wall the same way or one side has no moment, so no
            // trimmed set of zones can balance.
            throw new ModelUnstableException($"{loadCombination.Name} - Structure is unstable, add some anchorage or additional loading");
        }
        //If tension and compression cancel out
        else if (Math.Abs(Math.Round(tensionOnFixedEnd, 8)) == Math.Abs(Math.Round(compressionOnFixedEnd, 8)))
        {
            // Moments equal to 8 decimals: every candidate zone bears and nothing is trimmed.
            List<UniformLoad> returnValue = new List<UniformLoad>();
            returnValue.AddRange(LeftOfResultantSorted);
            returnValue.AddRange(RightOfResultantSorted);
            return returnValue;
        }
        //If left moment is larger, make left uniform load bigger
        else if (Math.Abs(tensionOnFixedEnd) > Math.Abs(compressionOnFixedEnd))
        {
            // Left side dominates, so it is cut into pieces that can be dropped from the far left
            // edge one at a time.
            List<UniformLoad> UniformLoadsDivided = DivideUniformLoadsIntoNPieces(LeftOfResultantSorted, maxAttemptsForFindingUniformLoads);

            // Ascending end x puts the pieces farthest from the resultant first, so Skip removes
            // them from the outer edge.
            UniformLoadsDivided = UniformLoadsDivided.OrderBy(item => item.CoordinateEnd.X).ToList();

            // Coarse step size; one left zone gives 10000 pieces, so the step is 100.
            int numberOfSkip = Convert.ToInt16(Math.Sqrt(UniformLoadsDivided.Count));

            // Drops pieces until the left moment no longer exceeds the right, so the loop stops on
            // the first piece that tips the balance.
            while (Math.Abs(tensionOnFixedEnd) > Math.Abs(compressionOnFixedEnd))
            {
                List<UniformLoad> UniformLoadsDividedAfterSkip = UniformLoadsDivided.Skip(numberOfSkip).ToList();

                if (UniformLoadsDivided.Any())
                {
                    double UniformLoadsDividedAfterSkipSum = UniformLoadsDividedAfterSkip.Sum(item => item.GetForceM(referenceCoordinate));
                    // A whole coarse step is taken only while the remaining moment still exceeds
                    // the right side. tensionOnFixedEnd is not updated here, so the loop runs
                    // again and retries a coarse step.
                    if (Math.Abs(UniformLoadsDividedAfterSkipSum) > Math.Abs(compressionOnFixedEnd))
                    {
                        UniformLoadsDivided = UniformLoadsDividedAfterSkip;
                        continue;
                    }
                }


                // Near the balance point it falls back to dropping a single piece and recomputing
                // the moment.
                UniformLoadsDivided = UniformLoadsDivided.Skip(1).ToList();

                if (UniformLoadsDivided.Any())
                {
                    tensionOnFixedEnd = UniformLoadsDivided.Sum(item => item.GetForceM(referenceCoordinate));
                }
                else
                {
                    // All pieces removed without reaching balance.
                    throw new ModelUnstableException($"{loadCombination.Name} - Solution was not found");
                }
            }
            // The untouched right zones are appended unsorted; GetReactions sorts the result
            // afterwards.
            List<UniformLoad> returnValue = new List<UniformLoad>();
            returnValue.AddRange(UniformLoadsDivided);
            returnValue.AddRange(RightOfResultant);
            return returnValue;

        }
        //If right moment is larger, make right uniform load bigger
        else if (Math.Abs(tensionOnFixedEnd) < Math.Abs(compressionOnFixedEnd))
        {
            // Mirror of the left case: the right side dominates and is trimmed from its far right
            // edge.
            List<UniformLoad> UniformLoadsDivided = DivideUniformLoadsIntoNPieces(RightOfResultantSorted, maxAttemptsForFindingUniformLoads);

            // Descending start x puts the pieces farthest right first.
            UniformLoadsDivided = UniformLoadsDivided.OrderByDescending(item => item.CoordinateStart.X).ToList();

            int numberOfSkip = Convert.ToInt16(Math.Sqrt(UniformLoadsDivided.Count));

            while (Math.Abs(tensionOnFixedEnd) < Math.Abs(compressionOnFixedEnd))
            {
                List<UniformLoad> UniformLoadsDividedAfterSkip = UniformLoadsDivided.Skip(numberOfSkip).ToList();

                if (UniformLoadsDivided.Any())
                {
                    double UniformLoadsDividedAfterSkipSum = UniformLoadsDividedAfterSkip.Sum(item => item.GetForceM(referenceCoordinate));
                    // Coarse step accepted only while the remaining right moment still exceeds the
                    // left.
                    if (Math.Abs(tensionOnFixedEnd) < Math.Abs(UniformLoadsDividedAfterSkipSum))
                    {
                        UniformLoadsDivided = UniformLoadsDividedAfterSkip;
                        continue;
                    }
                }


                UniformLoadsDivided = UniformLoadsDivided.Skip(1).ToList();

                if (UniformLoadsDivided.Any())
                {
                    compressionOnFixedEnd = UniformLoadsDivided.Sum(item => item.GetForceM(referenceCoordinate));
                }
                else
                {
                    throw new ModelUnstableException($"{loadCombination.Name} - Solution was not found");
                }
            }
            // Trimmed right pieces plus the untouched left zones.
            List<UniformLoad> returnValue = new List<UniformLoad>();
            returnValue.AddRange(UniformLoadsDivided);
            returnValue.AddRange(LeftOfResultant);
            return returnValue;
        }
        else
        {
            // Reached when a moment is NaN, since every comparison above is then false.
            throw new ModelUnstableException($"{loadCombination.Name} - Structure is unstable, add some anchorage or additional loading");
        }
    }

    /// <summary>
    /// Merges touching loads into continuous spans by keeping only the boundary points that are not
    /// shared between a start and an end.
    /// </summary>
    private List<UniformLoad> CombineUniformLoads(List<UniformLoad> uniformLoads)
    {
        List<UniformLoad> CombinedUniformLoads = new();
        List<UniformLoad> uniformLoadsSorted = uniformLoads.OrderBy(item => item.CoordinateStart.X).ToList();
        List<double> startPoints = new();
        // Rounding to 8 decimals keeps floating-point noise from stopping a shared boundary from
        // cancelling.
        startPoints.AddRange(uniformLoadsSorted.Select(item => Math.Round(item.CoordinateStart.X, 8)));
        List<double> endPoints = new();
        endPoints.AddRange(uniformLoadsSorted.Select(item => Math.Round(item.CoordinateEnd.X, 8)));
        // Example: pieces [0,1], [1,2] and [3,4] give starts {0,1,3} and ends {1,2,4}; the
        // unshared points are {0,3} and {2,4}, which sort to {0,2,3,4}.
        List<double> Differences1 = startPoints.Except(endPoints).ToList();
        List<double> Differences2 = endPoints.Except(startPoints).ToList();
        List<double> AllDifferences = new();
        AllDifferences.AddRange(Differences1);
        AllDifferences.AddRange(Differences2);
        AllDifferences.Sort();

        double minStart = uniformLoadsSorted.First().CoordinateStart.X;
        double minEnd = uniformLoadsSorted.First().CoordinateEnd.X;
        // Sorted outer points are paired in order, so {0,2,3,4} becomes spans [0,2] and [3,4].
        for (int i = 0; i < AllDifferences.Count - 1; i = i + 2)
        {
            // Every merged span takes its load combination, y and force from the first input load;
            // First throws on an empty list.
            UniformLoad uniformLoad = new(uniformLoads.First().LoadCombination, new Coordinate(AllDifferences[i], uniformLoads.First().CoordinateStart.Y), new Coordinate(AllDifferences[i + 1], uniformLoads.First().CoordinateStart.Y), uniformLoads.First().Force);
            CombinedUniformLoads.Add(uniformLoad);
        }
        return CombinedUniformLoads;
    }
    /// <summary>
    /// Builds unit-pressure loads from the possible compression zones and splits them into the
    /// groups lying left and right of the resultant.
    /// </summary>
    private (List<UniformLoad> LeftOfResultant, List<UniformLoad> RightOfResultant) CompressionZonesLeftAndRightOfResultant(LoadCombination loadCombination, double xDistanceToResultantForce)
    {
        List<UniformLoad> UniformLoadsWithUnknownForce = new();
        List<ConcreteCompressionZone> possibleCompressionZonesSplit = new();
        foreach (ConcreteCompressionZone compressionZone in PossibleCompressionZones)
        {
            // A zone that straddles the resultant is cut there so each part lies wholly on one
            // side; a zone ending exactly at the resultant is left whole.
            if (compressionZone.xStart < xDistanceToResultantForce && compressionZone.xEnd > xDistanceToResultantForce)
            {
                possibleCompressionZonesSplit.Add(new(compressionZone.xStart, xDistanceToResultantForce));
                possibleCompressionZonesSplit.Add(new(xDistanceToResultantForce, compressionZone.xEnd));
            }
            else
            {
                possibleCompressionZonesSplit.Add(compressionZone);
            }
        }

        foreach (ConcreteCompressionZone compressionZone in possibleCompressionZonesSplit)
        {
            // Force 1 marks the unknown pressure; moment comparisons only need relative sizes.
            UniformLoad uniformLoadWithUnknownForce = new(loadCombination, new Coordinate(compressionZone.xStart, 0), new Coordinate(compressionZone.xEnd, 0), 1);
            UniformLoadsWithUnknownForce.Add(uniformLoadWithUnknownForce);
        }



        // A load belongs to a side only when both its ends are on that side, which the split above
        // guarantees for every straddling zone.
        List<UniformLoad> CompressionZoneLeftOfResultant = UniformLoadsWithUnknownForce.Where(item => item.CoordinateStart.X <= xDistanceToResultantForce && item.CoordinateEnd.X <= xDistanceToResultantForce).ToList();
        List<UniformLoad> CompressionZoneRightOfResultant = UniformLoadsWithUnknownForce.Where(item => item.CoordinateStart.X >= xDistanceToResultantForce && item.CoordinateEnd.X >= xDistanceToResultantForce).ToList();

        return (CompressionZoneLeftOfResultant, CompressionZoneRightOfResultant);

    }
    /// <summary>
    /// Cuts each load into n equal-length pieces that keep the parent's load combination, y and
    /// force.
    /// </summary>
    private List<UniformLoad> DivideUniformLoadsIntoNPieces(List<UniformLoad> uniformLoads, int n)
    {
        List<UniformLoad> returnValue = new();
        foreach (UniformLoad uniformLoad in uniformLoads)
        {
            // Example: a load from 0 to 2 with n = 10000 gives pieces 0.0002 long.
            double lengthOfUniformLoads = (uniformLoad.CoordinateEnd.X - uniformLoad.CoordinateStart.X) / n;
            for (int i = 0; i < n; i++)
            {
                double xStart = uniformLoad.CoordinateStart.X + lengthOfUniformLoads * i;
                double xEnd = xStart + lengthOfUniformLoads;

                Coordinate coordinateStart;
                if (i > 0)
                {
                    // Later pieces start at the previous piece's exact end, so neighbours share a
                    // boundary value that cancels when the pieces are merged.
                    coordinateStart = new(returnValue.Last().CoordinateEnd.X, returnValue.Last().CoordinateEnd.Y);
                }
                else
                {
                    coordinateStart = new(xStart, uniformLoad.CoordinateStart.Y);
                }
                Coordinate coordinateEnd = new(xEnd, uniformLoad.CoordinateStart.Y);

                UniformLoad uniformLoadDivided = new(uniformLoad.LoadCombination, coordinateStart, coordinateEnd, uniformLoad.Force);

                returnValue.Add(uniformLoadDivided);
            }
        }
        return returnValue;
    }

}
