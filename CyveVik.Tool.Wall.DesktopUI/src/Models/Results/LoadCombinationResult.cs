/*
 * Bundles the calculated results for one load combination: support reactions, stringer reactions
 * and anchorage forces, together with the combination they belong to. The constructor stores the
 * given references without null checks. Callers therefore see the very sequences and list they
 * passed in, and any later change to the AnchorageForces list is visible through this object.
 */
using System.Collections.Generic;

using CyveVik.Tool.Wall.DesktopUI.Extensions;
using CyveVik.Tool.Wall.DesktopUI.Models.V2;
using CyveVik.Tool.Wall.DesktopUI.Services;

namespace CyveVik.Tool.Wall.DesktopUI.Models.Results
{
    internal class LoadCombinationResult
    {
        internal LoadCombinationResult(LoadCombination loadCombination, IEnumerable<Reaction> reactions, IEnumerable<StringerReaction> stringerReactions, List<AnchorageForceReaction> anchorageForces)
        {
            LoadCombination = loadCombination;
            Reactions = reactions;
            StringerReactions = stringerReactions;
            AnchorageForces = anchorageForces;
        }

        internal LoadCombination LoadCombination { get; }

        internal IEnumerable<Reaction> Reactions { get; }

        internal IEnumerable<StringerReaction> StringerReactions { get; }

        internal List<AnchorageForceReaction> AnchorageForces { get; }
    }
}
