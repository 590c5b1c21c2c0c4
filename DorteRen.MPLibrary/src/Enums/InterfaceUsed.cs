/*
 * Client interfaces, stored in SuperProperties as the member name via ToString.
 */
namespace DorteRen.MPLibrary.Enums
{
    public enum InterfaceUsed
    {
        DesktopUI,
        WebUI,
        API
    }
}
