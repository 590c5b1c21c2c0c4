using System.Collections.Generic;
using System.Drawing;
using CyveVik.Tool.Wall.Documentation.Library.Services;

namespace CyveVik.Tool.Wall.Documentation.Library.Models
{
    /// <summary>
    /// Everything the wall report is built from: the target file, the license text for the
    /// footer, the header, the units, and the wall with its openings and load combinations. All
    /// lengths and forces are SI values.
    /// </summary>
    public class DocumentationInput
    {
        public DocumentationInput(string fileName, string licenseType)
        {
            FileName = fileName;
            LicenseType = licenseType;
        }

        public string FileName { get; }
        public string LicenseType { get; }
        public Bitmap? PolyLogo { get; set; }
        public DocumentHeader Header { get; set; } = null!;
        public string? ProgramNameVersionText { get; set; }
        public PDFUnitService PDFUnitService { get; set; } = null!;
        public WallGeometryModel WallGeometry { get; set; } = new();
        public IEnumerable<OpeningTableRowModel>? Openings { get; set; }
        public List<LoadCombinationModel> LoadCombinations { get; set; } = new();
        public bool IsAnchorageRelevant { get; set; }
    }
}
