namespace CyveVikAPI.Models
{
    /// <summary>
    /// Load on the stringer between (X1, Y1) and (X2, Y2).
    /// </summary>
    public class APIStringerLoadModel
    {
        public double X1 { get; set; }
        public double X2 { get; set; }
        public double Y1 { get; set; }
        public double Y2 { get; set; }
        public double F { get; set; }
    }
}
