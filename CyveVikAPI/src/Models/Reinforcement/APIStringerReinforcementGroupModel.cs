/*
 * Reinforcement for a group of stringers: a bar count n and a diameter ø. AutoN is a stored flag
 * set apart from n, while AutoØ is derived from ø being NaN. The stringer list is serialized, and
 * StringersArr is a per-read copy left out of JSON.
 */
using CyveVikAPI.COMVisibleInterfaces.Reinforcement;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;

namespace CyveVikAPI.Models.Reinforcement
{
    [ClassInterface(ClassInterfaceType.None)]
    public class APIStringerReinforcementGroupModel : IAPIStringerReinforcementGroupModel
    {
        public int GroupNo { get; set; }
        public bool AutoN { get; set; }
        public int n { get; set; }
        /// <summary>
        /// NaN when the diameter is chosen automatically.
        /// </summary>
        public double ø { get; set; } = double.NaN;
        public bool AutoØ => double.IsNaN(ø);
        public List<APIStringerModel> Stringers { get; set; } = new();
        [JsonIgnore]
        public APIStringerModel[] StringersArr => Stringers.ToArray();
    }
}
