/*
 * Lists the access levels a license can grant, NoAccess meaning none.
 */
namespace DorroNix.Library.Enums
{
    public enum AccessType
    {
        NoAccess,
        Starter,
        Trial,
        Student,
        Commercial
    }
}
