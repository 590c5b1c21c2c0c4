/*
 * Dual COM interface for a node support at (X, Y). It has settable flags for whether Fx and Fy are
 * fixed, and a read-only array of custom reactions for each direction.
 */
using CyveVikAPI.Models;
using System;
using System.Runtime.InteropServices;

namespace CyveVikAPI.COMVisibleInterfaces
{
    [Guid("C65003B8-C911-4AC7-9B61-50FDC1AAE7F7")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAPINodeSupportModel
    {
        double X { get; set; }
        double Y { get; set; }
        bool FxFixed { get; set; }
        bool FyFixed { get; set; }
        APICustomReactionModel[] CustomFxReactionsArr { get; }
        APICustomReactionModel[] CustomFyReactionsArr { get; }
    }
}
