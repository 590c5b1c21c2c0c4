namespace CyveVik.Tool.Wall.DesktopUI.Models
{
    /// <summary>
    /// Reads only the save version of a model file. A file written before versions were saved has
    /// no "Version" key and reads as version 0.
    /// </summary>
    internal class SaveableWallModel : ISaveableWallModel
    {
        public int Version { get; init; } = 0;
    }
}
