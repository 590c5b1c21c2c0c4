using CyveVik.Tool.Wall.Library.Calculators.Reactions;
using CyveVik.Tool.Wall.Library.Models;
using System.Collections.Generic;
using System.Linq;

namespace CyveVik.Tool.Wall.Library.Factories
{
    /// <summary>
    /// Turns the horizontal load on the wall into base stringer reactions.
    /// </summary>
    internal static class StringerLoadsFactory
    {
        /// <summary>
		/// Create load reactions from concrete (structural wall material) with constant compression (force in stringers is determined by force length)
		/// </summary>
		/// <returns></returns>
		internal static List<StringerLoad> GetStringerLoadsEvenlyDistributedOnConcrete(LoadsOnWall loadsOnWall, IEnumerable<ConcreteCompressionZone> PossibleCompressionZones, LoadCombination loadCombination)
        {
            var output = new List<StringerLoad>();
            if (loadsOnWall.SumForceFx != 0)
            {
                // Calculate the max length available for evenly distribution
                double maxLengthAvailable = PossibleCompressionZones.Sum(item => item.Length);

                if (maxLengthAvailable > 0)
                {
                    // Calculate the final force for the evenly distribution
                    double forceForMaxLengthAvailable = (-loadsOnWall.SumForceFx / maxLengthAvailable);

                    // Then create the reactions
                    foreach (var item in PossibleCompressionZones)
                    {
                        // Reactions are placed at y = 0, which is taken as the base line of the
                        // wall.
                        var start = new Coordinate(item.xStart, 0);
                        var end = new Coordinate(item.xEnd, 0);
                        double force = forceForMaxLengthAvailable * item.Length;
                        var stringerLoad = new StringerLoad(loadCombination, start, end, force);

                        output.Add(stringerLoad);
                    }
                }
            }

			return output;
		}

	}
}
