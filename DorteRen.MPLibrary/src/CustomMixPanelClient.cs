/*
 * Wraps the Mixpanel library client. Each IMixpanelClient member shown is forwarded to one inner
 * MixpanelClient, and three group-profile methods go around it. Those methods turn a company,
 * university or license profile into a GroupRequest keyed by company_id, university_id or
 * license_id. A shared private method then serializes that request and posts it with RestSharp to
 * Mixpanel's EU groups URL. The token is held twice: inside the inner client for forwarded calls,
 * and in a field so group requests can carry it in their JSON body. Exceptions from the group post
 * are swallowed, while forwarded calls return whatever the library returns.
 */
using Mixpanel;
using DorteRen.MPLibrary.Models;
using DorteRen.MPLibrary.Models.InternalModels;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace DorteRen.MPLibrary
{
    /// <summary>
    /// The internal constructor means only code in this assembly creates instances; TrackingService
    /// builds one per service. Both fields are readonly, so one instance keeps one token and one
    /// inner client for its whole lifetime.
    /// </summary>
    public class CustomMixPanelClient : IMixpanelClient
    {
        /// <summary>
        /// Inner client that does the real work for every forwarded member; it receives the token,
        /// config and super properties given to the constructor.
        /// </summary>
        private readonly MixpanelClient _client;

        /// <summary>
        /// Kept separately because group requests are built here rather than by _client. A null
        /// token is not checked at construction; it surfaces later as an ArgumentNullException from
        /// GroupRequest when a group method runs.
        /// </summary>
        private readonly string _token;
        /// <summary>
        /// config and superProperties may both be null and are handed to MixpanelClient unchanged,
        /// so how nulls are resolved is up to the library. TrackingService passes a null config and
        /// its SuperProperties object.
        /// </summary>
        internal CustomMixPanelClient(string token, MixpanelConfig config = null, object superProperties = null)
        {
            _token = token;
            _client = new MixpanelClient(token, config, superProperties);
        }

        /// <summary>
        /// Example: Id "c1" and Name "N" yield the body [{"$token": token, "$group_id": "c1",
        /// "$group_key": "company_id", "$set": {"$name": "N"}}]. A null profile throws
        /// NullReferenceException here, before the try in SetGroupPropertiesAsync, and it surfaces
        /// when the returned task is awaited.
        /// </summary>
        public async Task SetCompanyPropertiesAsync(CompanyProfile companyProfile)
        {
            var groupRequest = new GroupRequest(_token, "company_id", companyProfile.Id, new CompanyRequestSet(companyProfile.Name));
            await this.SetGroupPropertiesAsync(groupRequest);
        }

        /// <summary>
        /// Same flow as the company method, with the key university_id. UniversityProfile already
        /// refuses a null Id, so GroupRequest's id check cannot fire from this path.
        /// </summary>
        public async Task SetUniversityPropertiesAsync(UniversityProfile universityProfile)
        {
            var groupRequest = new GroupRequest(_token, "university_id", universityProfile.Id, new UniversityRequestSet(universityProfile.Name));
            await this.SetGroupPropertiesAsync(groupRequest);
        }

        /// <summary>
        /// LicenseProfile, unlike the other two profiles, accepts a null Id. A missing id therefore
        /// throws ArgumentNullException from the GroupRequest constructor, outside the try, and
        /// faults the returned task.
        /// </summary>
        public async Task SetLicensePropertiesAsync(LicenseProfile licenseProfile)
        {
            // Type is a nullable LicenseType and ToString is called on it directly. A set value
            // gives its member name, such as "DeviceLicense"; a null Type does not throw and gives
            // an empty string.
            var groupRequest = new GroupRequest(_token, "license_id", licenseProfile.Id, new LicenseRequestSet(licenseProfile.Owner, licenseProfile.Software, licenseProfile.Type.ToString(), licenseProfile.Licenses));
            await this.SetGroupPropertiesAsync(groupRequest);
        }

        #region Private methods
        /// <summary>
        /// Shared sender for the three group methods. It builds a fresh RestSharp client for the EU
        /// groups URL, posts the one-element JSON array from ToJson and awaits the post. The caller
        /// gets no status or result back.
        /// </summary>
        private async Task SetGroupPropertiesAsync(GroupRequest groupRequest)
        {
            // Everything from building the options to the post sits inside this try. The empty
            // catch discards any exception raised along the way, so the returned task completes
            // successfully and nothing is logged.
            try
            {
                var options = new RestClientOptions($"https://api-eu.mixpanel.com/groups?ip=0#group-set");
                // A new RestClient is built for every call and disposed after it, so nothing is
                // shared between requests.
                using var client = new RestClient(options);
                // Empty resource, so the request goes to the base URL from options unchanged.
                var request = new RestRequest("");
                // Only the Accept header is set by hand; the JSON body call below supplies the
                // content type.
                request.AddHeader("accept", "text/plain");
                // The body is the text from ToJson, a JSON array that holds this one request.
                request.AddJsonBody(groupRequest.ToJson());
                // The response is not inspected; only a thrown exception changes the flow, and the
                // catch below absorbs it.
                await client.PostAsync(request);
            }
            catch 
            {

            }
        }
        #endregion


        /// <summary>
        /// From here on, each member forwards its arguments, cancellation token included, to the
        /// same-named _client member and returns that result untouched. Return values, exceptions
        /// and cancellation therefore behave as the library defines them.
        /// </summary>
        public Task<bool> AliasAsync(object alias, CancellationToken cancellationToken = default)
        {
            return _client.AliasAsync(alias, cancellationToken);
        }

        /// <summary>
        /// Overloads that take a distinctId pass it explicitly, as do all such pairs below. The
        /// ones without it leave the id to _client, which holds the super properties whose UserId
        /// is named distinct_id.
        /// </summary>
        public Task<bool> AliasAsync(object distinctId, object alias, CancellationToken cancellationToken = default)
        {
            return _client.AliasAsync(distinctId, alias, cancellationToken);
        }

        /// <summary>
        /// Test variants forward to the matching _client Test method; nothing is added or checked
        /// here.
        /// </summary>
        public MixpanelMessageTest AliasTest(object alias)
        {
            return _client.AliasTest(alias);
        }

        public MixpanelMessageTest AliasTest(object distinctId, object alias)
        {
            return _client.AliasTest(distinctId, alias);
        }

        /// <summary>
        /// The MixpanelMessage values from the Get...Message members are the type that SendAsync
        /// and SendTest below accept.
        /// </summary>
        public MixpanelMessage GetAliasMessage(object alias)
        {
            return _client.GetAliasMessage(alias);
        }

        public MixpanelMessage GetAliasMessage(object distinctId, object alias)
        {
            return _client.GetAliasMessage(distinctId, alias);
        }

        public MixpanelMessage GetPeopleAddMessage(object properties)
        {
            return _client.GetPeopleAddMessage(properties);
        }

        public MixpanelMessage GetPeopleAddMessage(object distinctId, object properties)
        {
            return _client.GetPeopleAddMessage(distinctId, properties);
        }

        public MixpanelMessage GetPeopleAppendMessage(object properties)
        {
            return _client.GetPeopleAppendMessage(properties);
        }

        public MixpanelMessage GetPeopleAppendMessage(object distinctId, object properties)
        {
            return _client.GetPeopleAppendMessage(distinctId, properties);
        }

        /// <summary>
        /// ignoreAlias defaults to false on this wrapper, so calls that omit it pass false to
        /// _client.
        /// </summary>
        public MixpanelMessage GetPeopleDeleteMessage(bool ignoreAlias = false)
        {
            return _client.GetPeopleDeleteMessage(ignoreAlias);
        }

        public MixpanelMessage GetPeopleDeleteMessage(object distinctId, bool ignoreAlias = false)
        {
            return _client.GetPeopleDeleteMessage(distinctId, ignoreAlias);
        }

        public MixpanelMessage GetPeopleRemoveMessage(object properties)
        {
            return _client.GetPeopleRemoveMessage(properties);
        }

        public MixpanelMessage GetPeopleRemoveMessage(object distinctId, object properties)
        {
            return _client.GetPeopleRemoveMessage(distinctId, properties);
        }

        public MixpanelMessage GetPeopleSetMessage(object properties)
        {
            return _client.GetPeopleSetMessage(properties);
        }

        public MixpanelMessage GetPeopleSetMessage(object distinctId, object properties)
        {
            return _client.GetPeopleSetMessage(distinctId, properties);
        }

        public MixpanelMessage GetPeopleSetOnceMessage(object properties)
        {
            return _client.GetPeopleSetOnceMessage(properties);
        }

        public MixpanelMessage GetPeopleSetOnceMessage(object distinctId, object properties)
        {
            return _client.GetPeopleSetOnceMessage(distinctId, properties);
        }

        /// <summary>
        /// The charge overloads without a time pass none and leave the timestamp to _client; the
        /// ones with time forward the DateTime as given.
        /// </summary>
        public MixpanelMessage GetPeopleTrackChargeMessage(decimal amount)
        {
            return _client.GetPeopleTrackChargeMessage(amount);
        }

        public MixpanelMessage GetPeopleTrackChargeMessage(object distinctId, decimal amount)
        {
            return _client.GetPeopleTrackChargeMessage(distinctId, amount);
        }

        public MixpanelMessage GetPeopleTrackChargeMessage(decimal amount, DateTime time)
        {
            return _client.GetPeopleTrackChargeMessage(amount, time);
        }

        public MixpanelMessage GetPeopleTrackChargeMessage(object distinctId, decimal amount, DateTime time)
        {
            return _client.GetPeopleTrackChargeMessage(distinctId, amount, time);
        }

        public MixpanelMessage GetPeopleUnionMessage(object properties)
        {
            return _client.GetPeopleUnionMessage(properties);
        }

        public MixpanelMessage GetPeopleUnionMessage(object distinctId, object properties)
        {
            return _client.GetPeopleUnionMessage(distinctId, properties);
        }

        /// <summary>
        /// propertyNames is passed on as the same enumerable reference, so any enumeration of it
        /// happens inside _client.
        /// </summary>
        public MixpanelMessage GetPeopleUnsetMessage(IEnumerable<string> propertyNames)
        {
            return _client.GetPeopleUnsetMessage(propertyNames);
        }

        public MixpanelMessage GetPeopleUnsetMessage(object distinctId, IEnumerable<string> propertyNames)
        {
            return _client.GetPeopleUnsetMessage(distinctId, propertyNames);
        }

        public MixpanelMessage GetTrackMessage(string @event, object properties)
        {
            return _client.GetTrackMessage(@event, properties);
        }

        public MixpanelMessage GetTrackMessage(string @event, object distinctId, object properties)
        {
            return _client.GetTrackMessage(@event, distinctId, properties);
        }

        /// <summary>
        /// These members return _client's Task&lt;bool&gt; directly instead of awaiting it. An
        /// exception _client throws synchronously therefore escapes at the call itself, not through
        /// the task.
        /// </summary>
        public Task<bool> PeopleAddAsync(object properties, CancellationToken cancellationToken = default)
        {
            return _client.PeopleAddAsync(properties, cancellationToken);
        }

        public Task<bool> PeopleAddAsync(object distinctId, object properties, CancellationToken cancellationToken = default)
        {
            return _client.PeopleAddAsync(distinctId, properties, cancellationToken);
        }

        public MixpanelMessageTest PeopleAddTest(object properties)
        {
            return _client.PeopleAddTest(properties);
        }

        public MixpanelMessageTest PeopleAddTest(object distinctId, object properties)
        {
            return _client.PeopleAddTest(distinctId, properties);
        }

        public Task<bool> PeopleAppendAsync(object properties, CancellationToken cancellationToken = default)
        {
            return _client.PeopleAppendAsync(properties, cancellationToken);
        }

        public Task<bool> PeopleAppendAsync(object distinctId, object properties, CancellationToken cancellationToken = default)
        {
            return _client.PeopleAppendAsync(distinctId, properties, cancellationToken);
        }

        public MixpanelMessageTest PeopleAppendTest(object properties)
        {
            return _client.PeopleAppendTest(properties);
        }

        public MixpanelMessageTest PeopleAppendTest(object distinctId, object properties)
        {
            return _client.PeopleAppendTest(distinctId, properties);
        }

        public Task<bool> PeopleDeleteAsync(bool ignoreAlias = false, CancellationToken cancellationToken = default)
        {
            return _client.PeopleDeleteAsync(ignoreAlias, cancellationToken);
        }

        public Task<bool> PeopleDeleteAsync(object distinctId, bool ignoreAlias = false, CancellationToken cancellationToken = default)
        {
            return _client.PeopleDeleteAsync(distinctId, ignoreAlias, cancellationToken);
        }

        public MixpanelMessageTest PeopleDeleteTest(bool ignoreAlias = false)
        {
            return _client.PeopleDeleteTest(ignoreAlias);
        }

        public MixpanelMessageTest PeopleDeleteTest(object distinctId, bool ignoreAlias = false)
        {
            return _client.PeopleDeleteTest(distinctId, ignoreAlias);
        }

        public Task<bool> PeopleRemoveAsync(object properties, CancellationToken cancellationToken = default)
        {
            return _client.PeopleRemoveAsync(properties, cancellationToken);
        }

        public Task<bool> PeopleRemoveAsync(object distinctId, object properties, CancellationToken cancellationToken = default)
        {
            return _client.PeopleRemoveAsync(distinctId, properties, cancellationToken);
        }

        public MixpanelMessageTest PeopleRemoveTest(object properties)
        {
            return _client.PeopleRemoveTest(properties);
        }

        public MixpanelMessageTest PeopleRemoveTest(object distinctId, object properties)
        {
            return _client.PeopleRemoveTest(distinctId, properties);
        }

        public Task<bool> PeopleSetAsync(object properties, CancellationToken cancellationToken = default)
        {
            return _client.PeopleSetAsync(properties, cancellationToken);
        }

        public Task<bool> PeopleSetAsync(object distinctId, object properties, CancellationToken cancellationToken = default)
        {
            return _client.PeopleSetAsync(distinctId, properties, cancellationToken);
        }

        public Task<bool> PeopleSetOnceAsync(object properties, CancellationToken cancellationToken = default)
        {
            return _client.PeopleSetOnceAsync(properties, cancellationToken);
        }

        public Task<bool> PeopleSetOnceAsync(object distinctId, object properties, CancellationToken cancellationToken = default)
        {
            return _client.PeopleSetOnceAsync(distinctId, properties, cancellationToken);
        }

        public MixpanelMessageTest PeopleSetOnceTest(object properties)
        {
            return _client.PeopleSetOnceTest(properties);
        }

        public MixpanelMessageTest PeopleSetOnceTest(object distinctId, object properties)
        {
            return _client.PeopleSetOnceTest(distinctId, properties);
        }

        public MixpanelMessageTest PeopleSetTest(object properties)
        {
            return _client.PeopleSetTest(properties);
        }

        public MixpanelMessageTest PeopleSetTest(object distinctId, object properties)
        {
            return _client.PeopleSetTest(distinctId, properties);
        }

        public Task<bool> PeopleTrackChargeAsync(decimal amount, CancellationToken cancellationToken = default)
        {
            return _client.PeopleTrackChargeAsync(amount, cancellationToken);
        }

        public Task<bool> PeopleTrackChargeAsync(object distinctId, decimal amount, CancellationToken cancellationToken = default)
        {
            return _client.PeopleTrackChargeAsync(distinctId, amount, cancellationToken);
        }

        public Task<bool> PeopleTrackChargeAsync(decimal amount, DateTime time, CancellationToken cancellationToken = default)
        {
            return _client.PeopleTrackChargeAsync(amount, time, cancellationToken);
        }

        public Task<bool> PeopleTrackChargeAsync(object distinctId, decimal amount, DateTime time, CancellationToken cancellationToken = default)
        {
            return _client.PeopleTrackChargeAsync(distinctId, amount, time, cancellationToken);
        }

        public MixpanelMessageTest PeopleTrackChargeTest(decimal amount)
        {
            return _client.PeopleTrackChargeTest(amount);
        }

        public MixpanelMessageTest PeopleTrackChargeTest(object distinctId, decimal amount)
        {
            return _client.PeopleTrackChargeTest(distinctId, amount);
        }

        public MixpanelMessageTest PeopleTrackChargeTest(decimal amount, DateTime time)
        {
            return _client.PeopleTrackChargeTest(amount, time);
        }

        public MixpanelMessageTest PeopleTrackChargeTest(object distinctId, decimal amount, DateTime time)
        {
            return _client.PeopleTrackChargeTest(distinctId, amount, time);
        }

        public Task<bool> PeopleUnionAsync(object properties, CancellationToken cancellationToken = default)
        {
            return _client.PeopleUnionAsync(properties, cancellationToken);
        }

        public Task<bool> PeopleUnionAsync(object distinctId, object properties, CancellationToken cancellationToken = default)
        {
            return _client.PeopleUnionAsync(distinctId, properties, cancellationToken);
        }

        public MixpanelMessageTest PeopleUnionTest(object properties)
        {
            return _client.PeopleUnionTest(properties);
        }

        public MixpanelMessageTest PeopleUnionTest(object distinctId, object properties)
        {
            return _client.PeopleUnionTest(distinctId, properties);
        }

        public Task<bool> PeopleUnsetAsync(IEnumerable<string> propertyNames, CancellationToken cancellationToken = default)
        {
            return _client.PeopleUnsetAsync(propertyNames, cancellationToken);
        }

        public Task<bool> PeopleUnsetAsync(object distinctId, IEnumerable<string> propertyNames, CancellationToken cancellationToken = default)
        {
            return _client.PeopleUnsetAsync(distinctId, propertyNames, cancellationToken);
        }

        public MixpanelMessageTest PeopleUnsetTest(IEnumerable<string> propertyNames)
        {
            return _client.PeopleUnsetTest(propertyNames);
        }

        public MixpanelMessageTest PeopleUnsetTest(object distinctId, IEnumerable<string> propertyNames)
        {
            return _client.PeopleUnsetTest(distinctId, propertyNames);
        }

        /// <summary>
        /// SendAsync and SendJsonAsync go through _client with its own endpoints and config. Unlike
        /// the group methods, they use neither RestSharp nor the EU groups URL.
        /// </summary>
        public Task<SendResult> SendAsync(IEnumerable<MixpanelMessage> messages, CancellationToken cancellationToken = default)
        {
            return _client.SendAsync(messages, cancellationToken);
        }

        public Task<bool> SendJsonAsync(MixpanelMessageEndpoint endpoint, string messageJson, CancellationToken cancellationToken = default)
        {
            return _client.SendJsonAsync(endpoint, messageJson, cancellationToken);
        }

        public ReadOnlyCollection<MixpanelBatchMessageTest> SendTest(IEnumerable<MixpanelMessage> messages)
        {
            return _client.SendTest(messages);
        }

        /// <summary>
        /// TrackingService itself never calls the track members; subclasses can reach them through
        /// its protected _mixPanelClient.
        /// </summary>
        public Task<bool> TrackAsync(string @event, object properties, CancellationToken cancellationToken = default)
        {
            return _client.TrackAsync(@event, properties, cancellationToken);
        }

        public Task<bool> TrackAsync(string @event, object distinctId, object properties, CancellationToken cancellationToken = default)
        {
            return _client.TrackAsync(@event, distinctId, properties, cancellationToken);
        }

        public MixpanelMessageTest TrackTest(string @event, object properties)
        {
            return _client.TrackTest(@event, properties);
        }

        public MixpanelMessageTest TrackTest(string @event, object distinctId, object properties)
        {
            return _client.TrackTest(@event, distinctId, properties);
        }
    }
}
