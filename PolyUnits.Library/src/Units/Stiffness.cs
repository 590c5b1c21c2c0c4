namespace PolyUnits.Library.Units
{
    /// <summary>
    /// The conversion ratio should convert from the selected unit to the SI unit.
    /// </summary>
    public enum Stiffness
    {
        /// <summary>
        /// 1 kNm² = 1000 Nm².
        /// </summary>
        [Unit("Nm²", 1.000000e+0)] Nm2,
        [Unit("kNm²", 1.000000e+3)] kNm2,
    }
}
