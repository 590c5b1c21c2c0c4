/*
 * Body of one group-set request: token, group key, group id and the properties to set. The
 * constructor rejects a null token, key or id, while Set may be null. ToJson serializes the
 * request in declaration order.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace DorteRen.MPLibrary.Models.InternalModels
{
    internal class GroupRequest
    {
        internal GroupRequest(string token, string groupKey, string groupId, object set)
        {
            Token = token ?? throw new ArgumentNullException(nameof(token));
            GroupKey = groupKey ?? throw new ArgumentNullException(nameof(groupKey));
            GroupId = groupId ?? throw new ArgumentNullException(nameof(groupId));
            Set = set;
        }

        [JsonPropertyName("$token")] public string Token { get; }

        [JsonPropertyName("$group_id")] public string GroupId { get; }

        [JsonPropertyName("$group_key")] public string GroupKey { get; }

        [JsonPropertyName("$set")] public object Set { get; }

        /// <summary>
        /// Wraps this single request in a one-element array, so the text is a JSON array. Set is
        /// declared as object and is written using its runtime type, which is what lets the $name
        /// attributes of the set classes take effect.
        /// </summary>
        internal string ToJson() => JsonSerializer.Serialize(new GroupRequest[] { this }, new JsonSerializerOptions { WriteIndented = true });
    }
}
