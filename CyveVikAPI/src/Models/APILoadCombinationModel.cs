/*
 * Groups node and stringer loads under a name that CyveVikModel matches exactly. The two lists are
 * what the file stores, while the JsonIgnore array views give COM callers copies of those lists.
 */
using CyveVikAPI.COMVisibleInterfaces;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;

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
        [JsonIgnore]
        public APINodeLoadModel[] NodeLoadsArr => NodeLoads.ToArray();
        [JsonIgnore]
        public APIStringerLoadModel[] StringerLoadsArr => StringerLoads.ToArray();
    }
}
