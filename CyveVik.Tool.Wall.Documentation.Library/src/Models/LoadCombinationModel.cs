using System.Collections.Generic;
using System.Drawing;

namespace CyveVik.Tool.Wall.Documentation.Library.Models
{
    /// <summary>
    /// One load combination of the report: its picture and the rows of its four load tables, with
    /// any reactions already appended after the applied loads.
    /// </summary>
    public class LoadCombinationModel
    {
        public string Name { get; set; } = "";
        public List<PointLoadTableRowModel> PointLoads { get; set; } = new();
        public List<UniformLoadTableRowModel> UniformLoads { get; set; } = new();
        public List<StringerFxLoadTableRowModel> StringerFxLoads { get; set; } = new();
        public List<StringerFyLoadTableRowModel> StringerFyLoads { get; set; } = new();
        public Bitmap? image { get; set; }
    }
}
