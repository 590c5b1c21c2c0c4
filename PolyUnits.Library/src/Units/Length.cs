namespace PolyUnits.Library.Units
{
    /// <summary>
    /// The conversion ratio should convert from the selected unit to the SI unit.
    /// </summary>
    public enum Length
    {
        [Unit("mm", 1.000000e-3)] mm,
        [Unit("cm", 1.000000e-2)] cm,
        [Unit("dm", 1.000000e-1)] dm,
        [Unit("m", 1.000000e0)] m,
        [Unit("km", 1.000000e3)] km,
        [Unit("in", 2.540000e-2)] inch,
        /// <summary>
        /// Exact definitions: 1 in = 25.4 mm, 1 ft = 0.3048 m.
        /// </summary>
        [Unit("ft", 3.048000e-1)] feet,
        [Unit("yd", 9.144000e-1)] yard,
        [Unit("mi", 1.609344e3)] mile,
    }
}
