/*
 * Holds the options for laying out stringers: extra X and Y positions, whether to add stringers
 * through opening centres, and the maximum vertical and horizontal spacing. The constructor stores
 * values as given without checks, so null lists or negative distances are accepted here. The lists
 * are kept by reference, so later changes to the caller's list show through these properties.
 */
namespace CyveVik.Tool.Wall.Library.Models
{
    public class StringerSettings
    {
        public StringerSettings(
            List<double> additionalStringersX,
            List<double> additionalStringersY,
            bool addVerticalStringerAtCenterOpenings,
            bool addHorizontalStringerAtCenterOpenings,
            double maxVerticalStringerDistance,
            double maxHorizontalStringerDistance)
        {
            this.AdditionalStringersX = additionalStringersX;
            this.AdditionalStringersY = additionalStringersY;
            this.AddVerticalStringerAtCenterOpenings = addVerticalStringerAtCenterOpenings;
            this.AddHorizontalStringerAtCenterOpenings = addHorizontalStringerAtCenterOpenings;
            this.MaxVerticalStringerDistance = maxVerticalStringerDistance;
            this.MaxHorizontalStringerDistance = maxHorizontalStringerDistance;
        }
        public List<double> AdditionalStringersX { get; }
        public List<double> AdditionalStringersY { get; }
        public bool AddVerticalStringerAtCenterOpenings { get; }
        public bool AddHorizontalStringerAtCenterOpenings { get; }
        public double MaxVerticalStringerDistance { get; }
        public double MaxHorizontalStringerDistance { get; }
    }
}
