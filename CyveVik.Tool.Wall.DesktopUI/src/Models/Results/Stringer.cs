/*
 * Holds one stringer's end coordinates. The values are stored without checks and stay settable
 * within the assembly.
 */
namespace CyveVik.Tool.Wall.DesktopUI.Models.Results
{
    internal class Stringer
    {
        public Stringer(double x1, double x2, double y1, double y2)
        {
            X1 = x1;
            X2 = x2;
            Y1 = y1;
            Y2 = y2;
        }

        internal double X1 { get; set; }

        internal double X2 { get; set; }

        internal double Y1 { get; set; }

        internal double Y2 { get; set; }
    }
}
