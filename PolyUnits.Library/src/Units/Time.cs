namespace PolyUnits.Library.Units
{
    /// <summary>
    /// The conversion ratio should convert from the selected unit to the SI unit.
    /// </summary>
    public enum Time
    {
        /// <summary>
        /// 86,400 s in a day.
        /// </summary>
        [Unit("Days", 8.640000e4)] Day,
        [Unit("Hours", 3.600000e3)] Hour,
        [Unit("Min", 6.000000e1)] Minute,
        [Unit("Sec", 1.000000e0)] Second,
        [Unit("MS", 1.000000e-3)] MilliSeconds,
    }
}
