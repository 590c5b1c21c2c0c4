namespace PolyUnits.Library.Units
{
    /// <summary>
    /// The conversion ratio should convert from the selected unit to the SI unit.
    /// </summary>
    public enum WeightPerUnitLength
    {
        [Unit("kg/m", 1.000000000e0)] kg_m,
        /// <summary>
        /// One lb/ft is about 1.488 kg/m.
        /// </summary>
        [Unit("lb/ft", 1.48816394000e0)] lb_ft,
    }
}
