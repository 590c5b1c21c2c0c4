/*
 * The licence tiers the program knows, each with what it allows. Only the three static instances
 * exist, so tiers are compared by reference. Starter may calculate but not export to CyveVik; Pro
 * and Student may do both, and a Student drawing carries a watermark.
 */
namespace CyveVik.Tool.Wall.DesktopUI.Enums
{
    public class License
    {
        public static License Starter { get; } = new("Starter", false, "");
        public static License Pro { get; } = new("Pro", true, "");
        public static License Student { get; } = new("Student", true, "Student license");

        private readonly bool _exportToCyveVik;
        private readonly string _watermarkText;

        private License(string name, bool exportToCyveVik, string watermarkText)
        {
            Name = name;
            _exportToCyveVik = exportToCyveVik;
            _watermarkText = watermarkText;
        }

        public string Name { get; }

        public bool IsAllowedToCalculate()
        {
            return true;
        }

        public bool IsAllowedToExportToCyveVik()
        {
            return _exportToCyveVik;
        }

        public bool ShowWatermark()
        {
            return _watermarkText.Length > 0;
        }

        /// <summary>
        /// Empty for a licence that shows no watermark.
        /// </summary>
        public string WatermarkText()
        {
            return _watermarkText;
        }
    }
}
