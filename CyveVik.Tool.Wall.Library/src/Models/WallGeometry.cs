/*
 * Holds the wall's corner coordinates, with CoordinateStart as the bottom-left and CoordinateEnd
 * as the top-right, plus the inset of the edge stringers from each side. Wall merges the two x
 * values and two y values returned here with those from openings and settings to build the
 * stringer grid.
 */
using CyveVik.Tool.Wall.Library.Calculators.Reactions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyveVik.Tool.Wall.Library.Models
{
	public class WallGeometry
	{
		public WallGeometry(Coordinate coordinateStart, Coordinate coordinateEnd)
		{
			CoordinateStart = coordinateStart;
			CoordinateEnd = coordinateEnd;
		}

		public Coordinate CoordinateStart { get; }
		public Coordinate CoordinateEnd { get; }
		/// <summary>
		/// The insets are init-only and default to 0, which puts the edge stringers on the wall
		/// edges.
		/// </summary>
		public double StringerDistanceFromLeft { get; init; }
		public double StringerDistanceFromTop { get; init; }
		public double StringerDistanceFromRight { get; init; }
		public double StringerDistanceFromBottom { get; init; }

		internal List<double> GetStringerXValues()
		{
			// Example: a wall from x = 0 to 6 with both side insets at 0.1 gives 0.1 and 5.9.
			var output = new List<double>();

			// Left stringer
			output.Add(CoordinateStart.X + StringerDistanceFromLeft);

			// Right stringer
			output.Add(CoordinateEnd.X - StringerDistanceFromRight);

            output = output.Select(item => Math.Round(item, 8)).ToList(); // To avoid lomg floating values like 1.2099999999999999 and 1.2100000000000002

            return output;
		}

		internal List<double> GetStringerYValues()
		{
			var output = new List<double>();

			// Bottom stringer
			output.Add(CoordinateStart.Y + StringerDistanceFromBottom);

			// Top stringer
			output.Add(CoordinateEnd.Y - StringerDistanceFromTop);

            output = output.Select(item => Math.Round(item, 8)).ToList(); // To avoid lomg floating values like 1.2099999999999999 and 1.2100000000000002

            return output;
		}
	}
}
