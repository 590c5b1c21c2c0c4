using CyveVikAPI.Enums;

namespace CyveVikAPI.Models
{
    /// <summary>
    /// Result row of one stringer support reaction for one load combination.
    /// </summary>
    public class APIStringerReactionModel
    {
        public string LoadCombinationName { get; set; } = "";
        public double X1 { get; set; }
        public double X2 { get; set; }
        public double Y1 { get; set; }
        public double Y2 { get; set; }
        public double Reaction { get; set; }
        public CalculationResultType CalculationResultType { get; set; }
        public string CalculationResultTypeString => CalculationResultType.ToString();
    }
}
