/*
 * Immutable anchorage force result: a force and its X, Y position, stored without checks.
 */
namespace CyveVik.Tool.Wall.DesktopUI.Models.Results;

internal class AnchorageForceReaction
{
    public AnchorageForceReaction(double x, double y, double force)
    {
        X = x;
        Y = y;
        Force = force;
    }

    public double X { get; }

    public double Y { get; }

    public double Force { get; }
}
