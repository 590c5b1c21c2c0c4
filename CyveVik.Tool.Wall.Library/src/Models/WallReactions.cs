/*
 * Result of a reaction calculation, holding distributed reactions, stringer reactions and
 * anchorage point forces. The sequences are stored as passed and never enumerated here, so a lazy
 * query passed in runs again on each read.
 */
using System.Collections.Generic;

namespace CyveVik.Tool.Wall.Library.Models
{
    public class WallReactions
	{
		internal WallReactions(
						IEnumerable<UniformLoad> uniformReactions,
						IEnumerable<StringerLoad> stringerReactions,
						IEnumerable<PointLoad> anchorageForces)
		{
			UniformReactions = uniformReactions;
			StringerReactions = stringerReactions;
			AnchorageForces = anchorageForces;
		}

		public IEnumerable<UniformLoad> UniformReactions { get; }
		public IEnumerable<StringerLoad> StringerReactions { get; }
		public IEnumerable<PointLoad> AnchorageForces { get; }
	}
}
