/*
 * Finds reactions for a wall held by a single anchorage on the left or right, with concrete
 * compression zones taking the rest. Each side takes the moment of the loads about the anchorage
 * and fills zones with uniform pressure maxCompression, starting with the zone farthest from the
 * anchorage, until that moment is used up. The last zone may be loaded only partly. The anchorage
 * then takes the remaining vertical force, and GetStringerReactions spreads the horizontal force
 * over the uniform reactions. Any failure raises ModelUnstableException.
 */
using CyveVik.Tool.Wall.Library.Exceptions;
using CyveVik.Tool.Wall.Library.Models;

namespace CyveVik.Tool.Wall.Library.Calculators.Reactions;
internal class ReactionsCalculatorWithAnchorage
{
    internal LoadsOnWall LoadsOnWall { get; }
    internal IEnumerable<ConcreteCompressionZone> PossibleCompressionZones { get; }

    public ReactionsCalculatorWithAnchorage(LoadsOnWall loadsOnWall, IEnumerable<ConcreteCompressionZone> possibleCompressionZones)
    {
        LoadsOnWall = loadsOnWall;
        PossibleCompressionZones = possibleCompressionZones;
    }

    internal WallReactions GetReactionsWithAnchorageLeft(LoadCombination loadCombination, double maxCompression, double xDistanceLeftAnchorage)
    {
        // Descending xEnd puts the farthest-right zone first, where pressure has the longest lever
        // arm about the left anchorage.
        var zones = PossibleCompressionZones.OrderByDescending(item => item.xEnd).ToList();

        // q * l * a +  M + N * (xa - 0) = q * l * (xa - (l/2 + x))
        double M = LoadsOnWall.SumForceM + LoadsOnWall.SumForceFy * (xDistanceLeftAnchorage - 0);
        var feasibleZones = zones.Where(item => item.xEnd > xDistanceLeftAnchorage);

        if (!feasibleZones.Any())
        {
            if (zones.Any())
            {
                double x = zones.Max(item => item.xEnd);
                throw new ModelUnstableException($"{loadCombination.Name} - Left anchorage is placed outside compression zones \n {xDistanceLeftAnchorage.ToString("N2")} > {x.ToString("N2")}");
            }
            else
            {
                throw new ModelUnstableException(loadCombination.Name + " - No compression zones found right of left anchorage");
            }
        }

        List<UniformLoad> reactions = new();

        foreach (var zone in feasibleZones)
        {
            // A zone that straddles the anchorage is clipped to start there. Mz is the pressure
            // resultant times the arm from its centroid to the anchorage.
            double x = Math.Max(zone.xStart, xDistanceLeftAnchorage);

            double Mz = maxCompression * (zone.xEnd - x) * ((zone.xEnd + x) / 2 - xDistanceLeftAnchorage);

            // xc solves q(xb - xc)((xb + xc)/2 - xa) = M, which gives xa + sqrt((xb - xa)^2 -
            // 2M/q), so the load shrinks toward xEnd. Example: xa = 0, xb = 10, q = 2 and M = 64
            // give xc = 6, and 2·4·6... check: 2·(10 - 6)·(8 - 0) = 64.
            if (Mz > M)
            {
                double xa = xDistanceLeftAnchorage;
                double xb = zone.xEnd;
                double q = maxCompression;
                double xc = -(-xa * q - Math.Sqrt(Math.Pow(xa, 2) * Math.Pow(q, 2) + Math.Pow(xb, 2) * Math.Pow(q, 2) - 2 * M * q - 2 * xb * xa * Math.Pow(q, 2))) / q;
                var correctedxa = xc;
                UniformLoad reaction = new(loadCombination, new Coordinate(correctedxa, 0), new Coordinate(zone.xEnd, 0), maxCompression);
                reactions.Add(reaction);
                break;
            }

            UniformLoad reactionZ = new(loadCombination, new Coordinate(x, 0), new Coordinate(zone.xEnd, 0), maxCompression);
            reactions.Add(reactionZ);

            M -= Mz;

            if (M == 0)
            {
                break;
            }
            // Moment still remains after the last feasible zone, so compression capacity is exhausted.
            if (feasibleZones.Last() == zone)
            {
                throw new ModelUnstableException(loadCombination.Name + " - Max compression requirement cannot be fulfilled");
            }
        }

        double Px = reactions.Sum(item => item.GetForceFy());

        // Py is the anchorage force that balances SumForceFy together with the uniform reactions.
        // A positive result is rejected.
        double Py = -LoadsOnWall.SumForceFy - Px;

        if (Py > 0)
        {
            throw new ModelUnstableException(loadCombination.Name + " - Equilibrium could not be fulfilled");
        }

        var pointReactions = new PointLoad(loadCombination, new Coordinate(Math.Round(xDistanceLeftAnchorage, 8), 0), 0, Py);

        // Py + SumForceFy equals -Px, so the stringer split is scaled by the total uniform
        // reaction.
        var stringerLoads = GetStringerReactions(LoadsOnWall.SumForceFx, Py + LoadsOnWall.SumForceFy, reactions, loadCombination);

        return new WallReactions(reactions, stringerLoads, new List<PointLoad> { pointReactions });
    }

    internal WallReactions GetReactionsWithAnchorageRight(LoadCombination loadCombination, double maxCompression, double xDistanceRightAnchorage)
    {
        // This mirrors the left case. Zones are taken from the leftmost start and clipped to end
        // at the anchorage, and their moments have the opposite sign, so the test is Mz < M.
        var zones = PossibleCompressionZones.OrderBy(item => item.xStart).ToList();

        double M = LoadsOnWall.SumForceM + LoadsOnWall.SumForceFy * (xDistanceRightAnchorage - 0); // cw+  m = m0 + Nr * (x-0) = m2 + qlx , hvis Va =0

        var feasibleZones = zones.Where(item => item.xStart < xDistanceRightAnchorage);

        if (!feasibleZones.Any())
        {
            if (zones.Any())
            {
                double x = zones.Min(item => item.xStart);
                throw new ModelUnstableException($"{loadCombination.Name} - Right anchorage is placed outside compression zones \n {xDistanceRightAnchorage.ToString("N2")} < {x.ToString("N2")}");
            }
            else
            {
                throw new ModelUnstableException(loadCombination.Name + " - No compression zones found left of right anchorage");
            }
        }

        List<UniformLoad> reactions = new();

        foreach (var zone in feasibleZones)
        {
            double x = Math.Min(zone.xEnd, xDistanceRightAnchorage);
            double Mz = maxCompression * (x - zone.xStart) * ((x + zone.xStart) / 2 - xDistanceRightAnchorage);

            if (Mz < M)
            {
                double xa = xDistanceRightAnchorage;
                double xb = zone.xStart;
                double q = maxCompression;
                // With M negative this is xa - sqrt((xa - xb)^2 + 2M/q). Example: xa = 10, xb = 0,
                // q = 2 and M = -64 give xc = 4, and the load runs from xStart to xc.
                double xc = (xa * q - Math.Sqrt(Math.Pow(xa, 2) * Math.Pow(q, 2) - 2 * xb * xa * Math.Pow(q, 2) + Math.Pow(xb, 2) * Math.Pow(q, 2) + 2 * M * q)) / q;
                var correctedxa = xc;
                UniformLoad reaction = new(loadCombination, new Coordinate(zone.xStart, 0), new Coordinate(correctedxa, 0), maxCompression);
                reactions.Add(reaction);
                break;
            }

            UniformLoad reactionZ = new(loadCombination, new Coordinate(zone.xStart, 0), new Coordinate(x, 0), maxCompression);
            reactions.Add(reactionZ);

            M -= Mz;

            if (M == 0)
            {
                break;
            }
            if (feasibleZones.Last() == zone)
            {
                throw new ModelUnstableException(loadCombination.Name + " - Max compression requirement cannot be fulfilled");
            }
        }

        double Px = reactions.Sum(item => item.GetForceFy());

        double Py = -LoadsOnWall.SumForceFy - Px;

        if (Py > 0)
        {
            throw new ModelUnstableException(loadCombination.Name + " - Equilibrium could not be fulfilled");
        }

        var pointReaction = new PointLoad(loadCombination, new Coordinate(Math.Round(xDistanceRightAnchorage, 8), 0), 0, Py);

        var stringerLoads = GetStringerReactions(LoadsOnWall.SumForceFx, Py + LoadsOnWall.SumForceFy, reactions, loadCombination);

        return new WallReactions(reactions, stringerLoads, new List<PointLoad> { pointReaction });
    }

    private List<StringerLoad> GetStringerReactions(double Fx, double Fy, List<UniformLoad> uniformReactions, LoadCombination loadCombination)
    {
        List<StringerLoad> stringerReactions = new();
        foreach (var reaction in uniformReactions)
        {
            // N/V = NR/VR <=> Fn = -Fx/Fy * -Fy
            double NR = -Fx / Fy * -reaction.GetForceFy();
            // NR reduces to Fx·reactionFy/Fy. Because the callers pass Fy = -Px, the horizontal
            // force is split in proportion to each reaction's vertical force, and the parts sum to
            // -Fx. Example: Fx = 30 with reactions of 40 and 20 gives -20 and -10.
            StringerLoad stringerReaction = new(loadCombination, reaction.CoordinateStart, reaction.CoordinateEnd, NR);
            stringerReactions.Add(stringerReaction);
        }
        return stringerReactions;
    }
}
