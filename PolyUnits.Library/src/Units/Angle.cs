namespace PolyUnits.Library.Units
{
    /// <summary>
    /// The conversion ratio should convert from the selected unit to the SI unit.
    /// </summary>
    public enum Angle
    {
        [Unit("Rad", 1)] Radians,
        /// <summary>
        /// π/180: 180° × 0.0174533 ≈ 3.1416 rad.
        /// </summary>
        [Unit("°", 1.7453292519943295e-2)] Degrees,
    }
}
