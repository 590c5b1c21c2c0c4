/*
 * Splits a point load acting in one direction between two supports, like the reactions of a simply
 * supported beam. Fx loads are split along Y and Fy loads along X. Each reaction is the force
 * times the load's distance to the opposite support, divided by the span, and is placed at its own
 * support with the other coordinate kept. The two reactions sum to the original force.
 */
using CyveVik.Tool.Wall.Library.Models;

namespace CyveVik.Tool.Wall.Library.Builders.CyveVikAPIConverters;

internal class PointLoadSupport
{
    internal PointLoadSupport(
        PointLoad pointLoad,
        double supportCoordinateStart,
        double supportCoordinateEnd
        )
    {
        PointLoad = pointLoad;
        SupportCoordinateStart = supportCoordinateStart;
        SupportCoordinateEnd = supportCoordinateEnd;
    }

    internal PointLoad PointLoad { get; }
    internal double SupportCoordinateStart { get; }
    internal double SupportCoordinateEnd { get; }

    internal PointLoad GetPointReactionStart()
    {
        // Span between the supports along the axis the load is split over.
        double totalCoordinateLength = SupportCoordinateEnd - SupportCoordinateStart;

        // Only a load with exactly one nonzero component can be split; with both or neither
        // nonzero, this method throws.
        if (PointLoad.ForceFx != 0 && PointLoad.ForceFy == 0)
        {
            double forceFx = PointLoad.ForceFx;
            double appliedMomentFromForceFx = SupportCoordinateEnd - PointLoad.Coordinate.Y;
            // With supports at 0 and 4 and Fx = 10 at Y = 1, the start gets 10 * 3 / 4 = 7.5.
            // Outside the span, with supports at 2 and 4 and the load at Y = 1, it gets 10 * 3 / 2
            // = 15.
            double forceFxOnSupport = forceFx * appliedMomentFromForceFx / totalCoordinateLength;
            var coordinateAtSupportStart = new Coordinate(PointLoad.Coordinate.X, SupportCoordinateStart);

            return new PointLoad(PointLoad.LoadCombination, coordinateAtSupportStart, forceFxOnSupport, 0);
        }
        else if (PointLoad.ForceFy != 0 && PointLoad.ForceFx == 0)
        {
            double forceFy = PointLoad.ForceFy;
            double appliedMomentFromForceFy = SupportCoordinateEnd - PointLoad.Coordinate.X;
            double forceFyOnSupport = forceFy * appliedMomentFromForceFy / totalCoordinateLength;
            var coordinateAtSupportStart = new Coordinate(SupportCoordinateStart, PointLoad.Coordinate.Y);

            return new PointLoad(PointLoad.LoadCombination, coordinateAtSupportStart, 0, forceFyOnSupport);
        }
        else throw new Exception("Force should only be in one direction here");
    }

    internal PointLoad GetPointReactionEnd()
    {
        double totalCoordinateLength = SupportCoordinateEnd - SupportCoordinateStart;

        if (PointLoad.ForceFx != 0 && PointLoad.ForceFy == 0)
        {
            double forceFx = PointLoad.ForceFx;
            double appliedMomentFromForceFx = PointLoad.Coordinate.Y - SupportCoordinateStart;
            // This uses the same example: 10 * 1 / 4 = 2.5, so the two reactions sum to 10.
            // Outside the span it gives 10 * -1 / 2 = -5, which balances the 15 at the start.
            double forceFxOnSupport = forceFx * appliedMomentFromForceFx / totalCoordinateLength;
            var coordinateAtSupportEnd = new Coordinate(PointLoad.Coordinate.X, SupportCoordinateEnd);

            return new PointLoad(PointLoad.LoadCombination, coordinateAtSupportEnd, forceFxOnSupport, 0);
        }
        else if (PointLoad.ForceFy != 0 && PointLoad.ForceFx == 0)
        {
            double forceFy = PointLoad.ForceFy;
            double appliedMomentFromForceFy = PointLoad.Coordinate.X - SupportCoordinateStart;
            double forceFyOnSupport = forceFy * appliedMomentFromForceFy / totalCoordinateLength;
            var coordinateAtSupportEnd = new Coordinate(SupportCoordinateEnd, PointLoad.Coordinate.Y);

            return new PointLoad(PointLoad.LoadCombination, coordinateAtSupportEnd, 0, forceFyOnSupport);
        }
        else throw new Exception("Force should only be in one direction here");
    }
}
