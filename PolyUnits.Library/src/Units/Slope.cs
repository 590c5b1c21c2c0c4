namespace PolyUnits.Library.Units
{
    /// <summary>
    /// The conversion ratio should convert from the selected unit to the SI unit.
    /// </summary>
    public enum Slope
    {
        /// <summary>
        /// A plain ratio; 5 % becomes 0.05.
        /// </summary>
        [Unit("", 1.000000e+0)] Slope,
        [Unit("%", 1.000000e-2)] Percentage,
        [Unit("‰", 1.000000e-3)] Promille,
    }
}
