namespace PolyUnits.Library.Units
{
    /// <summary>
    /// The conversion ratio should convert from the selected unit to the SI unit.
    /// </summary>
    public enum Stress
    {
        [Unit("Pa", 1)] Pa,
        [Unit("kPa", 1e+3)] kPa,
        [Unit("MPa", 1e+6)] MPa,
        [Unit("N/m²", 1.00e0)] N_m2,
        [Unit("kN/m²", 1.00e3)] kN_m2,
        [Unit("N/mm²", 1.00e6)] N_mm2,
        /// <summary>
        /// lb/in² and psi share the same ratio, and ksi is 1000 times psi.
        /// </summary>
        [Unit("lb/in²", 6894.759086775369e0)] lb_in2,
        [Unit("kip/ft²", 47880.258888889)] kip_ft2,
        [Unit("psi", 6894.759086775369)] psi,
        [Unit("ksi", 6894.759086775369e3)] ksi,

    }
}
