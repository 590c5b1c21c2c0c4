/*
 * Two modes for a new load: add it to the existing load, or replace it.
 */
namespace CyveVikAPI.Enums
{
    public enum AddLoadType
    {
        AddLoad,
        ReplaceLoad
    }
}
