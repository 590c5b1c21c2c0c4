/*
 * Holds the $set payload for a license group. There are no JsonPropertyName attributes, so the
 * keys are Owner, Software, Type and Licenses. Null values are written as JSON null, and Software
 * becomes a JSON array.
 */
using DorteRen.MPLibrary.Enums;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace DorteRen.MPLibrary.Models.InternalModels
{
    internal class LicenseRequestSet
    {
        internal LicenseRequestSet(string owner, IEnumerable<string> software, string type, int? licenses)
        {
            Owner = owner;
            Software = software;
            Type = type;
            Licenses = licenses;
        }
        public string Owner { get; }
        public IEnumerable<string> Software { get; }
        public string Type { get; }
        public int? Licenses { get; }
    }
}
