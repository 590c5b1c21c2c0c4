/*
 * Wall size, the four edge stringer distances and the two anchorage x distances, held on
 * DocumentationInput for the report's geometry section, in SI values.
 */
namespace CyveVik.Tool.Wall.Documentation.Library.Models
{
    public class WallGeometryModel
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public double StringerDistanceLeft { get; set; }
        public double StringerDistanceTop { get; set; }
        public double StringerDistanceRight { get; set; }
        public double StringerDistanceBottom { get; set; }
        public double XDistanceLeftAnchorage { get; set; }
        public double XDistanceRightAnchorage { get; set; }
    }
}
