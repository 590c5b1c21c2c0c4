// Stand-in for the Exceptionless error-report client: the event that is sent.
using Exceptionless.Models.Data;

namespace Exceptionless.Models
{
    public class Event
    {
        public static class KnownTypes
        {
            public const string Error = "error";
        }

        public string? Type { get; set; }
        public string? Message { get; set; }
        public Dictionary<string, object?> Data { get; } = new();

        public void SetUserIdentity(UserInfo userInfo)
        {
            Data["@user"] = userInfo;
        }

        /// <summary>
        /// Stores the object unchanged, unlike Exceptionless, which first serializes it to JSON
        /// with a depth limit.
        /// </summary>
        public void AddObject(object data, string name)
        {
            Data[name] = data;
        }

        public void SetVersion(string version)
        {
            Data["@version"] = version;
        }
    }
}
