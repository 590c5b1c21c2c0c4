/*
 * Node reaction for one load combination. CalculationResultTypeString has only a getter, so the
 * serializer options leave it out of the file and it is rebuilt from the enum on each read.
 */
using CyveVikAPI.COMVisibleInterfaces;
using CyveVikAPI.Enums;
using System.Runtime.InteropServices;

namespace CyveVikAPI.Models
{
    [ClassInterface(ClassInterfaceType.None)]
    public class APINodeReactionModel : IAPINodeReactionModel
    {
        public string LoadCombinationName { get; set; } = "";
        public double X { get; set; }
        public double Y { get; set; }
        public double FxReaction { get; set; }
        public double FyReaction { get; set; }
        public CalculationResultType CalculationResultType { get; set; }
        public string CalculationResultTypeString => CalculationResultType.ToString();
    }
}
