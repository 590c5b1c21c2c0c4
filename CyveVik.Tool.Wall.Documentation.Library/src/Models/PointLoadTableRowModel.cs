/*
 * One point load table row: X and Y use the axes unit, and ForceFx and ForceFy use the force unit.
 */
namespace CyveVik.Tool.Wall.Documentation.Library.Models
{
    public class PointLoadTableRowModel
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double ForceFx { get; set; }
        public double ForceFy { get; set; }
    }
}
