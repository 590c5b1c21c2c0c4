// Stand-in for the Mixpanel analytics client: builds event and people messages and posts them as
// JSON to the API host's /track and /engage endpoints.
using System.Collections;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace Mixpanel
{
    /// <summary>
    /// Event properties are the token, the super properties, then the call's own properties, each
    /// under its MixpanelName. People messages take their distinct id from the call, else from the
    /// properties, else from the super properties. Send methods return false instead of throwing.
    /// </summary>
    public class MixpanelClient : IMixpanelClient
    {
        private const string DefaultApiHost = "https://api.mixpanel.com";
        private const int BatchSize = 50;
        private static readonly HttpClient _httpClient = new HttpClient();

        private readonly string _token;
        private readonly MixpanelConfig? _config;
        private readonly object? _superProperties;

        public MixpanelClient(string token, MixpanelConfig? config = null, object? superProperties = null)
        {
            _token = token;
            _config = config;
            _superProperties = superProperties;
        }

        #region Messages
        public MixpanelMessage GetTrackMessage(string @event, object properties) => GetTrackMessage(@event, null!, properties);

        public MixpanelMessage GetTrackMessage(string @event, object distinctId, object properties)
        {
            var props = new Dictionary<string, object?> { ["token"] = _token };
            Merge(props, _superProperties);
            Merge(props, properties);
            if (distinctId != null)
                props["distinct_id"] = ToJsonValue(distinctId);
            props.TryAdd("time", DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            return new MixpanelMessage(MixpanelMessageEndpoint.Track, new Dictionary<string, object?> { ["event"] = @event, ["properties"] = props });
        }

        public MixpanelMessage GetAliasMessage(object alias) => GetAliasMessage(null!, alias);

        public MixpanelMessage GetAliasMessage(object distinctId, object alias) => GetTrackMessage("$create_alias", distinctId, new Dictionary<string, object?> { ["alias"] = alias });

        public MixpanelMessage GetPeopleAddMessage(object properties) => GetPeopleAddMessage(null!, properties);
        public MixpanelMessage GetPeopleAddMessage(object distinctId, object properties) => People("$add", distinctId, properties);
        public MixpanelMessage GetPeopleAppendMessage(object properties) => GetPeopleAppendMessage(null!, properties);
        public MixpanelMessage GetPeopleAppendMessage(object distinctId, object properties) => People("$append", distinctId, properties);
        public MixpanelMessage GetPeopleRemoveMessage(object properties) => GetPeopleRemoveMessage(null!, properties);
        public MixpanelMessage GetPeopleRemoveMessage(object distinctId, object properties) => People("$remove", distinctId, properties);
        public MixpanelMessage GetPeopleSetMessage(object properties) => GetPeopleSetMessage(null!, properties);
        public MixpanelMessage GetPeopleSetMessage(object distinctId, object properties) => People("$set", distinctId, properties);
        public MixpanelMessage GetPeopleSetOnceMessage(object properties) => GetPeopleSetOnceMessage(null!, properties);
        public MixpanelMessage GetPeopleSetOnceMessage(object distinctId, object properties) => People("$set_once", distinctId, properties);
        public MixpanelMessage GetPeopleUnionMessage(object properties) => GetPeopleUnionMessage(null!, properties);
        public MixpanelMessage GetPeopleUnionMessage(object distinctId, object properties) => People("$union", distinctId, properties);
        public MixpanelMessage GetPeopleUnsetMessage(IEnumerable<string> propertyNames) => GetPeopleUnsetMessage(null!, propertyNames);
        public MixpanelMessage GetPeopleUnsetMessage(object distinctId, IEnumerable<string> propertyNames) => People("$unset", distinctId, null, propertyNames.ToList());

        public MixpanelMessage GetPeopleDeleteMessage(bool ignoreAlias = false) => GetPeopleDeleteMessage(null!, ignoreAlias);

        public MixpanelMessage GetPeopleDeleteMessage(object distinctId, bool ignoreAlias = false)
        {
            var message = People("$delete", distinctId, null, "");
            if (ignoreAlias)
                message.Data["$ignore_alias"] = true;
            return message;
        }

        public MixpanelMessage GetPeopleTrackChargeMessage(decimal amount) => GetPeopleTrackChargeMessage(null!, amount, DateTime.UtcNow);
        public MixpanelMessage GetPeopleTrackChargeMessage(object distinctId, decimal amount) => GetPeopleTrackChargeMessage(distinctId, amount, DateTime.UtcNow);
        public MixpanelMessage GetPeopleTrackChargeMessage(decimal amount, DateTime time) => GetPeopleTrackChargeMessage(null!, amount, time);

        public MixpanelMessage GetPeopleTrackChargeMessage(object distinctId, decimal amount, DateTime time)
        {
            var transaction = new Dictionary<string, object?> { ["$time"] = ToJsonValue(time), ["$amount"] = amount };
            return People("$append", distinctId, null, new Dictionary<string, object?> { ["$transactions"] = transaction });
        }

        /// <summary>
        /// The operation's value is the properties without distinct_id, or the given value.
        /// </summary>
        private MixpanelMessage People(string operation, object? distinctId, object? properties, object? value = null)
        {
            var props = new Dictionary<string, object?>();
            Merge(props, properties);
            var id = distinctId != null ? ToJsonValue(distinctId) : props.GetValueOrDefault("distinct_id") ?? SuperDistinctId();
            if (id == null)
                throw new InvalidOperationException("A people message needs a distinct id.");
            props.Remove("distinct_id");
            return new MixpanelMessage(MixpanelMessageEndpoint.Engage, new Dictionary<string, object?>
            {
                ["$token"] = _token,
                ["$distinct_id"] = id,
                [operation] = value ?? props,
            });
        }

        private object? SuperDistinctId()
        {
            var super = new Dictionary<string, object?>();
            Merge(super, _superProperties);
            return super.GetValueOrDefault("distinct_id");
        }

        /// <summary>
        /// Adds a dictionary's entries, or an object's public properties under their MixpanelName;
        /// null values are left out.
        /// </summary>
        private static void Merge(IDictionary<string, object?> target, object? source)
        {
            if (source == null)
                return;

            if (source is IDictionary dictionary)
            {
                foreach (DictionaryEntry entry in dictionary)
                {
                    if (entry.Value != null)
                        target[entry.Key.ToString()!] = ToJsonValue(entry.Value);
                }
                return;
            }

            foreach (var property in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0)
                    continue;
                var value = property.GetValue(source);
                if (value == null)
                    continue;
                var name = property.GetCustomAttribute<MixpanelNameAttribute>()?.Name ?? property.Name;
                target[name] = ToJsonValue(value);
            }
        }

        /// <summary>
        /// Durations become seconds, dates ISO text in UTC, enums and ids text; lists and
        /// dictionaries are converted item by item.
        /// </summary>
        private static object? ToJsonValue(object? value)
        {
            switch (value)
            {
                case null:
                case string:
                case bool:
                case decimal:
                    return value;
                case TimeSpan timeSpan:
                    return timeSpan.TotalSeconds;
                case DateTime dateTime:
                    return dateTime.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss");
                case DateTimeOffset dateTimeOffset:
                    return dateTimeOffset.UtcDateTime.ToString("yyyy-MM-ddTHH:mm:ss");
                case Enum or Guid or char:
                    return value.ToString();
                case IDictionary:
                    var dictionary = new Dictionary<string, object?>();
                    Merge(dictionary, value);
                    return dictionary;
                case IEnumerable enumerable:
                    return enumerable.Cast<object?>().Select(ToJsonValue).ToList();
            }

            return value.GetType().IsPrimitive ? value : value.ToString();
        }
        #endregion

        #region Sending
        public Task<bool> TrackAsync(string @event, object properties, CancellationToken cancellationToken = default) => SendAsync(() => GetTrackMessage(@event, properties), cancellationToken);
        public Task<bool> TrackAsync(string @event, object distinctId, object properties, CancellationToken cancellationToken = default) => SendAsync(() => GetTrackMessage(@event, distinctId, properties), cancellationToken);
        public Task<bool> AliasAsync(object alias, CancellationToken cancellationToken = default) => SendAsync(() => GetAliasMessage(alias), cancellationToken);
        public Task<bool> AliasAsync(object distinctId, object alias, CancellationToken cancellationToken = default) => SendAsync(() => GetAliasMessage(distinctId, alias), cancellationToken);
        public Task<bool> PeopleAddAsync(object properties, CancellationToken cancellationToken = default) => SendAsync(() => GetPeopleAddMessage(properties), cancellationToken);
        public Task<bool> PeopleAddAsync(object distinctId, object properties, CancellationToken cancellationToken = default) => SendAsync(() => GetPeopleAddMessage(distinctId, properties), cancellationToken);
        public Task<bool> PeopleAppendAsync(object properties, CancellationToken cancellationToken = default) => SendAsync(() => GetPeopleAppendMessage(properties), cancellationToken);
        public Task<bool> PeopleAppendAsync(object distinctId, object properties, CancellationToken cancellationToken = default) => SendAsync(() => GetPeopleAppendMessage(distinctId, properties), cancellationToken);
        public Task<bool> PeopleDeleteAsync(bool ignoreAlias = false, CancellationToken cancellationToken = default) => SendAsync(() => GetPeopleDeleteMessage(ignoreAlias), cancellationToken);
        public Task<bool> PeopleDeleteAsync(object distinctId, bool ignoreAlias = false, CancellationToken cancellationToken = default) => SendAsync(() => GetPeopleDeleteMessage(distinctId, ignoreAlias), cancellationToken);
        public Task<bool> PeopleRemoveAsync(object properties, CancellationToken cancellationToken = default) => SendAsync(() => GetPeopleRemoveMessage(properties), cancellationToken);
        public Task<bool> PeopleRemoveAsync(object distinctId, object properties, CancellationToken cancellationToken = default) => SendAsync(() => GetPeopleRemoveMessage(distinctId, properties), cancellationToken);
        public Task<bool> PeopleSetAsync(object properties, CancellationToken cancellationToken = default) => SendAsync(() => GetPeopleSetMessage(properties), cancellationToken);
        public Task<bool> PeopleSetAsync(object distinctId, object properties, CancellationToken cancellationToken = default) => SendAsync(() => GetPeopleSetMessage(distinctId, properties), cancellationToken);
        public Task<bool> PeopleSetOnceAsync(object properties, CancellationToken cancellationToken = default) => SendAsync(() => GetPeopleSetOnceMessage(properties), cancellationToken);
        public Task<bool> PeopleSetOnceAsync(object distinctId, object properties, CancellationToken cancellationToken = default) => SendAsync(() => GetPeopleSetOnceMessage(distinctId, properties), cancellationToken);
        public Task<bool> PeopleTrackChargeAsync(decimal amount, CancellationToken cancellationToken = default) => SendAsync(() => GetPeopleTrackChargeMessage(amount), cancellationToken);
        public Task<bool> PeopleTrackChargeAsync(object distinctId, decimal amount, CancellationToken cancellationToken = default) => SendAsync(() => GetPeopleTrackChargeMessage(distinctId, amount), cancellationToken);
        public Task<bool> PeopleTrackChargeAsync(decimal amount, DateTime time, CancellationToken cancellationToken = default) => SendAsync(() => GetPeopleTrackChargeMessage(amount, time), cancellationToken);
        public Task<bool> PeopleTrackChargeAsync(object distinctId, decimal amount, DateTime time, CancellationToken cancellationToken = default) => SendAsync(() => GetPeopleTrackChargeMessage(distinctId, amount, time), cancellationToken);
        public Task<bool> PeopleUnionAsync(object properties, CancellationToken cancellationToken = default) => SendAsync(() => GetPeopleUnionMessage(properties), cancellationToken);
        public Task<bool> PeopleUnionAsync(object distinctId, object properties, CancellationToken cancellationToken = default) => SendAsync(() => GetPeopleUnionMessage(distinctId, properties), cancellationToken);
        public Task<bool> PeopleUnsetAsync(IEnumerable<string> propertyNames, CancellationToken cancellationToken = default) => SendAsync(() => GetPeopleUnsetMessage(propertyNames), cancellationToken);
        public Task<bool> PeopleUnsetAsync(object distinctId, IEnumerable<string> propertyNames, CancellationToken cancellationToken = default) => SendAsync(() => GetPeopleUnsetMessage(distinctId, propertyNames), cancellationToken);

        /// <summary>
        /// Posts the messages in batches of fifty per endpoint.
        /// </summary>
        public async Task<SendResult> SendAsync(IEnumerable<MixpanelMessage> messages, CancellationToken cancellationToken = default)
        {
            var sent = new List<ReadOnlyCollection<MixpanelMessage>>();
            var failed = new List<ReadOnlyCollection<MixpanelMessage>>();
            foreach (var batch in Batches(messages))
            {
                var ok = await SendJsonAsync(batch[0].Endpoint, Serialize(batch.Select(m => m.Data)), cancellationToken);
                (ok ? sent : failed).Add(batch.AsReadOnly());
            }

            return new SendResult { Success = failed.Count == 0, SentBatches = sent.AsReadOnly(), FailedBatches = failed.AsReadOnly() };
        }

        /// <summary>
        /// Posts the JSON text as it stands; true when the server answers with a success status.
        /// </summary>
        public async Task<bool> SendJsonAsync(MixpanelMessageEndpoint endpoint, string messageJson, CancellationToken cancellationToken = default)
        {
            try
            {
                using var content = new StringContent(messageJson, Encoding.UTF8, "application/json");
                using var response = await _httpClient.PostAsync(Url(endpoint), content, cancellationToken);
                return response.IsSuccessStatusCode;
            }
            catch (Exception) when (!cancellationToken.IsCancellationRequested)
            {
                return false;
            }
        }

        private async Task<bool> SendAsync(Func<MixpanelMessage> build, CancellationToken cancellationToken)
        {
            MixpanelMessage message;
            try
            {
                message = build();
            }
            catch (Exception)
            {
                return false;
            }

            return await SendJsonAsync(message.Endpoint, Serialize(new[] { message.Data }), cancellationToken);
        }

        private string Url(MixpanelMessageEndpoint endpoint)
        {
            var host = (_config?.ApiHost ?? MixpanelConfig.Global.ApiHost ?? DefaultApiHost).TrimEnd('/');
            var path = endpoint == MixpanelMessageEndpoint.Track ? "/track" : "/engage";
            var ip = (_config?.IpAddressHandling ?? MixpanelConfig.Global.IpAddressHandling) == MixpanelIpAddressHandling.UseRequestIp ? "?ip=1" : "";
            return host + path + ip;
        }

        private static IEnumerable<List<MixpanelMessage>> Batches(IEnumerable<MixpanelMessage> messages) =>
            messages.GroupBy(m => m.Endpoint).SelectMany(g => g.Chunk(BatchSize)).Select(c => c.ToList());

        private static string Serialize(object value) => JsonSerializer.Serialize(value);
        #endregion

        #region Tests (build without sending)
        public MixpanelMessageTest TrackTest(string @event, object properties) => Test(() => GetTrackMessage(@event, properties));
        public MixpanelMessageTest TrackTest(string @event, object distinctId, object properties) => Test(() => GetTrackMessage(@event, distinctId, properties));
        public MixpanelMessageTest AliasTest(object alias) => Test(() => GetAliasMessage(alias));
        public MixpanelMessageTest AliasTest(object distinctId, object alias) => Test(() => GetAliasMessage(distinctId, alias));
        public MixpanelMessageTest PeopleAddTest(object properties) => Test(() => GetPeopleAddMessage(properties));
        public MixpanelMessageTest PeopleAddTest(object distinctId, object properties) => Test(() => GetPeopleAddMessage(distinctId, properties));
        public MixpanelMessageTest PeopleAppendTest(object properties) => Test(() => GetPeopleAppendMessage(properties));
        public MixpanelMessageTest PeopleAppendTest(object distinctId, object properties) => Test(() => GetPeopleAppendMessage(distinctId, properties));
        public MixpanelMessageTest PeopleDeleteTest(bool ignoreAlias = false) => Test(() => GetPeopleDeleteMessage(ignoreAlias));
        public MixpanelMessageTest PeopleDeleteTest(object distinctId, bool ignoreAlias = false) => Test(() => GetPeopleDeleteMessage(distinctId, ignoreAlias));
        public MixpanelMessageTest PeopleRemoveTest(object properties) => Test(() => GetPeopleRemoveMessage(properties));
        public MixpanelMessageTest PeopleRemoveTest(object distinctId, object properties) => Test(() => GetPeopleRemoveMessage(distinctId, properties));
        public MixpanelMessageTest PeopleSetTest(object properties) => Test(() => GetPeopleSetMessage(properties));
        public MixpanelMessageTest PeopleSetTest(object distinctId, object properties) => Test(() => GetPeopleSetMessage(distinctId, properties));
        public MixpanelMessageTest PeopleSetOnceTest(object properties) => Test(() => GetPeopleSetOnceMessage(properties));
        public MixpanelMessageTest PeopleSetOnceTest(object distinctId, object properties) => Test(() => GetPeopleSetOnceMessage(distinctId, properties));
        public MixpanelMessageTest PeopleTrackChargeTest(decimal amount) => Test(() => GetPeopleTrackChargeMessage(amount));
        public MixpanelMessageTest PeopleTrackChargeTest(object distinctId, decimal amount) => Test(() => GetPeopleTrackChargeMessage(distinctId, amount));
        public MixpanelMessageTest PeopleTrackChargeTest(decimal amount, DateTime time) => Test(() => GetPeopleTrackChargeMessage(amount, time));
        public MixpanelMessageTest PeopleTrackChargeTest(object distinctId, decimal amount, DateTime time) => Test(() => GetPeopleTrackChargeMessage(distinctId, amount, time));
        public MixpanelMessageTest PeopleUnionTest(object properties) => Test(() => GetPeopleUnionMessage(properties));
        public MixpanelMessageTest PeopleUnionTest(object distinctId, object properties) => Test(() => GetPeopleUnionMessage(distinctId, properties));
        public MixpanelMessageTest PeopleUnsetTest(IEnumerable<string> propertyNames) => Test(() => GetPeopleUnsetMessage(propertyNames));
        public MixpanelMessageTest PeopleUnsetTest(object distinctId, IEnumerable<string> propertyNames) => Test(() => GetPeopleUnsetMessage(distinctId, propertyNames));

        public ReadOnlyCollection<MixpanelBatchMessageTest> SendTest(IEnumerable<MixpanelMessage> messages)
        {
            return Batches(messages).Select(batch => new MixpanelBatchMessageTest
            {
                Endpoint = batch[0].Endpoint,
                Data = batch.Select(m => m.Data).ToList(),
                Json = Serialize(batch.Select(m => m.Data)),
            }).ToList().AsReadOnly();
        }

        private static MixpanelMessageTest Test(Func<MixpanelMessage> build)
        {
            try
            {
                var message = build();
                return new MixpanelMessageTest { Data = message.Data, Json = Serialize(message.Data) };
            }
            catch (Exception ex)
            {
                return new MixpanelMessageTest { Exception = ex };
            }
        }
        #endregion
    }
}
