using CyveVikAPI.Enums;

namespace CyveVikAPI.Models
{
    /// <summary>
    /// Stringer between (X1, Y1) and (X2, Y2); the model lists only those that are not active.
    /// </summary>
    public class APIStringerModel
    {
        public double X1 { get; set; }
        public double X2 { get; set; }
        public double Y1 { get; set; }
        public double Y2 { get; set; }
        public StringerType StringerType { get; set; }
    }
}
