/*
 * Dual COM interface for a node load: the node's x and y coordinates and the force components Fx
 * and Fy, all settable.
 */
using CyveVikAPI.Models;
using System;
using System.Runtime.InteropServices;

namespace CyveVikAPI.COMVisibleInterfaces
{
    [Guid("DEE78020-3D71-4508-B083-8C47B7CA03F4")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAPINodeLoadModel
    {
        double XCoordinate { get; set; }
        double YCoordinate { get; set; }
        double Fx { get; set; }
        double Fy { get; set; }
    }
}
