using CyveVikAPI.COMVisibleInterfaces;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace CyveVikAPI.Models
{
    /// <summary>
    /// Load combination with the node and stringer loads added to it.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class APILoadCombinationModel : IAPILoadCombinationModel
    {
        public string Name { get; set; } = "";
        public List<APINodeLoadModel> NodeLoads { get; set; } = new();
        public List<APIStringerLoadModel> StringerLoads { get; set; } = new();
        public APINodeLoadModel[] NodeLoadsArr => NodeLoads.ToArray();
        public APIStringerLoadModel[] StringerLoadsArr => StringerLoads.ToArray();
    }
}
