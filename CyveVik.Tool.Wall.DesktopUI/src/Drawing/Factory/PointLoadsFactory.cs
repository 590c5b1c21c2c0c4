/*
 * Builds WPF arrow shapes, optionally with force labels, for single point loads and for anchorage
 * reactions. Each drawing method first recomputes one shared maximum: the largest absolute value
 * among every point-load Fx, every Fy and the largest reaction. The force being drawn is divided
 * by that maximum, so arrow lengths can be compared across the whole drawing. Point-load arrows
 * have a minimum ratio of 0.4, while reaction arrows have no minimum and are painted blue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorsaRo.WPF.Library.Models;
using TorsaRo.WPF.Library.Shapes.Loads;
using TorsaRo.WPF.Library.Shapes.Text;
using CyveVik.Tool.Wall.DesktopUI.Models.Results;
using CyveVik.Tool.Wall.DesktopUI.Models.V2;
using CyveVik.Tool.Wall.DesktopUI.Services;
using System.Windows;
using System.Windows.Media;

namespace CyveVik.Tool.Wall.DesktopUI.Drawing.Factory
{
    internal class PointLoadsFactory
    {
        /// <summary>
        /// Full set of point loads, used only for the shared maximum and the emptiness check, not
        /// to choose what is drawn.
        /// </summary>
        private List<PointLoad> _pointLoadInputs;
        /// <summary>
        /// May be null, which GetMaxForceOr0 turns into 0.
        /// </summary>
        private readonly List<AnchorageForceReaction> _anchorageForce;

        internal PointLoadsFactory(List<PointLoad> pointLoadInputs, List<AnchorageForceReaction> anchorageForce)
        {
            _pointLoadInputs = pointLoadInputs;
            _anchorageForce = anchorageForce;
        }

        /// <summary>
        /// Returns zero, one or two arrows at the same coordinate: one for a nonzero Fy built with
        /// angle 0, one for a nonzero Fx built with -90.
        /// </summary>
        internal List<PointLoadShape> GetPointLoadShapes(PointLoad pointLoadInput, TorsaRo.WPF.Library.Models.Coordinate referenceCoordinate, double size)
        {
            List<PointLoadShape> shapes = new List<PointLoadShape>();

            // The reaction maximum is one extra value, so the sequence is never empty and Max does
            // not throw. Example: Fx 10 and -50, Fy 20, largest reaction 30 gives max 50.
            double max = _pointLoadInputs.Select(item => item.ForceFx)
                .Concat(_pointLoadInputs.Select(item => item.ForceFy))
                .Concat(new List<double>() { GetMaxForceOr0(_anchorageForce) })
                .Max(item => Math.Abs(item));

            // Without the nonzero test the clamp below would turn a ratio of 0 into 0.4 and draw
            // an arrow for no force.
            if (_pointLoadInputs.Any() && pointLoadInput.ForceFy != 0)

            {
                var scaleFactor = pointLoadInput.ForceFy / max;
                // Keeps small forces visible: Fy 5 with max 50 gives 0.1, drawn as 0.4; Fy -30
                // gives -0.6, left as is.
                scaleFactor = Math.Abs(scaleFactor) < 0.4 ? (scaleFactor < 0 ? -0.4 : 0.4) : scaleFactor;
                var Shape = new PointLoadShape(referenceCoordinate, scaleFactor, size, 0);
                shapes.Add(Shape);
            }

            if (_pointLoadInputs.Any() && pointLoadInput.ForceFx != 0)

            {
                var scaleFactor = pointLoadInput.ForceFx / max;
                scaleFactor = Math.Abs(scaleFactor) < 0.4 ? (scaleFactor < 0 ? -0.4 : 0.4) : scaleFactor;
                var Shape = new PointLoadShape(referenceCoordinate, scaleFactor, size, -90);
                shapes.Add(Shape);
            }

            return shapes;
        }
        /// <summary>
        /// Same arrows as GetPointLoadShapes, each followed in the list by its formatted force
        /// text.
        /// </summary>
        internal List<UIElement> GetPointLoadShapesWithText(PointLoad pointLoadInput, TorsaRo.WPF.Library.Models.Coordinate referenceCoordinate, double size, TextBlockFactory textBlockFactory)
        {
            List<UIElement> shapes = new List<UIElement>();

            double max = _pointLoadInputs.Select(item => item.ForceFx)
                .Concat(_pointLoadInputs.Select(item => item.ForceFy))
                .Concat(new List<double>() { GetMaxForceOr0(_anchorageForce) })
                .Max(item => Math.Abs(item));

            if (_pointLoadInputs.Any() && pointLoadInput.ForceFy != 0)

            {
                var scaleFactor = pointLoadInput.ForceFy / max;
                scaleFactor = Math.Abs(scaleFactor) < 0.4 ? (scaleFactor < 0 ? -0.4 : 0.4) : scaleFactor;
                var Shape = new PointLoadShape(referenceCoordinate, scaleFactor, size, 0);
                shapes.Add(Shape);
                // The label is raised by the arrow's height, placing it beyond the arrow's far
                // end.
                shapes.Add(textBlockFactory.DrawOnTopText(new TorsaRo.WPF.Library.Models.Coordinate(referenceCoordinate.X, referenceCoordinate.Y - Shape.GetHeight()), UnitService.ForceConverter.GetDisplayString(pointLoadInput.ForceFy, true, null, true)));
            }

            if (_pointLoadInputs.Any() && pointLoadInput.ForceFx != 0)

            {
                var scaleFactor = pointLoadInput.ForceFx / max;
                scaleFactor = Math.Abs(scaleFactor) < 0.4 ? (scaleFactor < 0 ? -0.4 : 0.4) : scaleFactor;
                var Shape = new PointLoadShape(referenceCoordinate, scaleFactor, size, -90);
                shapes.Add(Shape);
                // The Fx label is moved left by the arrow's height instead.
                shapes.Add(textBlockFactory.DrawLeftText(new TorsaRo.WPF.Library.Models.Coordinate(referenceCoordinate.X - Shape.GetHeight(), referenceCoordinate.Y), UnitService.ForceConverter.GetDisplayString(pointLoadInput.ForceFx, true, null, true)));
            }

            return shapes;
        }


        /// <summary>
        /// Draws with angle 180 and the negated ratio; there is no 0.4 floor, so small reactions
        /// draw short arrows.
        /// </summary>
        internal List<PointLoadShape> GetAnchorageForceReactionShape(AnchorageForceReaction anchorageForce, TorsaRo.WPF.Library.Models.Coordinate referenceCoordinate, double size)
        {
            List<PointLoadShape> shapes = new List<PointLoadShape>();

            double max = _pointLoadInputs.Select(item => item.ForceFx)
                .Concat(_pointLoadInputs.Select(item => item.ForceFy))
                .Concat(new List<double>() { GetMaxForceOr0(_anchorageForce) })
                .Max(item => Math.Abs(item));

            if (anchorageForce.Force != 0)

            {
                var scaleFactor = anchorageForce.Force / max;
                var Shape = new PointLoadShape(referenceCoordinate, -scaleFactor, size, 180);
                SetBrushesAsReaction(Shape);
                shapes.Add(Shape);
            }

            return shapes;
        }
        private void SetBrushesAsReaction(TorsaRo.WPF.Library.Shapes.Loads.LoadShape shape)
        {
            shape.Stroke = Brushes.Blue;
            shape.Fill = Brushes.Blue;
        }
        /// <summary>
        /// Returns the largest absolute reaction, or 0 when there are no reactions, so the shared
        /// maximum still works when only point loads are present.
        /// </summary>
        private double GetMaxForceOr0(System.Collections.Generic.IEnumerable<AnchorageForceReaction> anchorageForces)
        {
            // Max throws on an empty sequence, so that case returns first.
            if (anchorageForces == null || anchorageForces.Count() == 0)
                return 0;
            else return anchorageForces.Max(item => Math.Abs(item.Force));
        }
    }
}
