/*
 * Dual COM interface for a stringer support between (X1, Y1) and (X2, Y2). It has a settable Fixed
 * flag and a read-only array of custom reactions.
 */
using CyveVikAPI.Models;
using System;
using System.Runtime.InteropServices;

namespace CyveVikAPI.COMVisibleInterfaces
{
    [Guid("84D524DD-99D6-4D6A-9149-84D4B895BF7E")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAPIStringerSupportModel
    {
        double X1 { get; set; }
        double X2 { get; set; }
        double Y1 { get; set; }
        double Y2 { get; set; }
        bool Fixed { get; set; }

        APICustomReactionModel[] CustomReactionsArr { get; }
    }
}
