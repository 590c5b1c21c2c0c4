namespace PolyUnits.Library.Units
{
    /// <summary>
    /// The conversion ratio should convert from the selected unit to the SI unit.
    /// </summary>
    public enum Area
    {
        [Unit("mm²", 1.000000e-6)] mm2,
        [Unit("cm²", 1.000000e-4)] cm2,
        [Unit("dm²", 1.000000e-2)] dm2,
        [Unit("m²", 1.000000e0)] m2,
        [Unit("km²", 1.000000e6)] km2,
        [Unit("in²", 6.451600e-4)] inch2,
        [Unit("ft²", 9.290304e-2)] feet2,
        /// <summary>
        /// Square yard: 0.9144² = 0.83612736 m².
        /// </summary>
        [Unit("yd²", 8.3612736e-1)] yard2,
        [Unit("mi²", 2.589988110336e6)] mile2
    }
}
