/*
 * Marks whether an item was added by the user or programmatically.
 */
namespace CyveVikAPI.Enums
{
    public enum AddedBy
    {
        User,
        Programmatically
    }
}
