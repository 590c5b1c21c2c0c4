namespace PolyUnits.Library.Units
{
    /// <summary>
    /// The conversion ratio should convert from the selected unit to the SI unit.
    /// </summary>
    public enum SecondMomentOfArea
    {
        /// <summary>
        /// (1e-2 m)⁴ = 1e-8 m⁴.
        /// </summary>
        [Unit("cm⁴", 1e-8)] cm4,
        [Unit("mm⁴", 1e-12)] mm4,
        [Unit("in⁴", 4.16231426e-7)] inch4
    }
}
