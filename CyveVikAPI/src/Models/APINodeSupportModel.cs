/*
 * A node support that is fixed or free in each direction, with prescribed reactions kept per load
 * combination in separate x and y lists. The lists are written to the file, while the JsonIgnore
 * array views give COM callers copies that can't resize the lists.
 */
using CyveVikAPI.COMVisibleInterfaces;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;

namespace CyveVikAPI.Models
{
    /// <summary>
    /// Node support with its prescribed reactions; changed through SupportGenerator.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class APINodeSupportModel : IAPINodeSupportModel
    {
        public double X { get; set; }
        public double Y { get; set; }
        public bool FxFixed { get; set; }
        public bool FyFixed { get; set; }
        public List<APICustomReactionModel> CustomFxReactions { get; set; } = new();
        public List<APICustomReactionModel> CustomFyReactions { get; set; } = new();
        [JsonIgnore]
        public APICustomReactionModel[] CustomFxReactionsArr => CustomFxReactions.ToArray();
        [JsonIgnore]
        public APICustomReactionModel[] CustomFyReactionsArr => CustomFyReactions.ToArray();
    }
}
