/*
 * Describes a support along one stringer by its end points, whether it is fixed, and its list of
 * custom reactions. The list is what JSON holds, and CustomReactionsArr builds a fresh array copy
 * of it on each read.
 */
using CyveVikAPI.COMVisibleInterfaces;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;

namespace CyveVikAPI.Models
{
    /// <summary>
    /// Support along one stringer with its prescribed reactions; changed through SupportGenerator.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class APIStringerSupportModel : IAPIStringerSupportModel
    {
        public double X1 { get; set; }
        public double X2 { get; set; }
        public double Y1 { get; set; }
        public double Y2 { get; set; }
        public bool Fixed { get; set; }
        public List<APICustomReactionModel> CustomReactions { get; set; } = new();
        [JsonIgnore]
        public APICustomReactionModel[] CustomReactionsArr => CustomReactions.ToArray();
    }
}
