/*
 * Reduces a wall's loads for one load combination to three totals: horizontal force, vertical
 * force and moment. From these it locates where the resultant acts along x. ReactionsCalculator
 * builds one per calculation and uses the totals and that location to choose how reactions are
 * found.
 */
using CyveVik.Tool.Wall.Library.Models;
using System.Collections.Generic;
using System.Linq;

namespace CyveVik.Tool.Wall.Library.Calculators.Reactions
{
	public class LoadsOnWall
    {
        internal LoadsOnWall(Models.Wall wall, LoadCombination loadCombination)
        {
			// Only loads whose LoadCombination equals the requested one count, and the three
			// totals are fixed here and never change afterwards.
			var uniformLoads = wall.UniformLoads.FindAll(item => item.LoadCombination == loadCombination);
			var pointLoads = wall.PointLoads.FindAll(item => item.LoadCombination == loadCombination);
			var stringerLoads = wall.StringerLoads.FindAll(item => item.LoadCombination == loadCombination);

			SumForceFx = GetSumForceFx(uniformLoads, pointLoads, stringerLoads);
			SumForceFy = GetSumForceFy(uniformLoads, pointLoads, stringerLoads);
			SumForceM = GetSumForceM(uniformLoads, pointLoads, stringerLoads);
		}

		/// <summary>
		/// Horizontal loads på vegg
		/// </summary>
		public double SumForceFx { get; }
		/// <summary>
		/// Vertikal loads på vegg
		/// </summary>
		public double SumForceFy { get; }
		/// <summary>
		/// Moment loads på vegg
		/// </summary>
		public double SumForceM { get; }

		internal double GetXDistanceToResultantForce()
		{
			// The resultant acts where Fy·x + M = 0; for example, Fy = -10 and M = 20 give x = 2.
			var xLocation = -SumForceM / SumForceFy;

			// With no vertical force, the sign of M alone picks an infinity, which puts the
			// location outside any zone or anchorage. If M is also zero, the division leaves NaN,
			// which fails every < and > comparison in ReactionsCalculator.
			if(SumForceFy == 0 && SumForceM > 0)
			{
				xLocation = double.PositiveInfinity;
			}
			else if(SumForceFy == 0 && SumForceM < 0)
			{
				xLocation = double.NegativeInfinity;
			}

			return xLocation;
		}

		private static double GetSumForceFx(IEnumerable<UniformLoad> uniformLoads, IEnumerable<PointLoad> pointLoads, IEnumerable<StringerLoad> stringerLoads)
		{
			var sumForceFx = 0.0;

			// The Any checks only skip the Sum calls, since an empty list would add zero either
			// way. Point loads expose Fx directly, while the other load types compute it.
			if (uniformLoads.Any())
			{
				sumForceFx += uniformLoads.Sum(item => item.GetForceFx());
			}

			if (pointLoads.Any())
			{
				sumForceFx += pointLoads.Sum(item => item.ForceFx);
			}

			if (stringerLoads.Any())
			{
				sumForceFx += stringerLoads.Sum(item => item.GetForceFx());
			}

			return sumForceFx;
		}

		private static double GetSumForceFy(IEnumerable<UniformLoad> uniformLoads, IEnumerable<PointLoad> pointLoads, IEnumerable<StringerLoad> stringerLoads)
		{
			var sumForceFy = 0.0;

			if (uniformLoads.Any())
			{
				sumForceFy += uniformLoads.Sum(item => item.GetForceFy());
			}

			if (pointLoads.Any())
			{
				sumForceFy += pointLoads.Sum(item => item.ForceFy);
			}

			if (stringerLoads.Any())
			{
				sumForceFy += stringerLoads.Sum(item => item.GetForceFy());
			}

			return sumForceFy;
		}

		private static double GetSumForceM(IEnumerable<UniformLoad> uniformLoads, IEnumerable<PointLoad> pointLoads, IEnumerable<StringerLoad> stringerLoads)
		{
			var sumForceM = 0.0;

			if (uniformLoads.Any())
			{
				sumForceM += uniformLoads.Sum(item => item.GetForceM());
			}

			if (pointLoads.Any())
			{
				sumForceM += pointLoads.Sum(item => item.GetForceM());
			}

			if (stringerLoads.Any())
			{
				sumForceM += stringerLoads.Sum(item => item.GetForceM());
			}

			return sumForceM;
		}
	}
}
