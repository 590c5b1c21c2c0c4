// Stand-in for the Mixpanel analytics client: the members the wrapping client passes through.
using System.Collections.ObjectModel;

namespace Mixpanel
{
    public interface IMixpanelClient
    {
        Task<bool> AliasAsync(object alias, CancellationToken cancellationToken = default);
        Task<bool> AliasAsync(object distinctId, object alias, CancellationToken cancellationToken = default);
        MixpanelMessageTest AliasTest(object alias);
        MixpanelMessageTest AliasTest(object distinctId, object alias);
        MixpanelMessage GetAliasMessage(object alias);
        MixpanelMessage GetAliasMessage(object distinctId, object alias);
        MixpanelMessage GetPeopleAddMessage(object properties);
        MixpanelMessage GetPeopleAddMessage(object distinctId, object properties);
        MixpanelMessage GetPeopleAppendMessage(object properties);
        MixpanelMessage GetPeopleAppendMessage(object distinctId, object properties);
        MixpanelMessage GetPeopleDeleteMessage(bool ignoreAlias = false);
        MixpanelMessage GetPeopleDeleteMessage(object distinctId, bool ignoreAlias = false);
        MixpanelMessage GetPeopleRemoveMessage(object properties);
        MixpanelMessage GetPeopleRemoveMessage(object distinctId, object properties);
        MixpanelMessage GetPeopleSetMessage(object properties);
        MixpanelMessage GetPeopleSetMessage(object distinctId, object properties);
        MixpanelMessage GetPeopleSetOnceMessage(object properties);
        MixpanelMessage GetPeopleSetOnceMessage(object distinctId, object properties);
        MixpanelMessage GetPeopleTrackChargeMessage(decimal amount);
        MixpanelMessage GetPeopleTrackChargeMessage(object distinctId, decimal amount);
        MixpanelMessage GetPeopleTrackChargeMessage(decimal amount, DateTime time);
        MixpanelMessage GetPeopleTrackChargeMessage(object distinctId, decimal amount, DateTime time);
        MixpanelMessage GetPeopleUnionMessage(object properties);
        MixpanelMessage GetPeopleUnionMessage(object distinctId, object properties);
        MixpanelMessage GetPeopleUnsetMessage(IEnumerable<string> propertyNames);
        MixpanelMessage GetPeopleUnsetMessage(object distinctId, IEnumerable<string> propertyNames);
        MixpanelMessage GetTrackMessage(string @event, object properties);
        MixpanelMessage GetTrackMessage(string @event, object distinctId, object properties);
        Task<bool> PeopleAddAsync(object properties, CancellationToken cancellationToken = default);
        Task<bool> PeopleAddAsync(object distinctId, object properties, CancellationToken cancellationToken = default);
        MixpanelMessageTest PeopleAddTest(object properties);
        MixpanelMessageTest PeopleAddTest(object distinctId, object properties);
        Task<bool> PeopleAppendAsync(object properties, CancellationToken cancellationToken = default);
        Task<bool> PeopleAppendAsync(object distinctId, object properties, CancellationToken cancellationToken = default);
        MixpanelMessageTest PeopleAppendTest(object properties);
        MixpanelMessageTest PeopleAppendTest(object distinctId, object properties);
        Task<bool> PeopleDeleteAsync(bool ignoreAlias = false, CancellationToken cancellationToken = default);
        Task<bool> PeopleDeleteAsync(object distinctId, bool ignoreAlias = false, CancellationToken cancellationToken = default);
        MixpanelMessageTest PeopleDeleteTest(bool ignoreAlias = false);
        MixpanelMessageTest PeopleDeleteTest(object distinctId, bool ignoreAlias = false);
        Task<bool> PeopleRemoveAsync(object properties, CancellationToken cancellationToken = default);
        Task<bool> PeopleRemoveAsync(object distinctId, object properties, CancellationToken cancellationToken = default);
        MixpanelMessageTest PeopleRemoveTest(object properties);
        MixpanelMessageTest PeopleRemoveTest(object distinctId, object properties);
        Task<bool> PeopleSetAsync(object properties, CancellationToken cancellationToken = default);
        Task<bool> PeopleSetAsync(object distinctId, object properties, CancellationToken cancellationToken = default);
        Task<bool> PeopleSetOnceAsync(object properties, CancellationToken cancellationToken = default);
        Task<bool> PeopleSetOnceAsync(object distinctId, object properties, CancellationToken cancellationToken = default);
        MixpanelMessageTest PeopleSetOnceTest(object properties);
        MixpanelMessageTest PeopleSetOnceTest(object distinctId, object properties);
        MixpanelMessageTest PeopleSetTest(object properties);
        MixpanelMessageTest PeopleSetTest(object distinctId, object properties);
        Task<bool> PeopleTrackChargeAsync(decimal amount, CancellationToken cancellationToken = default);
        Task<bool> PeopleTrackChargeAsync(object distinctId, decimal amount, CancellationToken cancellationToken = default);
        Task<bool> PeopleTrackChargeAsync(decimal amount, DateTime time, CancellationToken cancellationToken = default);
        Task<bool> PeopleTrackChargeAsync(object distinctId, decimal amount, DateTime time, CancellationToken cancellationToken = default);
        MixpanelMessageTest PeopleTrackChargeTest(decimal amount);
        MixpanelMessageTest PeopleTrackChargeTest(object distinctId, decimal amount);
        MixpanelMessageTest PeopleTrackChargeTest(decimal amount, DateTime time);
        MixpanelMessageTest PeopleTrackChargeTest(object distinctId, decimal amount, DateTime time);
        Task<bool> PeopleUnionAsync(object properties, CancellationToken cancellationToken = default);
        Task<bool> PeopleUnionAsync(object distinctId, object properties, CancellationToken cancellationToken = default);
        MixpanelMessageTest PeopleUnionTest(object properties);
        MixpanelMessageTest PeopleUnionTest(object distinctId, object properties);
        Task<bool> PeopleUnsetAsync(IEnumerable<string> propertyNames, CancellationToken cancellationToken = default);
        Task<bool> PeopleUnsetAsync(object distinctId, IEnumerable<string> propertyNames, CancellationToken cancellationToken = default);
        MixpanelMessageTest PeopleUnsetTest(IEnumerable<string> propertyNames);
        MixpanelMessageTest PeopleUnsetTest(object distinctId, IEnumerable<string> propertyNames);
        Task<SendResult> SendAsync(IEnumerable<MixpanelMessage> messages, CancellationToken cancellationToken = default);
        Task<bool> SendJsonAsync(MixpanelMessageEndpoint endpoint, string messageJson, CancellationToken cancellationToken = default);
        ReadOnlyCollection<MixpanelBatchMessageTest> SendTest(IEnumerable<MixpanelMessage> messages);
        Task<bool> TrackAsync(string @event, object properties, CancellationToken cancellationToken = default);
        Task<bool> TrackAsync(string @event, object distinctId, object properties, CancellationToken cancellationToken = default);
        MixpanelMessageTest TrackTest(string @event, object properties);
        MixpanelMessageTest TrackTest(string @event, object distinctId, object properties);
    }
}
