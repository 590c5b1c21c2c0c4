/*
 * Dual COM interface for a reaction result at node (X, Y) under a named load combination. It gives
 * FxReaction and FyReaction, plus a read-only string for the calculation result type.
 */
using CyveVikAPI.Models;
using System;
using System.Runtime.InteropServices;

namespace CyveVikAPI.COMVisibleInterfaces
{
    [Guid("F572AF4A-06C2-4D03-BE00-385857DE037D")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAPINodeReactionModel
    {
        string LoadCombinationName { get; set; }
        double X { get; set; }
        double Y { get; set; }
        double FxReaction { get; set; }
        double FyReaction { get; set; }

        string CalculationResultTypeString { get; }
    }
}
