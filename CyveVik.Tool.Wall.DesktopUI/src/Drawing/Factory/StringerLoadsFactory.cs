/*
 * Builds distributed-load shapes along a stringer, one per call, each scaled against the largest
 * absolute force per length across all Fx loads, Fy loads and reactions. The constructor replaces
 * null lists with empty ones, so the three lists can always be concatenated. Fy loads are drawn
 * straight between the two reference coordinates. Fx loads and reactions are built on a helper
 * segment and turned a quarter-turn about the end point. Loads keep a minimum ratio of 0.4;
 * reactions have none and are painted blue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorsaRo.WPF.Library.Models;
using TorsaRo.WPF.Library.Shapes.Loads;
using CyveVik.Tool.Wall.DesktopUI.Models.Results;
using CyveVik.Tool.Wall.DesktopUI.Models.V2;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Media;

namespace CyveVik.Tool.Wall.DesktopUI.Drawing.Factory
{
    internal class StringerLoadsFactory
    {
        private List<StringerFxLoad> _stringerFxLoads;
        private List<StringerFyLoad> _stringerFyLoads;
        private readonly List<StringerReaction> _stringerReactions;

        internal StringerLoadsFactory(List<StringerFxLoad> stringerFxLoads, List<StringerFyLoad> stringerFyLoads, List<StringerReaction> stringerReactions)
        {
            _stringerFxLoads = stringerFxLoads ?? new List<StringerFxLoad>();
            _stringerFyLoads = stringerFyLoads ?? new List<StringerFyLoad>();
            _stringerReactions = stringerReactions ?? new List<StringerReaction>();
        }

        internal List<LoadShape> GetStringerFxLoadShapes(StringerFxLoad stringerFxLoad, TorsaRo.WPF.Library.Models.Coordinate referenceCoordinateStart, TorsaRo.WPF.Library.Models.Coordinate referenceCoordinateEnd, double size)
        {
            List<LoadShape> shapes = new List<LoadShape>();

            // The Any check ensures the concatenation below is not empty, so Max does not throw.
            // The nonzero test stops the clamp from drawing a zero load at 0.4.
            if (_stringerFxLoads.Any() && stringerFxLoad.Force != 0)

            {
                double max = _stringerFxLoads.Select(item => item.GetForcePerLength())
                    .Concat(_stringerFyLoads.Select(item => item.GetForcePerLength()))
                    .Concat(_stringerReactions.Select(item => item.GetForcePerLength()))
                    .Max(item => Math.Abs(item));

                var distributedForce = stringerFxLoad.GetForcePerLength() / max;
                // Example: 2 per length against a maximum of 10 gives 0.2, which is drawn as 0.4.
                distributedForce = Math.Abs(distributedForce) < 0.4 ? (distributedForce < 0 ? -0.4 : 0.4) : distributedForce;
                // Helper point at End.X, offset vertically by the stringer's horizontal length.
                // Example: Start (0,100) and End (200,100) give (200,-100), a segment running
                // straight up from End. The -90 rotation about End swings that point onto Start,
                // so the shape lies along the stringer with its drawing turned a quarter-turn.
                TorsaRo.WPF.Library.Models.Coordinate coordinate2 = new TorsaRo.WPF.Library.Models.Coordinate(referenceCoordinateEnd.X, referenceCoordinateStart.Y + referenceCoordinateStart.X - referenceCoordinateEnd.X);
                var Shape = new DistributedNormalLoadShape(referenceCoordinateEnd, coordinate2, distributedForce, distributedForce, size) ;
                Shape.RenderTransform = new System.Windows.Media.RotateTransform(-90, referenceCoordinateEnd.X, referenceCoordinateEnd.Y);
                shapes.Add(Shape);
            }

            return shapes;
        }

        internal List<LoadShape> GetStringerFyLoadShapes(StringerFyLoad stringerFyLoad, TorsaRo.WPF.Library.Models.Coordinate referenceCoordinateStart, TorsaRo.WPF.Library.Models.Coordinate referenceCoordinateEnd, double size)
        {
            List<LoadShape> shapes = new List<LoadShape>();

            if (_stringerFyLoads.Any() && stringerFyLoad.Force != 0)

            {
                double max = _stringerFxLoads.Select(item => item.GetForcePerLength())
                    .Concat(_stringerFyLoads.Select(item => item.GetForcePerLength()))
                    .Concat(_stringerReactions.Select(item => item.GetForcePerLength()))
                    .Max(item => Math.Abs(item));

                var distributedForce = stringerFyLoad.GetForcePerLength() / max;
                distributedForce = Math.Abs(distributedForce) < 0.4 ? (distributedForce < 0 ? -0.4 : 0.4) : distributedForce;
                // Passing the same intensity for both ends gives a uniform load.
                var Shape = new DistributedNormalLoadShape(referenceCoordinateStart, referenceCoordinateEnd, distributedForce, distributedForce, size);
                shapes.Add(Shape);
            }

            return shapes;
        }

        internal List<LoadShape> GetStringerReactionsShapes(StringerReaction reaction, TorsaRo.WPF.Library.Models.Coordinate referenceCoordinateStart, TorsaRo.WPF.Library.Models.Coordinate referenceCoordinateEnd, double size)
        {
            List<LoadShape> shapes = new List<LoadShape>();

            if (_stringerReactions.Any() && reaction.Force != 0)

            {
                double max = _stringerFxLoads.Select(item => item.GetForcePerLength())
                    .Concat(_stringerFyLoads.Select(item => item.GetForcePerLength()))
                    .Concat(_stringerReactions.Select(item => item.GetForcePerLength()))
                    .Max(item => Math.Abs(item));

                // No 0.4 floor, so reactions keep their true proportion to the maximum.
                var distributedForce = reaction.GetForcePerLength() / max;
                // Same helper point and quarter-turn as for Fx loads.
                TorsaRo.WPF.Library.Models.Coordinate coordinate2 = new TorsaRo.WPF.Library.Models.Coordinate(referenceCoordinateEnd.X, referenceCoordinateStart.Y + referenceCoordinateStart.X - referenceCoordinateEnd.X);
                var Shape = new DistributedNormalLoadShape(referenceCoordinateEnd, coordinate2, distributedForce, distributedForce, size);
                Shape.RenderTransform = new System.Windows.Media.RotateTransform(-90, referenceCoordinateEnd.X, referenceCoordinateEnd.Y);
                SetBrushesAsReaction(Shape);
                shapes.Add(Shape);
            }

            return shapes;
        }
        private void SetBrushesAsReaction(LoadShape shape)
        {
            shape.Stroke = Brushes.Blue;
            shape.Fill = Brushes.Blue;
        }
    }
}
