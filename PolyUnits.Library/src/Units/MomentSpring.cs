namespace PolyUnits.Library.Units
{
    /// <summary>
    /// The conversion ratio should convert from the selected unit to the SI unit.
    /// </summary>
    public enum MomentSpring
    {
        /// <summary>
        /// Same kNmm-based scale as BendingMoment; kNmm/Rad and Nm/Rad both have ratio 1.
        /// </summary>
        [Unit("kNmm/Rad", 1.00e0)] kNmm_Rad,
        [Unit("kNcm/Rad", 1.00e1)] kNcm_Rad,
        [Unit("kNm/Rad", 1.00e3)] kNm_Rad,
        [Unit("Nmm/Rad", 1.00e-3)] Nmm_Rad,
        [Unit("Ncm/Rad", 1.00e-2)] Ncm_Rad,
        [Unit("Nm/Rad", 1.00e0)] Nm_Rad,
        /// <summary>
        /// Per radian, so these ratios equal their BendingMoment counterparts.
        /// </summary>
        [Unit("kipin/Rad", 1.12984800430590e2)] kipin_Rad,
        [Unit("kipft/Rad", 1.3558176051671e3)] kipft_Rad,
        [Unit("lbfin/Rad", 1.1298477530152812e-1)] lbfin_Rad,
        [Unit("lbfft/Rad", 1.3558179483314003e0)] lbfft_Rad
    }
}
