using CyveVikAPI.Enums;

namespace CyveVikAPI.Models
{
    /// <summary>
    /// Result row of the shear flow in one shear field for one load combination.
    /// </summary>
    public class APIShearFieldResultModel
    {
        public string LoadCombinationName { get; set; } = "";
        public double X1 { get; set; }
        public double X2 { get; set; }
        public double Y1 { get; set; }
        public double Y2 { get; set; }
        public double ShearFlow { get; set; }
        public CalculationResultType CalculationResultType { get; set; }
        public string CalculationResultTypeString => CalculationResultType.ToString();
    }
}
