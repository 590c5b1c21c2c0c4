using PolyUnits.Library;
using PolyUnits.Library.Units;

namespace CyveVik.Tool.Wall.Documentation.Library.Services
{
    /// <summary>
    /// The unit converters the report formats its values with, the same ones the program's input
    /// tables use, so each column shows the unit the user works in.
    /// </summary>
    public class PDFUnitService
    {
        public UnitConverter<Length> AxesConverter { get; set; } = null!;
        public UnitConverter<Length> StringersOffsetConverter { get; set; } = null!;
        public UnitConverter<Force> ForceConverter { get; set; } = null!;
        public UnitConverter<ForcePerUnitLength> DistributedForceConverter { get; set; } = null!;
    }
}
