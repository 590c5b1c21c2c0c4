using CyveVik.Tool.Wall.Library.Builders;
using CyveVik.Tool.Wall.Library.Exceptions;
using CyveVikAPI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyveVik.Tool.Wall.Library.Models
{
	/// <summary>
	/// Describes a wall in stringer terms; all list arguments must be non-null, and an empty list
	/// is allowed.
	/// </summary>
	public class Wall
	{
		public Wall(WallGeometry wallGeometry,
					List<Opening> openings,
					List<LoadCombination> loadCombinations,
					List<UniformLoad> uniformLoads,
					List<StringerLoad> stringerLoads,
					List<PointLoad> pointLoads,
					StringerSettings stringerSettings)
		{
			WallGeometry = wallGeometry ?? throw new ArgumentNullException(nameof(wallGeometry));
			Openings = openings ?? throw new ArgumentNullException(nameof(openings));
			LoadCombinations = loadCombinations ?? throw new ArgumentNullException(nameof(loadCombinations));
			UniformLoads = uniformLoads ?? throw new ArgumentNullException(nameof(uniformLoads));
			StringerLoads = stringerLoads ?? throw new ArgumentNullException(nameof(stringerLoads));
			PointLoads = pointLoads ?? throw new ArgumentNullException(nameof(pointLoads));
			StringerSettings = stringerSettings ?? throw new ArgumentNullException(nameof(stringerSettings));
		}

		public WallGeometry WallGeometry { get; }
		public List<Opening> Openings { get; }
		public List<LoadCombination> LoadCombinations { get; }
		public List<UniformLoad> UniformLoads { get; }
		public List<StringerLoad> StringerLoads { get; }
		public List<PointLoad> PointLoads { get; }
		public StringerSettings StringerSettings { get; }

		/// <summary>
		/// Builds the analysis model. The x and y grid lines are computed once here, but
		/// GetStringers computes them again, so both results must come from the same inputs.
		/// </summary>
		public CyveVikModel ConvertToCyveVikAPIModel()
		{
			List<double> xValues = GetStringerXValues();
			List<double> yValues = GetStringerYValues();

			List<Stringer> stringers = GetStringers();

			return CyveVikAPIModelBuilder.NewBuilder()
				.AddXCoordinatesToCyveVikModel(xValues)
				.AddYCoordinatesToCyveVikModel(yValues)
				.AddLoadCombinationsToCyveVikModel(LoadCombinations)
				.AddOpeningsToCyveVikModel(Openings, WallGeometry)
				.AddUniformLoadsToCyveVikModel(UniformLoads, stringers)
				.AddPointLoadsToCyveVikModel(PointLoads, stringers)
				.AddStringerLoadsToCyveVikModel(StringerLoads, Openings, stringers)
				.AddFictiveSupportsToCyveVikModel(stringers)
				.AddInactiveStringersToCyveVikModel(stringers)
				.CheckCyveVikModel(xValues, yValues)
				.Build();
		}

		/// <summary>
		/// Returns the sorted, distinct vertical stringer lines, rounded to 8 decimals, with extra
		/// lines inserted so no gap exceeds MaxVerticalStringerDistance.
		/// </summary>
		public List<double> GetStringerXValues(IEnumerable<double>? extraXValues = null)
		{
			var output = new List<double>();
			if (WallGeometry != null)
			{
				output.AddRange(WallGeometry.GetStringerXValues());
			}

			// Openings
			if (Openings != null && Openings.Any())
			{
				Openings.ForEach(item => output.AddRange(item.GetStringerXValues(WallGeometry!)));
			}

			// Additional stringers defined by user
			if (StringerSettings?.AdditionalStringersX != null && StringerSettings.AdditionalStringersX.Any())
			{
				output.AddRange(StringerSettings.AdditionalStringersX);
			}

			// Extra x valeus defined by logic (i.e Closed Nodes)
			if (extraXValues != null && extraXValues.Any())
			{
				output.AddRange(extraXValues);
			}

			// Try add stringers at centeral of openings
			if (StringerSettings != null && StringerSettings.AddVerticalStringerAtCenterOpenings)
			{
				foreach (Opening item in Openings)
				{
					double centerX = (item.CoordinateEnd.X + item.CoordinateStart.X) / 2;
					output.Add(centerX);
				}
			}

			// Add stringers to meet the demand of MaxVerticalStringerDistance
			// I.e if distance between two stringers is too long, add in more stringers
			output = output.Distinct().ToList();
			output.Sort();

			List<double> xList = output.ToList();
			// Only gaps between the original lines are split. The points added inside this loop
			// are not re-checked because xList is a snapshot.
			for (int i = 1; i < xList.Count; i++)
			{
				double xStart = xList[i - 1];
				double xEnd = xList[i];
				double dx = xEnd - xStart;

				// Rounding to 5 decimals stops a ratio like 2.0000000001 from ceiling to 3.
				// Example: dx = 5 with a maximum of 2 gives ceil(2.5) - 1 = 2 extra lines, spaced
				// 5/3 apart.
				int nrOfStringersToAdd = Convert.ToInt16(Math.Ceiling(Math.Round(dx / StringerSettings.MaxVerticalStringerDistance, 5))) - 1;

				double stringerDistance = dx / (nrOfStringersToAdd + 1);

				for (int j = 0; j < nrOfStringersToAdd; j++)
				{
					double newX = xStart + (stringerDistance * (j + 1));
					output.Add(newX);
				}
			}

			// Splitting can create near-duplicates of existing lines, so values are rounded again
			// before the final distinct and sort.
			output = output.Select(item => Math.Round(item, 8)).ToList(); // To avoid lomg floating values like 1.2099999999999999 and 1.2100000000000002
			output = output.Distinct().ToList();
			output.Sort();

			return output;
		}

		/// <summary>
		/// Same rules as GetStringerXValues, applied to horizontal lines and
		/// MaxHorizontalStringerDistance.
		/// </summary>
		public List<double> GetStringerYValues(IEnumerable<double>? extraYValues = null)
		{
			var output = new List<double>();
			if (WallGeometry != null)
			{
				output.AddRange(WallGeometry.GetStringerYValues());
			}

			// Openings
			if (Openings != null && Openings.Any())
			{
				Openings.ForEach(item => output.AddRange(item.GetStringerYValues(WallGeometry!)));
			}

			// Additional stringers define by user
			if (StringerSettings?.AdditionalStringersY != null && StringerSettings.AdditionalStringersY.Any())
			{
				output.AddRange(StringerSettings.AdditionalStringersY);
			}

			// Extra y valeus defined by logic (i.e Closed Nodes)
			if (extraYValues != null && extraYValues.Any())
			{
				output.AddRange(extraYValues);
			}

			// Try add stringers at centeral of openings
			if (StringerSettings != null && StringerSettings.AddHorizontalStringerAtCenterOpenings)
			{
				foreach (Opening item in Openings)
				{
					double centerY = (item.CoordinateEnd.Y + item.CoordinateStart.Y) / 2;
					output.Add(centerY);
				}
			}

			// Add stringers to meet the demand of MaxHorizontalStringerDistance
			// I.e if distance between two stringers is too long, add in more stringers
			output = output.Distinct().ToList();
			output.Sort();

			List<double> yList = output.ToList();
			for (int i = 1; i < yList.Count; i++)
			{
				double yStart = yList[i - 1];
				double yEnd = yList[i];
				double dy = yEnd - yStart;

				// Example: dy = 3 with a maximum of 1.5 gives ceil(2) - 1 = 1 extra line, at the
				// midpoint.
				int nrOfStringersToAdd = Convert.ToInt16(Math.Ceiling(Math.Round(dy / StringerSettings.MaxHorizontalStringerDistance, 5))) - 1;

				double stringerDistance = dy / (nrOfStringersToAdd + 1);

				for (int j = 0; j < nrOfStringersToAdd; j++)
				{
					double newY = yStart + (stringerDistance * (j + 1));
					output.Add(newY);
				}
			}

			output = output.Select(item => Math.Round(item, 8)).ToList(); // To avoid lomg floating values like 1.2099999999999999 and 1.2100000000000002
			output = output.Distinct().ToList();
			output.Sort();

			return output;
		}

		/// <summary>
		/// Builds one stringer per grid segment, horizontal ones first and then vertical ones. With
		/// n x-values and m y-values this gives (n-1)*m + (m-1)*n stringers.
		/// </summary>
		public List<Stringer> GetStringers(List<double> xValues, List<double> yValues)
		{
			var output = new List<Stringer>();

			// Create horizontal stringers
			// Example: xValues = 0, 1.7, 4.48, 6.18, yValues = -0.5, 0, 1.48
			// This will give stringers from (0, -0.5) to (1.7, -0.5), from (0, 0) to (1.7, 0) etc.
			for (int i = 1; i < xValues.Count; i++)
			{
				foreach (double yValue in yValues)
				{
					output.Add(new Stringer(new Coordinate(xValues[i - 1], yValue), new Coordinate(xValues[i], yValue)));
				}
			}

			// Create vertical stringers
			// Example: xValues = 0, 1.7, 4.48, 6.18, yValues = -0.5, 0, 1.48
			// This will give stringers from (0, -0.5) to (0, 0), from (1.7, -0.5) to (1.7, 0) etc.
			for (int i = 1; i < yValues.Count; i++)
			{
				foreach (double xValue in xValues)
				{
					output.Add(new Stringer(new Coordinate(xValue, yValues[i - 1]), new Coordinate(xValue, yValues[i])));
				}
			}

			// Set stringers active/incative
			// Stringers within an opening will be set inactive
			output.ForEach(item => item.SetActive(Openings, WallGeometry));

			return output;
		}

		public List<Stringer> GetStringers()
		{
			var xValues = GetStringerXValues();
			var yValues = GetStringerYValues();

			return GetStringers(xValues, yValues);
		}
	}
}
