namespace PolyUnits.Library.Units
{
    /// <summary>
    /// The conversion ratio should convert from the selected unit to the SI unit.
    /// </summary>
    public enum BendingMoment
    {
        /// <summary>
        /// The SI base here is kNmm, not Nm; Nm also has ratio 1, so both display the same numbers.
        /// </summary>
        [Unit("kNmm", 1.00e0)] kNmm,
        [Unit("kNcm", 1.00e1)] kNcm,
        [Unit("kNm", 1.00e3)] kNm,
        [Unit("Nmm", 1.00e-3)] Nmm,
        [Unit("Ncm", 1.00e-2)] Ncm,
        [Unit("Nm", 1.00e0)] Nm,
        /// <summary>
        /// 1 kipin = 112.98 kNmm in this table's base.
        /// </summary>
        [Unit("kipin", 1.12984800430590e2)] kipin,
        [Unit("kipft", 1.3558176051671e3)] kipft,
        [Unit("lbfin", 1.1298477530152812e-1)] lbfin,
        [Unit("lbfft", 1.3558179483314003e0)] lbfft
    }
}
