namespace PolyUnits.Library.Units
{
    /// <summary>
    /// The conversion ratio should convert from the selected unit to the SI unit.
    /// </summary>
    public enum Force
    {
        [Unit("N", 1.000000)] N,
        [Unit("kN", 1.000000e3)] kN,
        /// <summary>
        /// The kip ratio is a thousand times the lbf ratio, rounded.
        /// </summary>
        [Unit("lbf", 4.4482220000)] lbf,
        [Unit("kip", 4.44822e3)] kip,
    }
}
