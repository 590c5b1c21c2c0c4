/*
 * Holds the $set payload for a company group; the name is serialized under the key "$name".
 */
using System.Text.Json.Serialization;

namespace DorteRen.MPLibrary.Models.InternalModels
{
    internal class CompanyRequestSet
    {
        internal CompanyRequestSet(string companyName)
        {
            CompanyName = companyName;
        }

        [JsonPropertyName("$name")]
        public string CompanyName { get; }
    }
}
