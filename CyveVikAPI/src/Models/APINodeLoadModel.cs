/*
 * One node point load, found by both coordinates to five decimals, whose Fx and Fy are summed or
 * replaced.
 */
using CyveVikAPI.COMVisibleInterfaces;
using System.Runtime.InteropServices;

namespace CyveVikAPI.Models
{
    [ClassInterface(ClassInterfaceType.None)]
    public class APINodeLoadModel : IAPINodeLoadModel
    {
        public double XCoordinate { get; set; }
        public double YCoordinate { get; set; }
        public double Fx { get; set; }
        public double Fy { get; set; }
    }
}
