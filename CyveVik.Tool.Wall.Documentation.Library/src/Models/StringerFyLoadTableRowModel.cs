/*
 * One Fy stringer load row: the span Y1 to Y2 at position X.
 */
namespace CyveVik.Tool.Wall.Documentation.Library.Models
{
    public class StringerFyLoadTableRowModel
    {
        public double Y1 { get; set; }
        public double Y2 { get; set; }
        public double X { get; set; }
        public double Force { get; set; }
    }
}
