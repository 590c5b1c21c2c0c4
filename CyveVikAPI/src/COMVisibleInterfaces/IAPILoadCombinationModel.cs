/*
 * Dual COM interface for a load combination. It has a settable name and read-only arrays of its
 * node loads and stringer loads.
 */
using CyveVikAPI.Models;
using System;
using System.Runtime.InteropServices;

namespace CyveVikAPI.COMVisibleInterfaces
{
    [Guid("A23A5504-7648-4517-845F-20FB8532F4C5")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAPILoadCombinationModel
    {
        string Name { get; set; }
        APINodeLoadModel[] NodeLoadsArr { get; }
        APIStringerLoadModel[] StringerLoadsArr { get; }

    }
}
