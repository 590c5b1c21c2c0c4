using CyveVikAPI.COMVisibleInterfaces;
using System.Runtime.InteropServices;

namespace CyveVikAPI.Models
{
    /// <summary>
    /// Prescribed reaction of a support for one load combination.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class APICustomReactionModel : IAPICustomReactionModel
    {
        public string LoadCombinationName { get; set; } = "";
        public double F { get; set; }
    }
}
