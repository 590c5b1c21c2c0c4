/*
 * Top-level calculation result: the per-combination results and the stringer layout, both
 * required.
 */
using System;
using System.Collections.Generic;

using CyveVik.Tool.Wall.DesktopUI.Extensions;

namespace CyveVik.Tool.Wall.DesktopUI.Models.Results
{
    internal class WallResult
    {
        internal WallResult(IEnumerable<LoadCombinationResult> loadCombinations, IEnumerable<Stringer> stringers)
        {
            // A null argument throws ArgumentNullException. Empty sequences are accepted and
            // stored as given.
            LoadCombinations = loadCombinations ?? throw new ArgumentNullException(nameof(loadCombinations));
            Stringers = stringers ?? throw new ArgumentNullException(nameof(stringers));
        }

        internal IEnumerable<Stringer> Stringers
        {
            get;
        }

        internal IEnumerable<LoadCombinationResult> LoadCombinations
        {
            get;
        }
    }
}
