namespace PolyUnits.Library.Units
{
    /// <summary>
    /// The conversion ratio should convert from the selected unit to the SI unit.
    /// </summary>
    public enum Weight
    {
        [Unit("g", 1.000000e-3)] g,
        [Unit("kg", 1.000000e+0)] kg,
        [Unit("t", 1.000000e3)] ton,
        /// <summary>
        /// 1 lb = 0.45359237 kg exactly; 1 st = 14 lb.
        /// </summary>
        [Unit("lb", 4.5359237e-1)] lb,
        [Unit("st", 6.35029318e0)] st,
    }
}
