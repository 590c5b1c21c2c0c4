/*
 * Groups shear fields under one group number with an optional shear limit. The list is what gets
 * serialized, while ShearFieldsArr is a fresh array copy built on every read and left out of JSON.
 */
using CyveVikAPI.COMVisibleInterfaces;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;

namespace CyveVikAPI.Models
{
    [ClassInterface(ClassInterfaceType.None)]
    public class APIShearFieldLimitGroupModel : IAPIShearFieldLimitGroupModel
    {
        public List<APIShearFieldModel> ShearFields { get; set; } = new();
        [JsonIgnore]
        public APIShearFieldModel[] ShearFieldsArr => ShearFields.ToArray();
        public int GroupNo { get; set; }
        /// <summary>
        /// NaN when no limit is given.
        /// </summary>
        public double ShearLimit { get; set; } = double.NaN;
        /// <summary>
        /// Gives "" when there is no limit, otherwise the value formatted in the current culture.
        /// </summary>
        public string ShearLimitString => double.IsNaN(ShearLimit) ? "" : ShearLimit.ToString();
    }
}
