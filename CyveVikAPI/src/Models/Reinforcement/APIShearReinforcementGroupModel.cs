/*
 * Shear reinforcement settings for one group of shear fields: layer count, and bar diameter and
 * spacing in X and Y. Each Auto flag is read off its value rather than stored, so there is no
 * second field to keep in step.
 */
using CyveVikAPI.COMVisibleInterfaces.Reinforcement;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;

namespace CyveVikAPI.Models.Reinforcement
{
    /// <summary>
    /// Diameters and spacings are NaN when they are chosen automatically.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class APIShearReinforcementGroupModel : IAPIShearReinforcementGroupModel
    {
        public List<APIShearFieldModel> ShearFields { get; set; } = new();
        [JsonIgnore]
        public APIShearFieldModel[] ShearFieldsArr => ShearFields.ToArray();
        public int GroupNo { get; set; }
        public int nLayers { get; set; }
        /// <summary>
        /// Any real value, even 0, turns AutoØX off; only NaN keeps it automatic.
        /// </summary>
        public double øX { get; set; } = double.NaN;
        public bool AutoØX => double.IsNaN(øX);
        public double øY { get; set; } = double.NaN;
        public bool AutoØY => double.IsNaN(øY);
        public double SpacingX { get; set; } = double.NaN;
        public bool AutoSpacingX => double.IsNaN(SpacingX);
        public double SpacingY { get; set; } = double.NaN;
        public bool AutoSpacingY => double.IsNaN(SpacingY);
    }
}
