using CyveVikAPI.Enums;

namespace CyveVikAPI.Models
{
    /// <summary>
    /// Result row of the normal force at both ends of one stringer for one load combination.
    /// </summary>
    public class APIStringerForceModel
    {
        public string LoadCombinationName { get; set; } = "";
        public double X1 { get; set; }
        public double X2 { get; set; }
        public double Y1 { get; set; }
        public double Y2 { get; set; }
        public double N1 { get; set; }
        public double N2 { get; set; }
        public CalculationResultType CalculationResultType { get; set; }
        public string CalculationResultTypeString => CalculationResultType.ToString();
    }
}
