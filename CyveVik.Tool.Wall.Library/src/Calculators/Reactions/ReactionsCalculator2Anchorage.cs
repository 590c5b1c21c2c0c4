/*
 * Computes wall reactions for one load combination when two anchorages hold the wall. Stringer
 * loads on concrete come from StringerLoadsFactory, and the vertical load SumForceFy is split
 * between the two anchorage points by the lever rule about the load resultant's x-position. No
 * uniform reactions are produced.
 */
using CyveVik.Tool.Wall.Library.Factories;
using CyveVik.Tool.Wall.Library.Models;

namespace CyveVik.Tool.Wall.Library.Calculators.Reactions;
internal class ReactionsCalculator2Anchorage
{
    internal LoadsOnWall LoadsOnWall { get; }
    internal IEnumerable<ConcreteCompressionZone> PossibleCompressionZones { get; }
    internal double XDistanceLeftAnchorage { get; }
    internal double XDistanceRightAnchorage { get; }


    public ReactionsCalculator2Anchorage(LoadsOnWall loadsOnWall, IEnumerable<ConcreteCompressionZone> possibleCompressionZones, double xDistanceLeftAnchorage, double xDistanceRightAnchorage)
    {
        LoadsOnWall = loadsOnWall;
        PossibleCompressionZones = possibleCompressionZones;
        XDistanceLeftAnchorage = xDistanceLeftAnchorage;
        XDistanceRightAnchorage = xDistanceRightAnchorage;
    }

    internal WallReactions GetReactions(LoadCombination loadCombination)
    {
        List<StringerLoad> stringerLoadsOnConcrete = StringerLoadsFactory.GetStringerLoadsEvenlyDistributedOnConcrete(LoadsOnWall, PossibleCompressionZones, loadCombination);

        List<PointLoad> anchorages = GetAnchorages(loadCombination);

        return new WallReactions(new List<UniformLoad>(), stringerLoadsOnConcrete, anchorages);
    }

    private List<PointLoad> GetAnchorages(LoadCombination loadCombination)
    {
        double N = LoadsOnWall.SumForceFy;

        double xDistanceToForceResultant = LoadsOnWall.GetXDistanceToResultantForce();

        // a and b are the distances from the resultant to each anchorage, so each anchorage takes
        // N scaled by the distance to the other one. Example: anchorages at 0 and 10, resultant at
        // 4 and N = 100 give a = 4, b = 6, l = 10, so Vb = -60 and Va = -40, which sum to -N.
        double a = xDistanceToForceResultant - XDistanceLeftAnchorage;
        double b = XDistanceRightAnchorage - xDistanceToForceResultant;
        double l = a + b;

        double Vb = -N * b / l;
        double Va = -N * a / l;

        List<PointLoad> anchorages = new();
        // Vb, built from b, goes to the left anchorage and Va to the right, so the nearer
        // anchorage takes more.
        anchorages.Add(new PointLoad(loadCombination, new Coordinate(XDistanceLeftAnchorage, 0), 0, Vb));
        anchorages.Add(new PointLoad(loadCombination, new Coordinate(XDistanceRightAnchorage, 0), 0, Va));

        return anchorages;
    }
}
