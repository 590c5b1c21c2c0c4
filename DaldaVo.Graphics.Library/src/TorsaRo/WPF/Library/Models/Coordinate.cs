/*
 * Immutable X and Y pair, used as canvas positions by load shapes.
 */
namespace TorsaRo.WPF.Library.Models;

public class Coordinate
{
    public Coordinate(double x, double y)
    {
        X = x;
        Y = y;
    }

    public double X { get; }
    public double Y { get; }
}
