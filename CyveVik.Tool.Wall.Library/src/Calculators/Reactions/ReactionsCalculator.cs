/*
 * Finds the support reactions of a wall for one load combination. It totals the loads and finds
 * the compression zones along the base, then picks a calculator: one for purely horizontal
 * loading, one without anchorage, one anchored at the left or right, or one with both anchorages.
 * The choice follows where the resultant lies relative to the compression zones or the anchorage
 * positions. When the attempt without anchorage fails or exceeds maxCompression, it falls back to
 * a single anchorage.
 */
using CyveVik.Tool.Wall.Library.Exceptions;
using CyveVik.Tool.Wall.Library.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyveVik.Tool.Wall.Library.Calculators.Reactions
{
	public static class ReactionsCalculator
	{
		/// <summary>
		/// Calculates reaction forces from uniform loads (i.e walls with only compression reactions and no anchorage (forankring))
		/// </summary>
		/// <param name="wall"></param>
		/// <param name="loadCombination"></param>
		/// <param name="maxCompression"></param>
		/// <returns></returns>
		public static WallReactions Calculate(Models.Wall wall, LoadCombination loadCombination, double maxCompression, double xDistanceLeftAnchorage, double xDistanceRightAnchorage)
		{
			// Get loads
			var loadsOnWall = new LoadsOnWall(wall, loadCombination);

			// Get possible concrete compression zones
			var PossibleCompressionZones = ConcreteCompressionZone.PossibleCompressionZones(wall.WallGeometry, wall.Openings);

			WallReactions results;
			if (ReactionsCalculatorNoFyOrM.IsRelevant(loadsOnWall)) // Reactions only due to uniform load in x-direction
			{
				var reactionsCalculator = new ReactionsCalculatorNoFyOrM(loadsOnWall, PossibleCompressionZones);
				results = reactionsCalculator.GetReactions(loadCombination);
			}
			else // Reactions due to other loading conditions
			{
				var resultantForceLocation = GetResultantForceLocation(loadsOnWall, PossibleCompressionZones, xDistanceLeftAnchorage, xDistanceRightAnchorage);
				var reactionsCalculatorWithAnchorage = new ReactionsCalculatorWithAnchorage(loadsOnWall, PossibleCompressionZones);
				// A resultant left of all compression zones is held by an anchorage on the right,
				// and one right of them by an anchorage on the left. In the anchorage cases, the
				// anchorage on the same side as the resultant is used, and a resultant between the
				// two anchorages uses both.
				switch (resultantForceLocation)
				{
					case ResultantForceLocation.LeftOfPossibleCompressionZones:
						results = reactionsCalculatorWithAnchorage.GetReactionsWithAnchorageRight(loadCombination, maxCompression, xDistanceRightAnchorage);
						break;
					case ResultantForceLocation.InsidePossibleCompressionZones:
						results = DoCalculationWithoutAnchorageOrInsertAnchorage(loadsOnWall, PossibleCompressionZones, loadCombination, maxCompression, xDistanceLeftAnchorage, xDistanceRightAnchorage);
						break;
					case ResultantForceLocation.RightOfPossibleCompressionZones:
						results = reactionsCalculatorWithAnchorage.GetReactionsWithAnchorageLeft(loadCombination, maxCompression, xDistanceLeftAnchorage);
						break;
					case ResultantForceLocation.LeftOfPossibleAnchorage:
						results = reactionsCalculatorWithAnchorage.GetReactionsWithAnchorageLeft(loadCombination, maxCompression, xDistanceLeftAnchorage);
						break;
					case ResultantForceLocation.InsidePossibleAnchorage:
						var reactionsCalculatorWith2Anchorage = new ReactionsCalculator2Anchorage(loadsOnWall, PossibleCompressionZones, xDistanceLeftAnchorage, xDistanceRightAnchorage);
						results = reactionsCalculatorWith2Anchorage.GetReactions(loadCombination);
						break;
					case ResultantForceLocation.RightOfPossibleAnchorage:
						results = reactionsCalculatorWithAnchorage.GetReactionsWithAnchorageRight(loadCombination, maxCompression, xDistanceRightAnchorage);
						break;
					default:
						throw new Exception("Unknown ResultantForceLocation");
				}
			}
			return results;
		}

		private static ResultantForceLocation GetResultantForceLocation(LoadsOnWall loadsOnWall, IEnumerable<ConcreteCompressionZone> possibleCompressionZones, double xDistanceLeftAnchorage, double xDistanceRightAnchorage)
		{
			var forceLocation = loadsOnWall.GetXDistanceToResultantForce();

			// A zero or negative net vertical force is compared against the outer ends of the
			// compression zones, and a positive net force against the two anchorage x positions.
			if(loadsOnWall.SumForceFy <= 0)
			{
				if (forceLocation > possibleCompressionZones.Max(item => item.xEnd))
				{
					return ResultantForceLocation.RightOfPossibleCompressionZones;
				}
				else if (forceLocation < possibleCompressionZones.Min(item => item.xStart))
				{
					return ResultantForceLocation.LeftOfPossibleCompressionZones;
				}
				else
				{
					return ResultantForceLocation.InsidePossibleCompressionZones;
				}
			}
			else
			{
				// Boundaries count toward the outer cases; for example, with anchorages at 0.5 and
				// 5.5, a resultant at 3 gives InsidePossibleAnchorage and one at 5.5 gives
				// RightOfPossibleAnchorage.
				if (forceLocation <= xDistanceLeftAnchorage)
				{
					return ResultantForceLocation.LeftOfPossibleAnchorage;
				}
				else if (forceLocation >= xDistanceRightAnchorage)
				{
					return ResultantForceLocation.RightOfPossibleAnchorage;
				}
				else
				{
					return ResultantForceLocation.InsidePossibleAnchorage;
				}
			}
		}

		private static WallReactions DoCalculationWithoutAnchorageOrInsertAnchorage(LoadsOnWall loadsOnWall, IEnumerable<ConcreteCompressionZone> possibleCompressionZones, LoadCombination loadCombination, double maxCompression, double xDistanceLeftAnchorage, double xDistanceRightAnchorage)
		{
			var reactionsCalculatorNoAnchorage = new ReactionsCalculatorWithoutAnchorage(loadsOnWall, possibleCompressionZones);
			// This is evaluated before the attempt without anchorage, so the side for the fallback
			// anchorage is known whichever way that attempt fails.
			var doesRightAnchorageImproveWallCapacity = reactionsCalculatorNoAnchorage.DoesRightAnchorageImproveWallCapacity(loadCombination);

			WallReactions results;
			try
			{
				results = reactionsCalculatorNoAnchorage.GetReactions(loadCombination);

				// Any uniform reaction above maxCompression turns a found solution into a failure,
				// which sends control to the fallback below.
				var reactionsUnderMaxCompression = results.UniformReactions.ToList().TrueForAll(item => item.Force <= maxCompression);
				if (!reactionsUnderMaxCompression)
					throw new ModelUnstableException($"{loadCombination.Name} - Reactions was not found");
			}
			catch (ModelIsInTensionException e)
			{
				// ModelIsInTensionException derives from ModelUnstableException, so this clause
				// must come before the general catch, or the tension case would also get an
				// anchorage.
				throw e; // Pass this one upwards - dont want to catch this and create anchorage as that will not help
			}
			catch
			{
				// Every other exception ends here, including the one thrown above for excess
				// compression, and one anchorage is added on the side chosen before the attempt.
				var reactionsCalculatorWithAnchorage = new ReactionsCalculatorWithAnchorage(loadsOnWall, possibleCompressionZones);
				if (doesRightAnchorageImproveWallCapacity)
				{
					results = reactionsCalculatorWithAnchorage.GetReactionsWithAnchorageRight(loadCombination, maxCompression, xDistanceRightAnchorage);
				}
				else
				{
					results = reactionsCalculatorWithAnchorage.GetReactionsWithAnchorageLeft(loadCombination, maxCompression, xDistanceLeftAnchorage);
				}
			}

			return results;
		}
	}
}
