namespace CyveVikAPI.Models
{
    /// <summary>
    /// Shear field given by its corner coordinates.
    /// </summary>
    public class APIShearFieldModel
    {
        public double X1 { get; set; }
        public double X2 { get; set; }
        public double Y1 { get; set; }
        public double Y2 { get; set; }
    }
}
