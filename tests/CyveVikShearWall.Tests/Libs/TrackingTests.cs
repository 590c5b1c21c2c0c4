/*
 * Tests the tracking library's JSON output: group requests for companies and licences, and events
 * and profiles sent through the Mixpanel client to a LoopbackServer that answers 200. A subclass
 * exposes the protected Mixpanel client so a raw event can be tracked with the service's super
 * properties.
 */
using System.Text.Json;
using DorteRen.MPLibrary;
using DorteRen.MPLibrary.Enums;
using DorteRen.MPLibrary.Models;
using DorteRen.MPLibrary.Models.InternalModels;
using Mixpanel;
using Xunit;

namespace CyveVikShearWall.Tests.Libs
{
    public class TrackingTests
    {
        [Fact]
        public void CompanyGroupRequestJson()
        {
            var json = new GroupRequest("TOK", "company_id", "c1", new CompanyRequestSet("ACME")).ToJson();

            // The request is a JSON array holding one group object with token, id, key and $set.
            var group = Assert.Single(JsonDocument.Parse(json).RootElement.EnumerateArray());
            Assert.Equal("TOK", group.GetProperty("$token").GetString());
            Assert.Equal("c1", group.GetProperty("$group_id").GetString());
            Assert.Equal("company_id", group.GetProperty("$group_key").GetString());
            Assert.Equal("""{"$name":"ACME"}""", JsonSerializer.Serialize(group.GetProperty("$set")));
        }

        [Fact]
        public void LicenseGroupRequestJson()
        {
            LicenseType? type = LicenseType.MultiuserLicense;
            // ToString on the nullable enum gives its member name, which appears under Type.
            var json = new GroupRequest("TOK", "license_id", "l1", new LicenseRequestSet("Uni", new[] { "ShearWall" }, type.ToString(), 5)).ToJson();

            var set = Assert.Single(JsonDocument.Parse(json).RootElement.EnumerateArray()).GetProperty("$set");
            Assert.Equal("""{"Owner":"Uni","Software":["ShearWall"],"Type":"MultiuserLicense","Licenses":5}""", JsonSerializer.Serialize(set));
            // A null group id is refused as soon as the request is built.
            Assert.Throws<ArgumentNullException>(() => new GroupRequest("TOK", "license_id", null!, set));
        }

        private class DesktopTrackingService : TrackingService
        {
            public DesktopTrackingService(SuperProperties superProperties) : base("TOK", superProperties)
            {
            }

            public Task<bool> Track(string @event, object properties) => _mixPanelClient.TrackAsync(@event, properties);
        }

        [Fact]
        public async Task EventsAndProfileCarryTheUsersIds()
        {
            using var server = new LoopbackServer(System.Net.HttpStatusCode.OK);
            // The Mixpanel host setting is global, so every client in the process now posts to the
            // loopback server.
            MixpanelConfig.Global.ApiHost = server.Url;
            var service = new DesktopTrackingService(new SuperProperties("u1", "c1", interfaceUsed: InterfaceUsed.DesktopUI));

            Assert.True(await service.Track("session ended", new { Duration = TimeSpan.FromMinutes(2) }));
            await service.SetUserProfile(new UserProfile("u1", "Anna", "anna@example.com"));

            var requests = server.Requests.ToArray();
            // Requests arrive in the order they were awaited, so track comes first and engage
            // second.
            Assert.Equal("/track?ip=1", requests[0].PathAndQuery);
            var properties = JsonDocument.Parse(requests[0].Body).RootElement[0].GetProperty("properties");
            Assert.Equal("TOK", properties.GetProperty("token").GetString());
            // The super properties are merged into the event's own properties.
            Assert.Equal("u1", properties.GetProperty("distinct_id").GetString());
            Assert.Equal("c1", properties.GetProperty("company_id").GetString());
            Assert.Equal("DesktopUI", properties.GetProperty("Interface").GetString());
            // The two-minute TimeSpan is sent as 120 seconds.
            Assert.Equal(120, properties.GetProperty("Duration").GetDouble());
            Assert.Equal("/engage?ip=1", requests[1].PathAndQuery);
            var profile = JsonDocument.Parse(requests[1].Body).RootElement[0];
            Assert.Equal("u1", profile.GetProperty("$distinct_id").GetString());
            // The profile's $set holds the name and email under exactly these keys.
            Assert.Equal("""{"Name":"Anna","email":"anna@example.com"}""", profile.GetProperty("$set").GetRawText());
        }
    }
}
