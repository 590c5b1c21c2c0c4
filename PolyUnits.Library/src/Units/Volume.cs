namespace PolyUnits.Library.Units
{
    /// <summary>
    /// The conversion ratio should convert from the selected unit to the SI unit.
    /// </summary>
    public enum Volume
    {
        [Unit("mm³", 1.000000e-9)] mm3,
        [Unit("cm³", 1.000000e-6)] cm3,
        [Unit("dm³", 1.000000e-3)] dm3,
        [Unit("m³", 1.000000e0)] m3,
        /// <summary>
        /// Explicit 5 skips value 4; the members after it follow as 6 and 7.
        /// </summary>
        [Unit("in³", 1.6387064e-5)] inch3 = 5,
        [Unit("ft³", 2.83168466e-2)] feet3,
        [Unit("yd³", 7.64554858e-1)] yard3,
    }
}
