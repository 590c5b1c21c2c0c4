/*
 * Holds the $set payload for a university group; the name is serialized under the key "$name".
 */
using System.Text.Json.Serialization;

namespace DorteRen.MPLibrary.Models.InternalModels
{
    internal class UniversityRequestSet
    {
        internal UniversityRequestSet(string universityName)
        {
            UniversityName = universityName;
        }

        [JsonPropertyName("$name")]
        public string UniversityName { get; }
    }
}
