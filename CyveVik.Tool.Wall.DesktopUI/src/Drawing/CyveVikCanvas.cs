/*
 * Draws a wall elevation on a WPF canvas, showing its openings, stringers, applied loads and
 * computed reactions, with dimension axes and optional watermarks. UpdateCanvas stores the wall,
 * the chosen load combination and the results, clears all children and then runs the draw steps in
 * a fixed order. Every draw step maps wall coordinates to pixels through
 * XCoordinateToCanvasCoordinate and YCoordinateToCanvasCoordinate, which read the canvas's current
 * ActualWidth and ActualHeight, so the canvas must already be laid out. The last step,
 * SpreadOverlappingLabels, moves text labels that ended up stacked too closely.
 */
using TorsaRo.WPF.Library.Models;
using TorsaRo.WPF.Library.Shapes.Loads;
using TorsaRo.WPF.Library.Shapes.Text;
using CyveVik.Tool.Wall.DesktopUI.Drawing.Factory;
using CyveVik.Tool.Wall.DesktopUI.Models.Results;
using CyveVik.Tool.Wall.DesktopUI.Models.V2;
using CyveVik.Tool.Wall.DesktopUI.Services;
using CyveVik.Tool.Wall.DesktopUI.Drawing.Shapes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace CyveVik.Tool.Wall.DesktopUI.Drawing
{
    
    internal class CyveVikCanvas : Canvas
    {
        /// <summary>
        /// Load-arrow size scales with canvas height; a 600 px tall canvas gives 18 px.
        /// </summary>
        private double Size => ActualHeight * 0.03;

        /// <summary>
        /// Fraction of the canvas's shorter side kept free around the wall for axes, labels and
        /// arrows. The coordinate mapping, DrawAxes and DrawReactionMeasurement all derive their
        /// offsets from it.
        /// </summary>
        double _margin {get;} = 0.33;

        public bool ShowCanvasTitle {get; init;} = true;

        private LoadCombination? LoadCombination { get; set; }

        /// <summary>
        /// Shared by every draw step except the title, which builds its own factory with 24 instead
        /// of 15.
        /// </summary>
        TextBlockFactory _textBlockFactory {get;} = new TextBlockFactory(15, null);

        private Models.V2.Wall? Wall { get; set; }

        private CyveVik.Tool.Wall.DesktopUI.Models.Results.WallResult? WallResult { get; set; }
        private CyveVik.Tool.Wall.DesktopUI.Models.Results.LoadCombinationResult? LoadCombinationResult { get; set; }

        public void UpdateCanvas(Models.V2.Wall wall, LoadCombination? loadCombination, CyveVik.Tool.Wall.DesktopUI.Models.Results.WallResult wallResult)
        {
            LoadCombination = loadCombination;
            Wall = wall;
            WallResult = wallResult;
            // Null when wallResult is null or when no result entry matches the combination. Every
            // reaction-drawing step then returns without drawing.
            LoadCombinationResult = WallResult?.LoadCombinations.FirstOrDefault(item => item.LoadCombination == loadCombination);

            // Clearing also removes watermarks from AddWaterMarks, so they must be added again
            // after each update.
            Children.Clear();

            if (Wall != null)
            {
                DrawWall();
                DrawOpenings();
                DrawStringers();
                DrawUniformLoads();
                DrawUniformReactions();
                DrawStringerReactions();
                DrawPointLoads();
                DrawAnchorageForce();
                DrawStringerFxLoads();
                DrawStringerFyLoads();
                DrawAxes();
                DrawReactionMeasurement();
                
                if (loadCombination != null && ShowCanvasTitle) DrawCanvasTitle(loadCombination.Name);

                // Must run after all drawing, because it repositions the label children that the
                // earlier steps created.
                SpreadOverlappingLabels();
            }
            
        }

        /// <summary>
        /// Draws over whatever is currently on the canvas and uses its laid-out size. Call it after
        /// UpdateCanvas, because UpdateCanvas clears every child.
        /// </summary>
        public void AddWaterMarks(string text)
        {
            DrawWaterMarks(text);
        }
        

        /// <summary>
        /// Sorts the non-empty labels into 52 px wide columns by the X of their focus point, then
        /// spreads each column vertically on its own. For example, X values of 100 and 103 both
        /// fall in column 1, and 160 falls in column 3. A label with no focus point counts as X =
        /// 0.
        /// </summary>
        private void SpreadOverlappingLabels()
        {
            double relevantHorizontalDistance = 52;
            // Empty texts are filtered out, so blank labels never push real ones.
            var loads = Children.OfType<PolyCanvasTextBlock>().Where(item => !string.IsNullOrEmpty(item.Text)).OrderBy(item => item.FocusCoordinate?.Y).ToList();
            var columns = loads.GroupBy(item => Math.Floor((item.FocusCoordinate?.X ?? 0.0) / relevantHorizontalDistance ));

            foreach (var group in columns)
            {
                var ordered = group.OrderBy(item => item.FocusCoordinate?.Y);
                var list = ordered.ToList();
                MoveBlocks(list);
            }
        }

        /// <summary>
        /// Walks down the column in Y order. When two neighbouring labels are less than 15 px
        /// apart, it moves the upper one, then re-checks every earlier pair back to the top,
        /// because a move can create a new overlap above. Canvas.GetTop returns NaN for a label
        /// with no Top set, and every comparison with NaN is false, so such labels are never moved.
        /// </summary>
        void MoveBlocks(List<PolyCanvasTextBlock> list)
        {
            list = list.OrderBy(item => item.FocusCoordinate?.Y).ToList();

            double spacing = 15;

            for (int i = 0; i < list.Count - 1; i++)
            {
                if (GetTop(list[i]) > GetTop(list[i+1]) - spacing)
                {
                    MoveBlock(list[i], list[i + 1]);
                    
                    for (int j = i; j >= 0; j--)
                    {
                        if (GetTop(list[j]) >= GetTop(list[j+1]) - spacing)
                        {
                            MoveBlock(list[j], list[j+1]);
                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// Pushes the label until it is 14 px from its neighbour, upward when IsOnTop is true and
        /// downward when it is false. Any other value leaves the label where it is. For example,
        /// with tops of 100 and 106, value is 8, so an on-top label moves to 92.
        /// </summary>
        void MoveBlock(PolyCanvasTextBlock toMove, PolyCanvasTextBlock toMoveFrom)
        {
            var value = 14 - Math.Abs(GetTop(toMove) - GetTop(toMoveFrom));
            if (toMove.IsOnTop == true) SetTop(toMove, GetTop(toMove) - value);
            if (toMove.IsOnTop == false) SetTop(toMove, GetTop(toMove) + value);
        }

        private void DrawCanvasTitle(string title)
        {
            if (Wall != null)
            {
                TextBlockFactory factory = new TextBlockFactory(24, null);
                // Centred over the wall and placed above the wall's top edge by one arrow size
                // plus 18 px, so it clears the arrows of top-edge loads.
                System.Windows.Controls.TextBlock textBlock = factory.DrawOnTopText(new Coordinate(XCoordinateToCanvasCoordinate(Wall.Width / 2), YCoordinateToCanvasCoordinate(Wall.Height) - Size - 18), title);
                textBlock.FontWeight = System.Windows.FontWeights.Bold;
                Children.Add(textBlock);
            }
        }

        private void DrawWall()
        {
            if (Wall != null)
            {
                // Because the Y axis is flipped, the wall's top-right corner maps to the
                // upper-right pixel corner, and (0,0) maps to the lower-left pixel corner.
                var a = new CyveVik.Tool.Wall.Library.Models.Coordinate(XCoordinateToCanvasCoordinate(Wall.Width),YCoordinateToCanvasCoordinate(Wall.Height));
                var b = new CyveVik.Tool.Wall.Library.Models.Coordinate(XCoordinateToCanvasCoordinate(0), YCoordinateToCanvasCoordinate(0));
                Children.Add(new WallShape(a, b));
            }
        }

        private void DrawOpenings()
        {
            if (Wall != null)
            {
                foreach (var item in Wall.GetValidOpenings())
                {
                    var a = new CyveVik.Tool.Wall.Library.Models.Coordinate(XCoordinateToCanvasCoordinate(item.X1), YCoordinateToCanvasCoordinate(item.Y1));
                    var b = new CyveVik.Tool.Wall.Library.Models.Coordinate(XCoordinateToCanvasCoordinate(item.X2), YCoordinateToCanvasCoordinate(item.Y2));

                    Children.Add(new OpeningShape(a, b));
                }
            }
        }

        private void DrawUniformLoads()
        {
            if (Wall != null && LoadCombination != null)
            {
                // The same filtered list goes to the factory and to the loop, so every shape the
                // factory builds refers to a load that is actually drawn.
                var uloads = LoadCombination.GetValidUniformLoads(Wall);

                var factory = new UniformLoadsFactory(uloads, LoadCombinationResult?.Reactions.ToList());

                foreach (var item in uloads)
                {
                    // A load with no Y value is drawn on the wall's top edge.
                    var strCoord1 = new Coordinate(XCoordinateToCanvasCoordinate(item.X1), YCoordinateToCanvasCoordinate(item.Y ?? Wall.Height ));
                    var strCoord2 = new Coordinate(XCoordinateToCanvasCoordinate(item.X2), YCoordinateToCanvasCoordinate(item.Y ?? Wall.Height));
                    var shapes = factory.GetUniformLoadShapesWithText(item, strCoord1, strCoord2, Size, _textBlockFactory);
                    foreach (System.Windows.UIElement shape in shapes)
                    {
                        Children.Add(shape);
                    }
                }
            }
        }

        private void DrawUniformReactions()
        {
            if (Wall != null && LoadCombinationResult != null)
            {
                // With no load combination, an empty list is used, so reactions can still be drawn
                // from the result alone.
                var uloads = LoadCombination?.GetValidUniformLoads(Wall) ?? new();
                
                var factory = new UniformLoadsFactory(uloads, LoadCombinationResult.Reactions.ToList());

                foreach (var item in LoadCombinationResult.Reactions)
                {
                    var strCoord1 = new Coordinate(XCoordinateToCanvasCoordinate(item.X1), YCoordinateToCanvasCoordinate(item.Y));
                    var strCoord2 = new Coordinate(XCoordinateToCanvasCoordinate(item.X2), YCoordinateToCanvasCoordinate(item.Y));

                    var shapes = factory.GetReactionsShapesWithText(item, strCoord1, strCoord2, Size, _textBlockFactory);
                    foreach (System.Windows.UIElement shape in shapes)
                    {
                        Children.Add(shape);
                    }
                }
            }
        }

        private void DrawStringerReactions()
        {
            if (Wall != null && LoadCombinationResult != null)
            {
                var fxStringer = LoadCombination?.GetValidStringerFxLoads(Wall) ?? new();
                var fyStringer = LoadCombination?.GetValidStringerFyLoads(Wall) ?? new();

                var factory = new StringerLoadsFactory(fxStringer, fyStringer ,LoadCombinationResult.StringerReactions.ToList());

                foreach (var item in LoadCombinationResult.StringerReactions)
                {
                    var strCoord1 = new Coordinate(XCoordinateToCanvasCoordinate(item.X1), YCoordinateToCanvasCoordinate(item.Y));
                    var strCoord2 = new Coordinate(XCoordinateToCanvasCoordinate(item.X2), YCoordinateToCanvasCoordinate(item.Y));

                    var shapes = factory.GetStringerReactionsShapes(item, strCoord1, strCoord2, Size);
                    foreach (LoadShape shape in shapes)
                    {
                        Children.Add(shape);
                        // The label is centred over the span and lifted by the arrow's height. It
                        // shows the negated force value.
                        Children.Add(_textBlockFactory.DrawOnTopText(new Coordinate(strCoord1.X + ((strCoord2.X - strCoord1.X)/2), strCoord1.Y - shape.GetHeight()), UnitService.ForceConverter.GetDisplayString(-item.Force, true)));
                    }
                }
            }
        }

        private void DrawAnchorageForce()
        {
            // Returns without drawing unless there is at least one anchorage force to draw.
            if (Wall != null && LoadCombination != null && LoadCombinationResult != null && LoadCombinationResult.AnchorageForces != null && LoadCombinationResult.AnchorageForces.Any())
            {
                var pointLoads = LoadCombination.GetValidPointLoads(Wall);

                var factory = new PointLoadsFactory(pointLoads, LoadCombinationResult.AnchorageForces);

                foreach (var item in LoadCombinationResult.AnchorageForces)
                {
                    var coordinate = new Coordinate(XCoordinateToCanvasCoordinate(item.X), YCoordinateToCanvasCoordinate(item.Y ));
                    var shapes = factory.GetAnchorageForceReactionShape(item, coordinate, Size);
                    foreach (PointLoadShape shape in shapes)
                    {
                        Children.Add(shape);
                        // The label sits below the arrow, at the same X, shifted down by the
                        // shape's height. It also shows the negated force.
                        Children.Add(_textBlockFactory.DrawBelowText(new Coordinate(coordinate.X , coordinate.Y + shape.GetHeight()), UnitService.ForceConverter.GetDisplayString(-item.Force, true)));
                    }
                }
            }
        }

        private void DrawPointLoads()
        {
            if (Wall != null && LoadCombination != null)
            {
                var pointLoads = LoadCombination.GetValidPointLoads(Wall);

                // When the result or its anchorage forces are missing, an empty list is passed in
                // their place.
                var factory = new PointLoadsFactory(pointLoads, LoadCombinationResult?.AnchorageForces?? new());

                foreach (var item in pointLoads)
                {
                    // A point load with no Y value is placed on the wall's top edge.
                    var coordinate = new Coordinate(XCoordinateToCanvasCoordinate(item.X), YCoordinateToCanvasCoordinate(item.Y ?? Wall.Height ));
                    var shapes = factory.GetPointLoadShapesWithText(item, coordinate, Size, _textBlockFactory);
                    foreach (System.Windows.UIElement shape in shapes)
                    {
                        Children.Add(shape);
                    }
                }
            }
        }

        private void DrawStringers()
        { 
            // Depends only on the wall result, so stringers appear even when no load combination
            // is selected.
            if (Wall != null && WallResult != null)
            {
                foreach (var item in WallResult.Stringers)
                {
                    DrawLine(XCoordinateToCanvasCoordinate(item.X1), YCoordinateToCanvasCoordinate(item.Y1), XCoordinateToCanvasCoordinate(item.X2), YCoordinateToCanvasCoordinate(item.Y2));
                }
            }            
        }

        private void DrawStringerFxLoads()
        {
            if (Wall != null && LoadCombination != null)
            {
                var fxStringer = LoadCombination?.GetValidStringerFxLoads(Wall) ?? new();
                var fyStringer = LoadCombination?.GetValidStringerFyLoads(Wall) ?? new();

                var factory = new StringerLoadsFactory(fxStringer, fyStringer , LoadCombinationResult?.StringerReactions.ToList());

                foreach (var item in fxStringer)
                {
                    var coord1 = new Coordinate(XCoordinateToCanvasCoordinate(item.X1), YCoordinateToCanvasCoordinate(item.Y));
                    var coord2 = new Coordinate(XCoordinateToCanvasCoordinate(item.X2), YCoordinateToCanvasCoordinate(item.Y));

                    var shapes = factory.GetStringerFxLoadShapes(item, coord1, coord2, Size);
                    foreach (LoadShape shape in shapes)
                    {
                        Children.Add(shape);
                        // Horizontal stringer loads run from X1 to X2 at height Y. Their label
                        // sits below the midpoint and shows the force with its sign unchanged.
                        Children.Add(_textBlockFactory.DrawBelowText(new Coordinate(coord1.X + ((coord2.X - coord1.X) / 2), coord1.Y +  shape.GetHeight()), UnitService.ForceConverter.GetDisplayString(item.Force, true)));
                    }
                }
            }
        }

        private void DrawStringerFyLoads()
        {
            if (Wall != null && LoadCombination != null)
            {
                var fxStringer = LoadCombination?.GetValidStringerFxLoads(Wall) ?? new();
                var fyStringer = LoadCombination?.GetValidStringerFyLoads(Wall) ?? new();

                var factory = new StringerLoadsFactory(fxStringer, fyStringer, LoadCombinationResult?.StringerReactions.ToList());

                foreach (var item in fyStringer)
                {
                    var coord1 = new Coordinate(XCoordinateToCanvasCoordinate(item.X), YCoordinateToCanvasCoordinate(item.Y1));
                    var coord2 = new Coordinate(XCoordinateToCanvasCoordinate(item.X), YCoordinateToCanvasCoordinate(item.Y2));

                    var shapes = factory.GetStringerFyLoadShapes(item, coord1, coord2, Size);
                    foreach (LoadShape shape in shapes)
                    {
                        Children.Add(shape);
                        // The label goes on the outer side of the wall. For a 10 wide wall, X = 6
                        // puts it on the right, and X = 5 (not strictly greater than half) puts it
                        // on the left.
                        if (item.X > Wall.Width/2)
                        {
                            // The expression coord2.Y - (coord2.Y - coord1.Y)/2 is the vertical
                            // midpoint of the load line.
                            Children.Add(_textBlockFactory.DrawRightText(new Coordinate(coord2.X + shape.GetHeight(), coord2.Y - (coord2.Y - coord1.Y)/2), UnitService.ForceConverter.GetDisplayString(item.Force, true)));
                        }
                        else
                        {
                            Children.Add(_textBlockFactory.DrawLeftText(new Coordinate(coord2.X - shape.GetHeight(), coord2.Y - (coord2.Y - coord1.Y)/2), UnitService.ForceConverter.GetDisplayString(item.Force, true)));
                        }
                    }
                }
            }
        }
        private void DrawAxes()
        {
            if (Wall != null)
            {
                // With a 600 px shorter side, this is 198 / 2.1 ≈ 94 px, which sets how far the
                // axis lines sit from the wall's left and bottom edges.
                var margin = Math.Min(ActualHeight, ActualWidth) * _margin / 2.1;
// ! Draw Y Axes Line
                DrawLine(XCoordinateToCanvasCoordinate(0)-margin, YCoordinateToCanvasCoordinate(0), XCoordinateToCanvasCoordinate(0)-margin, YCoordinateToCanvasCoordinate(Wall.Height));
// ! Draw X Axes Line
                DrawLine(XCoordinateToCanvasCoordinate(0), YCoordinateToCanvasCoordinate(0)+margin, XCoordinateToCanvasCoordinate(Wall.Width), YCoordinateToCanvasCoordinate(0)+margin);
// ! Draw X Axes Points
                foreach (var item in Wall.GetValidOpenings().Select(item => item.X1).Concat(Wall.GetValidOpenings().Select(item => item.X2)).Concat(new List<double>(){0, Wall.Width}).Concat(LoadCombinationResult?.AnchorageForces?.Select(Anch => Anch.X) ?? new List<double>()).Distinct())
                {   
                    // The X ticks cover both edges of every opening, the wall ends and every
                    // anchorage force. Distinct removes only exactly equal values.
                    DrawXAxesPointLine(XCoordinateToCanvasCoordinate(item), YCoordinateToCanvasCoordinate(0)+margin, UnitService.AxesConverter.GetDisplayString(item, true));
                }
// ! Draw Y Axes Points 
                foreach (var item in Wall.GetValidOpenings().Select(item => item.Y1).Concat(Wall.GetValidOpenings().Select(item => item.Y2)).Concat(new List<double>(){0, Wall.Height}).Distinct())
                {   
                    // The Y ticks cover the opening edges plus the wall's bottom and top.
                    DrawYAxesPointLine(XCoordinateToCanvasCoordinate(0)-margin, YCoordinateToCanvasCoordinate(item), UnitService.AxesConverter.GetDisplayString(item, true));
                }
            }
        }

        private void DrawReactionMeasurement()
        {
            if (Wall != null && LoadCombinationResult != null)
            {
            

                // Dividing by 3.5 instead of 2.1 keeps this dimension line closer to the wall than
                // the X axis. With a 600 px side, that is about 57 px against 94 px.
                var margin = Math.Min(ActualHeight, ActualWidth) * _margin / 3.5;

                // Collects the (start, end) spans of all uniform and stringer reactions. Distinct
                // on the tuples then draws a span shared by several reactions only once.
                List<(double x1, double x2)> reactionLines = new();

                LoadCombinationResult?.Reactions.ToList().ForEach(result => 
                {
                        reactionLines.Add((result.X1, result.X2));

                });

                LoadCombinationResult?.StringerReactions.ToList().ForEach(result => 
                {
                        reactionLines.Add((result.X1, result.X2));
                });

                reactionLines = reactionLines.Distinct().ToList();

                foreach (var item in reactionLines)
                {   
                    DrawLine(XCoordinateToCanvasCoordinate(item.x1), YCoordinateToCanvasCoordinate(0)+margin, XCoordinateToCanvasCoordinate(item.x2), YCoordinateToCanvasCoordinate(0)+margin);
                    // The end ticks get empty labels, so the only text for each span is its
                    // length.
                    DrawXAxesPointLine(XCoordinateToCanvasCoordinate(item.x1), YCoordinateToCanvasCoordinate(0)+margin, "");
                    DrawXAxesPointLine(XCoordinateToCanvasCoordinate(item.x2), YCoordinateToCanvasCoordinate(0)+margin, "");

                    var distance = item.x2 - item.x1;
                    // Labels the span's length at its midpoint. For example, a span from 2 to 5
                    // shows 3, centred at x = 3.5.
                    Children.Add(_textBlockFactory.DrawBelowText(new Coordinate(XCoordinateToCanvasCoordinate(item.x1 + distance / 2), YCoordinateToCanvasCoordinate(0) +  margin), UnitService.AxesConverter.GetDisplayString(distance, true)));
                }   
            }
        }

        /// <summary>
        /// Draws a 10 px horizontal tick centred on the point, with the label to the left of the
        /// tick's left end.
        /// </summary>
        private void DrawYAxesPointLine(double xPoint, double yPoint, string text)
        {
            DrawLine(xPoint+5, yPoint, xPoint-5, yPoint);
            Children.Add(_textBlockFactory.DrawLeftText(new Coordinate(xPoint - 5, yPoint), text));
        }

        /// <summary>
        /// Draws a 10 px vertical tick centred on the point, with the label below the tick's lower
        /// end.
        /// </summary>
        private void DrawXAxesPointLine(double xPoint, double yPoint, string text)
        {
            DrawLine(xPoint, yPoint+5, xPoint, yPoint-5);
            Children.Add(_textBlockFactory.DrawBelowText(new Coordinate(xPoint, yPoint+5), text));
        }

        private void DrawLine(double x1, double y1, double x2, double y2)
        {
            Children.Add(new Line(){X1 = x1, X2 = x2, Y1 = y1, Y2 = y2, Stroke= Brushes.Black, StrokeThickness= 1});
        }

        /// <summary>
        /// Scales the wall uniformly to fit the canvas minus the margin, centres it horizontally,
        /// and shifts it right by a quarter margin to leave room for the Y axis. For example, an
        /// 800×600 canvas and a 10×5 wall give margin 198 and factor min(402/5, 602/10) = 60.2, so
        /// x = 0 maps to 148.5 and x = 10 maps to 750.5.
        /// </summary>
        private double XCoordinateToCanvasCoordinate(double x)
        {
            if (Wall != null)
            {
                var length = Math.Min(ActualHeight,ActualWidth);
                var margin = length * _margin;

                var h_factor = (ActualHeight-margin) / Wall.Height;
                var b_factor = (ActualWidth-margin) / Wall.Width;

                // Using the smaller factor keeps the wall's proportions and fits it in whichever
                // direction is tighter.
                var factor = Math.Min(h_factor,b_factor);

                return (ActualWidth/2) + (x-(Wall.Width/2))*factor + margin/4;
            }
            throw new Exception("Wall is missing");
        }

        /// <summary>
        /// Same scale as the X mapping, but with Y flipped so that wall height grows upward, and
        /// shifted up by a sixth of the margin to leave room for the axes below. In the 800×600,
        /// 10×5 example, y = 0 maps to 417.5 and y = 5 maps to 116.5.
        /// </summary>
        private double YCoordinateToCanvasCoordinate(double y)
        {
            if (Wall != null)
            {
                var length = Math.Min(ActualHeight,ActualWidth);
                var margin = length * _margin;

                var h_factor = (ActualHeight-margin) / Wall.Height;
                var b_factor = (ActualWidth-margin) / Wall.Width;

                var factor = Math.Min(h_factor,b_factor);

                return (ActualHeight/2) + ((Wall.Height/2)-y)*factor - margin/6;
            }

            throw new Exception("Wall is missing");
        }

        /// <summary>
        /// Tiles faint, rotated text in a checkerboard: columns every 200 px from x = 20 and rows
        /// every 150 px from y = 100, running one row past the bottom edge. A mark is placed only
        /// where the column and row parity match. So the first column gets rows 100, 400 and 700,
        /// and the next column gets 250 and 550. A canvas that has not been laid out has zero width
        /// and gets no marks.
        /// </summary>
        private void DrawWaterMarks(string text)
        {
            bool evenX = false;

            for (int x = 20; x < ActualWidth; x+=200)
            {
                bool evenY = false;
                for (int y = 100; y < ActualHeight+150; y+=150)
                {
                    if (evenX == evenY)
                    {
                        TextBlock markText = new();
                        markText.Text = text;
                        markText.FontSize = 28;
                        markText.FontWeight = FontWeights.ExtraBlack;
                        markText.Foreground = Brushes.Blue;

                        markText.Opacity = 0.06;

                        SetTop(markText, y);
                        SetLeft(markText, x);
                        Children.Add(markText);
                        // A negative angle in a WPF RotateTransform turns the text
                        // counter-clockwise, so the marks rise toward the right.
                        markText.RenderTransform = new RotateTransform(-22.5);
                        
                    }
                    evenY = !evenY;
                }
                evenX = !evenX;
            }
        }
    }
}
