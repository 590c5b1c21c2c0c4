/*
 * Dual COM interface for a numbered stringer reinforcement group. It has settable n and ø, each
 * with a read-only Auto flag, and its stringers as a read-only array.
 */
using CyveVikAPI.Models;
using System;
using System.Runtime.InteropServices;

namespace CyveVikAPI.COMVisibleInterfaces.Reinforcement
{
    [Guid("8B23545D-D283-45E1-9969-5F0414DADF44")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAPIStringerReinforcementGroupModel
    {
        int GroupNo { get; set; }

        bool AutoN { get; }
        int n { get; set; }

        bool AutoØ { get; }
        double ø { get; set; }



        APIStringerModel[] StringersArr { get; }


    }
}
