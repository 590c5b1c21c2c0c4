/*
 * Names the two coordinate directions, X and Y.
 */
namespace CyveVikAPI.Enums
{
    public enum CoordinateType
    {
        X,
        Y
    }
}
