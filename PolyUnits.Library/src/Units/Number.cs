namespace PolyUnits.Library.Units
{
    /// <summary>
    /// The conversion ratio should convert from the selected unit to the SI unit.
    /// </summary>
    public enum Number
    {
        [Unit("%", 1.000000e-2)] Percentage,
        /// <summary>
        /// Empty display name, so no unit is appended to the text.
        /// </summary>
        [Unit("", 1.000000e-0)] Decimals,
    }
}
