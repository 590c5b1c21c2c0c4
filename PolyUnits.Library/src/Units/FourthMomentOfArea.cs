namespace PolyUnits.Library.Units
{
    /// <summary>
    /// The conversion ratio should convert from the selected unit to the SI unit.
    /// </summary>
    public enum FourthMomentOfArea
    {
        /// <summary>
        /// (1e-2 m)⁶ = 1e-12 m⁶.
        /// </summary>
        [Unit("cm⁶", 1e-12)] cm6,
        [Unit("mm⁶", 1e-18)] mm6,
        [Unit("in⁶", 2.68535866540096e-10)] inch6
    }
}
