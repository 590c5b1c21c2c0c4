/*
 * Builds WPF shapes and text labels that draw uniform loads and reactions along a horizontal span.
 * The constructor keeps the full load and reaction lists, replacing null with empty lists. Each
 * Get method draws one item from those lists. It scales the item's force against the largest
 * absolute force found across both lists, so every load and reaction is drawn relative to the same
 * maximum. It returns the shape and a centred force label, or an empty list when there is nothing
 * to draw.
 */
using TorsaRo.WPF.Library.Models;
using TorsaRo.WPF.Library.Shapes.Loads;
using TorsaRo.WPF.Library.Shapes.Text;
using CyveVik.Tool.Wall.DesktopUI.Models.Results;
using CyveVik.Tool.Wall.DesktopUI.Models.V2;
using static CyveVik.Tool.Wall.DesktopUI.Services.UnitService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace CyveVik.Tool.Wall.DesktopUI.Drawing.Factory
{
    internal class UniformLoadsFactory
    {
        /// <summary>
        /// Read by both Get methods, together with the reaction list, when they find the common
        /// maximum force.
        /// </summary>
        private List<UniformLoad> _uniformLoads;
        private readonly List<Reaction> _reactions;
        internal UniformLoadsFactory(List<UniformLoad> uniformLoads, List<Reaction> reactions)
        {
            _uniformLoads = uniformLoads ?? new List<UniformLoad>();
            _reactions = reactions ?? new List<Reaction>();
        }
        internal List<UIElement> GetUniformLoadShapesWithText(UniformLoad uniformLoad, Coordinate start, Coordinate end, double size, TextBlockFactory textBlockFactory)
        {
            List<UIElement> uIElements = new List<UIElement>();

            // A zero force, or an empty uniform-load list, returns an empty list and skips the
            // maximum calculation entirely.
            if (_uniformLoads.Any() && uniformLoad.Force != 0)
            {
                double maxForce = _reactions.Select(item => item.Force).Concat(_uniformLoads.Select(item => item.Force)).Max(item => Math.Abs(item));
                var scalefactor = uniformLoad.Force / maxForce;
                // A magnitude below 0.3 is raised to 0.3 and keeps its sign, so very small loads
                // stay visible. For example, a force of 2 against a maximum of 10 gives 0.2, which
                // becomes 0.3. A force of -1 gives -0.1, which becomes -0.3.
                scalefactor = Math.Abs(scalefactor) < 0.3 ? scalefactor < 0 ? -0.3 : 0.3 : scalefactor;
                var newShape = new HorizontalDistributedLoadShape(start, end, scalefactor, scalefactor, size);
                uIElements.Add(newShape);
                
                // For a negative factor the label sits at the span's line. Otherwise it is lifted
                // by the shape's height.
                if (scalefactor < 0)
                {
                    uIElements.Add(
                        textBlockFactory.DrawOnTopText(
                            new Coordinate(
                                start.X + (end.X - start.X) / 2, 
                                start.Y
                                ), 
                            DistributedForceConverter.GetDisplayString(uniformLoad.Force, true)
                            )
                        );
                }
                else
                {
                    uIElements.Add(
                        textBlockFactory.DrawOnTopText(
                            new Coordinate(
                                start.X + (end.X - start.X) / 2,
                                start.Y - newShape.GetHeight()
                                ),
                            DistributedForceConverter.GetDisplayString(uniformLoad.Force, true)
                            )
                        );
                }
            }
            // Holds either nothing or exactly two elements: the shape and its label.
            return uIElements;
        }
        internal List<UIElement> GetReactionsShapesWithText(Reaction reaction, Coordinate start, Coordinate end, double size, TextBlockFactory textBlockFactory)
        {
            List<UIElement> uIElements = new List<UIElement>();

            if (_reactions.Any() && reaction.Force != 0)
            {
                double maxForce = _reactions.Select(item => item.Force).Concat(_uniformLoads.Select(item => item.Force)).Max(item => Math.Abs(item));
                // Unlike uniform loads, reactions get no minimum scale, so small reactions can be
                // drawn very thin.
                var scalefactor = reaction.Force / maxForce;
                var newShape = new HorizontalDistributedLoadShape(start, end, scalefactor, scalefactor, size);
                SetBrushesAsReaction(newShape);
                uIElements.Add(newShape);
                
                // Reaction labels go below the span. For a positive factor they sit at the span's
                // line; otherwise they are pushed down by the shape's height.
                if (scalefactor > 0)
                {
                    uIElements.Add(
                        textBlockFactory.DrawBelowText(
                            new Coordinate(
                                start.X + (end.X - start.X) / 2,
                                start.Y
                                ),
                            DistributedForceConverter.GetDisplayString(-reaction.Force, true)
                            )
                        );
                }
                else
                {
                    uIElements.Add(
                        textBlockFactory.DrawBelowText(
                            new Coordinate(
                                start.X + (end.X - start.X) / 2,
                                start.Y + newShape.GetHeight()
                                ),
                            DistributedForceConverter.GetDisplayString(-reaction.Force, true)
                            )
                        );
                }
            }
            return uIElements;
        }
        /// <summary>
        /// Sets both the outline and the fill to blue so reactions are coloured differently from
        /// the load shapes built by the same factory.
        /// </summary>
        private void SetBrushesAsReaction(LoadShape shape)
        {
            shape.Stroke = Brushes.Blue;
            shape.Fill = Brushes.Blue;
        }
    }
}
