/*
 * Splits the wall's base into the stretches that no opening interrupts, which the reaction
 * calculators treat as possible concrete compression zones. Only openings starting at or below y =
 * 0 take part; they are walked left to right, and each gap before one becomes a zone.
 */
using CyveVik.Tool.Wall.Library.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyveVik.Tool.Wall.Library.Calculators.Reactions
{
    internal class ConcreteCompressionZone
    {
        internal static List<ConcreteCompressionZone> PossibleCompressionZones(WallGeometry wallGeometry, IEnumerable<Opening> openings)
        {
			var OrderedOpenings = openings.Where(item => item.CoordinateStart.Y <= 0).OrderBy(item => item.CoordinateStart.X).ToList(); // Assume openings are sorted on X-values

			var PossibleCompressionZones = new List<ConcreteCompressionZone>();

			double xStart = wallGeometry.CoordinateStart.X;
			for (int i = 0; i < OrderedOpenings.Count; i++) // Opennings is sorted by coordinatexstart to allow this 
			{
				var opening = OrderedOpenings[i];
				// Example: a wall from 0 to 10 with openings 2–3, 2.5–4 and 8–10 gives the zones
				// 0–2 and 4–8; the 2.5 opening adds nothing because xStart is already 3.
				if(xStart < opening.CoordinateStart.X)
                {
					PossibleCompressionZones.Add(new ConcreteCompressionZone(xStart, opening.CoordinateStart.X));
				}
				// An opening that ends inside an earlier, overlapping one does not move xStart back.
				xStart = Math.Max(xStart, opening.CoordinateEnd.X);
			}
			PossibleCompressionZones.Add(new ConcreteCompressionZone(xStart, wallGeometry.CoordinateEnd.X));
			// Removes the zero-length zone that the final Add creates when the last opening
			// reaches the wall end.
			PossibleCompressionZones = PossibleCompressionZones.Where(item => item.xEnd - item.xStart > 0).ToList();
			return PossibleCompressionZones;
		}

		internal ConcreteCompressionZone(double xStart, double xEnd)
		{
			this.xStart = xStart;
			this.xEnd = xEnd;
			if (this.xEnd < this.xStart)
				throw new Exception("XEnd must be larger than XStart");
		}

		internal double xStart { get; }
		internal double xEnd { get; }
		internal double Length { get { return xEnd - xStart; } }
	}
}
