namespace CyveVikAPI.Models
{
    /// <summary>
    /// Opening between the stringer lines X1, X2, Y1 and Y2.
    /// </summary>
    public class APIOpeningModel
    {
        public double X1 { get; set; }
        public double X2 { get; set; }
        public double Y1 { get; set; }
        public double Y2 { get; set; }
        public bool IsFictitious { get; set; }
    }
}
