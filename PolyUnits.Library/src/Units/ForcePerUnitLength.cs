namespace PolyUnits.Library.Units
{
    /// <summary>
    /// The conversion ratio should convert from the selected unit to the SI unit.
    /// </summary>
    public enum ForcePerUnitLength
    {
        /// <summary>
        /// Base is N/m: 1 kN/mm = 1000 N per 0.001 m = 1e6.
        /// </summary>
        [Unit("kN/mm", 1000000)] kN_mm,
        [Unit("kN/cm", 1e+5)] kN_cm,
        [Unit("kN/m", 1e+3)] kN_m,

        [Unit("N/mm", 1e+3)] N_mm,
        [Unit("N/cm", 1e+2)] N_cm,
        [Unit("N/m", 1e+0)] N_m,

        /// <summary>
        /// 1 kip/in ≈ 175,127 N/m; 1 kip/ft ≈ 14,594 N/m.
        /// </summary>
        [Unit("kip/in", 1.751267717E5)] kip_in,
        [Unit("kip/ft", 1.459389764E4)] kip_ft,

        [Unit("lbf/in", 1.7512679092099E2)] lbf_in,
        [Unit("lbf/ft", 1.4594279042615290E1)] lbf_ft,
    }
}
