namespace PolyUnits.Library.Units
{
    /// <summary>
    /// The conversion ratio should convert from the selected unit to the SI unit.
    /// </summary>
    public enum Velocity
    {
        [Unit("m/s", 1)] m_s,
        /// <summary>
        /// 1 ft/s = 0.3048 m/s.
        /// </summary>
        [Unit("ft/s", 3.04800e-1)] ft_s,
    }
}
