namespace PolyUnits.Library.Units
{
    /// <summary>
    /// The conversion ratio should convert from the selected unit to the SI unit.
    /// </summary>
    public enum Density
    {
        [Unit("kg/m³", 1.000000000e0)] kg_m3,
        /// <summary>
        /// One lb/ft³ is about 16.02 kg/m³.
        /// </summary>
        [Unit("lb/ft³", 1.60184634000e1)] lb_ft3,
    }
}
