/*
 * One uniform load row: X1 to X2 at height Y, with Force per length.
 */
namespace CyveVik.Tool.Wall.Documentation.Library.Models
{
    public class UniformLoadTableRowModel
    {
        public double X1 { get; set; }
        public double X2 { get; set; }
        public double Y { get; set; }
        public double Force { get; set; }
    }
}
