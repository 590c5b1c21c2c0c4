/*
 * One row of the report's openings table: the opening's x and y bounds and its four side stringer
 * distances, in SI values.
 */
namespace CyveVik.Tool.Wall.Documentation.Library.Models
{
    public class OpeningTableRowModel
    {
        public double X1 { get; set; }
        public double X2 { get; set; }
        public double Y1 { get; set; }
        public double Y2 { get; set; }
        public double StringerDistanceLeft { get; set; }
        public double StringerDistanceTop { get; set; }
        public double StringerDistanceRight { get; set; }
        public double StringerDistanceBottom { get; set; }
    }
}
