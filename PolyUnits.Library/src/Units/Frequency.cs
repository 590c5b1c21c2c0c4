namespace PolyUnits.Library.Units
{
    /// <summary>
    /// The conversion ratio should convert from the selected unit to the SI unit.
    /// </summary>
    public enum Frequency
    {
        /// <summary>
        /// 1 mHz = 0.001 Hz.
        /// </summary>
        [Unit("mHz", 1.00e-3)] mHz,
        [Unit("Hz", 1.00e0)] Hz,
        [Unit("kHz", 1.00e3)] kHz,
    }
}
