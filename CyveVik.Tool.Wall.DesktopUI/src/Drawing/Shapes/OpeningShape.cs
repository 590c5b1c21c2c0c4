/*
 * Draws a rectangular opening as a WPF shape with a white fill and a white stroke 2 units thick.
 * The two canvas corners are fixed in the constructor. DefiningGeometry rebuilds the rectangle
 * from those corners each time WPF reads it.
 */
using CyveVik.Tool.Wall.Library.Models;
using System.Windows.Media;
using System.Windows.Shapes;

namespace CyveVik.Tool.Wall.DesktopUI.Drawing.Shapes
{
    internal class OpeningShape : Shape
    {
        /// <summary>
        /// Opposite corners in canvas units. Either diagonal pair works, since the outline uses
        /// every mix of their X and Y values; equal X or Y values give a flat outline.
        /// </summary>
        public Coordinate CanvasCorner1 { get; }
        public Coordinate CanvasCorner2 { get; }

        internal OpeningShape(Coordinate canvasCorner1, Coordinate canvasCorner2)
        {
            SetBrushes();
            CanvasCorner1 = canvasCorner1;
            CanvasCorner2 = canvasCorner2;
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                return GenerateGeometry();
            }
        }

        /// <summary>
        /// Traces corner1, (corner2.X, corner1.Y), corner2, (corner1.X, corner2.Y) and back to
        /// corner1. The figure is marked filled, so its interior takes the fill brush.
        /// </summary>
        private Geometry GenerateGeometry()
        {
            var streamgeo = new StreamGeometry();// Klasse zum zeichen von Linien und Kurven -> an Shape übergeben per Geometry
            using (StreamGeometryContext stream = streamgeo.Open()) //Here I draw the rectangle
            {
                stream.BeginFigure(new System.Windows.Point(CanvasCorner1.X, CanvasCorner1.Y), isFilled: true, isClosed: true); //the starting point
                stream.LineTo(new System.Windows.Point(CanvasCorner2.X, CanvasCorner1.Y), isStroked: true, isSmoothJoin: true);
                stream.LineTo(new System.Windows.Point(CanvasCorner2.X, CanvasCorner2.Y), isStroked: true, isSmoothJoin: true);
                stream.LineTo(new System.Windows.Point(CanvasCorner1.X, CanvasCorner2.Y), isStroked: true, isSmoothJoin: true);
                stream.LineTo(new System.Windows.Point(CanvasCorner1.X, CanvasCorner1.Y), isStroked: true, isSmoothJoin: true);
            }
            return streamgeo;
        }

        /// <summary>
        /// Shared by all instances; SetBrushes copies them onto each shape's own properties.
        /// </summary>
        private static readonly double _strokeThickness = 2;
        private static readonly Brush _stroke = System.Windows.Media.Brushes.White;
        private static readonly Brush _fill = System.Windows.Media.Brushes.White;

        private void SetBrushes()
        {
            StrokeThickness = _strokeThickness;
            Stroke = _stroke;
            Fill = _fill;
        }
    }
}
