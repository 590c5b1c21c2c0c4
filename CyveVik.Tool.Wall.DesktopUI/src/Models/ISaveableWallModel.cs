namespace CyveVik.Tool.Wall.DesktopUI.Models
{
    /// <summary>
    /// Object has a "Version" that refers to that objects save version.
    /// Used for validating that a save file is the correct version.
    /// </summary>
    internal interface ISaveableWallModel
    {
        /// <summary>
        /// Object's version number
        /// </summary>
        int Version { get; }
    }
}
