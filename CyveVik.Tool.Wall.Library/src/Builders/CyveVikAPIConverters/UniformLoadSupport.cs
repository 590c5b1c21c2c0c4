/*
 * Splits a uniform line load between two supports as a simply supported beam. The resultant, force
 * per length times length, acts at the load's midpoint. Each support takes the share given by the
 * resultant's lever arm to the other support, and each reaction becomes a point load placed at its
 * support.
 */
using CyveVik.Tool.Wall.Library.Models;

namespace CyveVik.Tool.Wall.Library.Builders.CyveVikAPIConverters
{
    internal class UniformLoadSupport
    {
        internal UniformLoadSupport(UniformLoad uniformLoad, double supportCoordinateStart, double supportCoordinateEnd)
        {
            UniformLoad = uniformLoad;
            SupportCoordinateStart = supportCoordinateStart;
            SupportCoordinateEnd = supportCoordinateEnd;
        }

        internal UniformLoad UniformLoad { get; }
        /// <summary>
        /// Support positions are measured along the load's own axis: Y for a vertical load, X for a
        /// horizontal one.
        /// </summary>
        internal double SupportCoordinateStart { get; }
        internal double SupportCoordinateEnd { get; }

        /// <summary>
        /// Example: supports at 0 and 4, and a load from 0 to 2 with force 3. The resultant is 6 at
        /// position 1, so the start takes 6 * (4 - 1) / 4 = 4.5.
        /// </summary>
        internal PointLoad GetPointReactionStart()
        {
            var resultantForce = ResultantForce();
            var totalLength = SupportCoordinateEnd - SupportCoordinateStart;
            var eccentricity = SupportCoordinateEnd - ResultantForcePosition();
            var pointLoadForce = resultantForce * eccentricity / totalLength;
            var xValues = UniformLoad.GetXValues();
            var yValues = UniformLoad.GetYValues();
            // For a vertical load the reaction sits at the load's X and the support's Y, with the
            // force in the first force argument. A horizontal load puts it in the second.
            if (xValues.Count == 1 && yValues.Count == 2)
            {
                var coordinate = new Coordinate(xValues.First(), this.SupportCoordinateStart);
                return new PointLoad(UniformLoad.LoadCombination, coordinate, pointLoadForce, 0);
            }
            else if (yValues.Count == 1 && xValues.Count == 2)
            {
                var coordinate = new Coordinate(this.SupportCoordinateStart, yValues.First());
                return new PointLoad(UniformLoad.LoadCombination, coordinate, 0, pointLoadForce);
            }
            else
            {
                throw new Exception();
            }
        }

        internal PointLoad GetPointReactionEnd()
        {
            var resultantForce = ResultantForce();
            var totalLength = SupportCoordinateEnd - SupportCoordinateStart;
            // The two reactions always add up to the resultant. When the load lies outside the
            // span, one of them is negative. For example, with supports at 4 and 6, a load from 2
            // to 4 with force 1 gives 3 at the start and -1 at the end.
            var eccentricity = ResultantForcePosition() - SupportCoordinateStart;
            var pointLoadForce = resultantForce * eccentricity / totalLength;
            var xValues = UniformLoad.GetXValues();
            var yValues = UniformLoad.GetYValues();
            if (xValues.Count == 1 && yValues.Count == 2)
            {
                var coordinate = new Coordinate(xValues.First(), this.SupportCoordinateEnd);
                return new PointLoad(UniformLoad.LoadCombination, coordinate, pointLoadForce, 0);
            }
            else if (yValues.Count == 1 && xValues.Count == 2)
            {
                var coordinate = new Coordinate(this.SupportCoordinateEnd, yValues.First());
                return new PointLoad(UniformLoad.LoadCombination, coordinate, 0, pointLoadForce);
            }
            else
            {
                throw new Exception();
            }
        }

        private double ResultantForce()
        {
            var xValues = UniformLoad.GetXValues();
            var yValues = UniformLoad.GetYValues();
            var length = 0.0;
            if (xValues.Count == 1 && yValues.Count == 2)
            {
                // The length is taken along the load direction, whichever axis that is.
                length = yValues.Max() - yValues.Min();
            }
            else if (yValues.Count == 1 && xValues.Count == 2)
            {
                length = xValues.Max() - xValues.Min();
            }
            // For a load of any other shape the length stays 0, so the resultant is 0.
            return length * this.UniformLoad.Force;
        }

        private double ResultantForcePosition()
        {
            var xValues = UniformLoad.GetXValues();
            var yValues = UniformLoad.GetYValues();
            if (xValues.Count == 1 && yValues.Count == 2)
            {
                // The midpoint of the span is where the resultant of a uniform load acts.
                return (yValues.Max() + yValues.Min()) / 2;
            }
            else if (yValues.Count == 1 && xValues.Count == 2)
            {
                return (xValues.Max() + xValues.Min()) / 2;
            }
            else
            {
                throw new Exception();
            }
        }
    }
}
