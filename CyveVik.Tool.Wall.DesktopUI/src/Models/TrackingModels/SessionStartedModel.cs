/*
 * Holds the software version reported when a session starts, fixed at construction.
 */
namespace CyveVik.Tool.Wall.DesktopUI.Models.TrackingModels
{
    internal class SessionStartedModel
    {
        public SessionStartedModel(string softwareVersion)
        {
            SoftwareVersion = softwareVersion;
        }

        public string SoftwareVersion { get; }
    }
}
