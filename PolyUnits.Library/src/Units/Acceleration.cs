namespace PolyUnits.Library.Units
{
    /// <summary>
    /// The conversion ratio should convert from the selected unit to the SI unit.
    /// </summary>
    public enum Acceleration
    {
        /// <summary>
        /// Ratios in every unit enum are multipliers from the member's unit to SI.
        /// </summary>
        [Unit("m/s²", 1)] m_s2,
        [Unit("ft/s²", 3.0480060960125016e-1)] ft_s2,
    }
}
