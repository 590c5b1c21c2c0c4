/*
 * Places a resultant force left of, inside or right of possible compression zones or possible
 * anchorage.
 */
namespace CyveVik.Tool.Wall.Library.Calculators.Reactions
{
    internal enum ResultantForceLocation
    {
        LeftOfPossibleCompressionZones,
        InsidePossibleCompressionZones,
        RightOfPossibleCompressionZones,
        LeftOfPossibleAnchorage,
        InsidePossibleAnchorage,
        RightOfPossibleAnchorage,
    }
}
