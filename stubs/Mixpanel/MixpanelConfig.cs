// Stand-in for the Mixpanel analytics client: its settings, the attribute that names a property
// in a message, and the message types.
using System.Collections.ObjectModel;

namespace Mixpanel
{
    /// <summary>
    /// A client's own config wins; what it leaves null comes from Global, read at send time.
    /// </summary>
    public class MixpanelConfig
    {
        public static MixpanelConfig Global { get; } = new MixpanelConfig();

        public MixpanelIpAddressHandling? IpAddressHandling { get; set; }

        /// <summary>The host that /track and /engage are posted to.</summary>
        public string? ApiHost { get; set; }
    }

    /// <summary>
    /// Whether the server takes the sender's location from the request's IP (the ip query value).
    /// </summary>
    public enum MixpanelIpAddressHandling
    {
        UseRequestIp
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class MixpanelNameAttribute : Attribute
    {
        public MixpanelNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public enum MixpanelMessageEndpoint
    {
        Track,
        Engage
    }

    public class MixpanelMessage
    {
        public MixpanelMessage(MixpanelMessageEndpoint endpoint, IDictionary<string, object?> data)
        {
            Endpoint = endpoint;
            Data = data;
        }

        public MixpanelMessageEndpoint Endpoint { get; }
        public IDictionary<string, object?> Data { get; }
    }

    /// <summary>A message built but not sent: its data and JSON, or why it could not be built.</summary>
    public class MixpanelMessageTest
    {
        public IDictionary<string, object?>? Data { get; init; }
        public string? Json { get; init; }
        public Exception? Exception { get; init; }
    }

    public class MixpanelBatchMessageTest
    {
        public MixpanelMessageEndpoint Endpoint { get; init; }
        public IList<IDictionary<string, object?>> Data { get; init; } = new List<IDictionary<string, object?>>();
        public string Json { get; init; } = "";
    }

    public class SendResult
    {
        public bool Success { get; init; }
        public ReadOnlyCollection<ReadOnlyCollection<MixpanelMessage>> SentBatches { get; init; } = new(new List<ReadOnlyCollection<MixpanelMessage>>());
        public ReadOnlyCollection<ReadOnlyCollection<MixpanelMessage>> FailedBatches { get; init; } = new(new List<ReadOnlyCollection<MixpanelMessage>>());
    }
}
