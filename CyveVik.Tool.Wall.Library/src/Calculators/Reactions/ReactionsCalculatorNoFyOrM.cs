/*
 * Handles loads on the wall that have no net vertical force and no net moment. IsRelevant detects
 * the case, and GetReactions returns only the evenly distributed stringer loads on concrete, with
 * an empty uniform list and null anchorages.
 */
using CyveVik.Tool.Wall.Library.Factories;
using CyveVik.Tool.Wall.Library.Models;

namespace CyveVik.Tool.Wall.Library.Calculators.Reactions;
internal class ReactionsCalculatorNoFyOrM
{
    internal LoadsOnWall LoadsOnWall { get; }
    internal IEnumerable<ConcreteCompressionZone> PossibleCompressionZones { get; }
    /// <summary>
    /// The comparison with zero is exact, so any nonzero sum, however small, makes this calculator
    /// not apply.
    /// </summary>
    internal static bool IsRelevant(LoadsOnWall LoadsOnWall)
    {
        if (LoadsOnWall.SumForceFy == 0 && LoadsOnWall.SumForceM == 0)
        {
            return true;
        }
        return false;
    }
    public ReactionsCalculatorNoFyOrM(LoadsOnWall loadsOnWall, IEnumerable<ConcreteCompressionZone> possibleCompressionZones)
    {
        LoadsOnWall = loadsOnWall;
        PossibleCompressionZones = possibleCompressionZones;
    }

    internal WallReactions GetReactions(LoadCombination loadCombination)
    {
        List<StringerLoad> stringerLoadsOnConcrete = StringerLoadsFactory.GetStringerLoadsEvenlyDistributedOnConcrete(LoadsOnWall, PossibleCompressionZones, loadCombination);

        return new WallReactions(new List<UniformLoad>(), stringerLoadsOnConcrete, null);
    }
}
