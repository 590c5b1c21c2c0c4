/*
 * Tests the licence service from the client side against a LoopbackServer that refuses each
 * request with 403, along with the licence and university-request models it uses. A signed-in
 * subclass sends a licence request. The test then checks the request it produced, the service
 * state afterwards and the error reported to Exceptionless. Licence checks read a JSON reply the
 * way the service does, and a university request must match the domain of the signed-in user's
 * email.
 */
using System.Net.Http;
using System.Text;
using DorroNix.Library.Enums;
using DorroNix.Library.Models;
using DorroNix.Library.Services;
using Exceptionless;
using Exceptionless.Models;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CyveVikShearWall.Tests.Libs
{
    public class LicenseServiceTests
    {
        private static readonly Guid ProductId = Guid.Parse("11111111-2222-3333-4444-555555555555");
        private static readonly Guid UserId = Guid.Parse("aaaaaaaa-bbbb-cccc-dddd-eeeeeeeeeeee");

        /// <summary>The subclass a desktop library builds: it signs the user in and asks for a licence.</summary>
        private class SignedInLicenseService : LicenseService
        {
            public SignedInLicenseService(string url) : base(Guid.Empty.ToString(), ProductId, "1.0.0", url)
            {
                // The token set here reaches the server as the Bearer header checked below.
                ConfigureUser(UserId, "Anna", "anna@uni.example.edu", "TOKEN");
            }

            /// <summary>
            /// Builds the request with GetLicenseRequest and then sends it; its ProductId is
            /// checked in the body the server received.
            /// </summary>
            public async Task RequestLicense() => await RequestLicense(await GetLicenseRequest());
        }

        [Fact]
        public async Task RefusedLicenseRequestLeavesNoLicenseAndIsReported()
        {
            using var server = new LoopbackServer();
            var service = new SignedInLicenseService(server.Url);
            var licenseChanged = 0;
            service.LicenseChangedEvent += (_, _) => licenseChanged++;
            var reported = new List<Event>();
            EventHandler<EventSubmittingEventArgs> onSubmitting = (_, e) => reported.Add(e.Event);
            // The default Exceptionless client is shared by the whole process, so the handler is
            // removed in finally even if the request throws.
            ExceptionlessClient.Default.SubmittingEvent += onSubmitting;
            try
            {
                await service.RequestLicense();
            }
            finally
            {
                ExceptionlessClient.Default.SubmittingEvent -= onSubmitting;
            }

            Assert.Null(service.License);
            Assert.Equal(AccessType.NoAccess, service.GetAccess());
            // A refused request still raises LicenseChangedEvent once and leaves no licence, so
            // access falls to NoAccess.
            Assert.Equal(1, licenseChanged);
            var request = Assert.Single(server.Requests);
            Assert.EndsWith("/License/RequestLicense", request.PathAndQuery);
            Assert.Equal("Bearer TOKEN", request.Authorization);
            Assert.Equal(ProductId, JObject.Parse(request.Body)["ProductId"]!.ToObject<Guid>());
            Assert.Contains(reported, e => e.Type == "error");
        }

        [Theory]
        [InlineData("bbbbbbbb-bbbb-cccc-dddd-eeeeeeeeeeee", "11111111-2222-3333-4444-555555555555", "Commercial", "License is not assigned to the user")]
        [InlineData("aaaaaaaa-bbbb-cccc-dddd-eeeeeeeeeeee", "99999999-2222-3333-4444-555555555555", "Commercial", "License is not valid for this product")]
        [InlineData("aaaaaaaa-bbbb-cccc-dddd-eeeeeeeeeeee", "11111111-2222-3333-4444-555555555555", "NoAccess", "No seats left")]
        public async Task CheckLicenseRefusesAnotherUserAnotherProductAndNoAccess(string userId, string productId, string access, string error)
        {
            var license = await ReadLicense(userId, productId, access);

            // Each row changes one field from the accepted case; for the NoAccess row the expected
            // message is the reply's own ErrorMessage.
            Assert.Equal((false, error), license.CheckLicense(UserId, ProductId));
        }

        [Fact]
        public async Task CheckLicenseAcceptsTheUsersLicenseForTheProduct()
        {
            var license = await ReadLicense(UserId.ToString(), ProductId.ToString(), "Student");

            Assert.Equal((true, "Ok"), license.CheckLicense(UserId, ProductId));
            Assert.Equal(AccessType.Student, license.Access);
        }

        /// <summary>Reads the licence the way the service reads a server's reply.</summary>
        private static Task<IssuedLicense> ReadLicense(string userId, string productId, string access)
        {
            // With $$, single braces are literal JSON and double braces interpolate values.
            var json = $$"""
                {"TrafficId":"{{Guid.NewGuid()}}","ProductId":"{{productId}}","UserId":"{{userId}}","LicenseId":"{{Guid.NewGuid()}}",
                 "LicenseOwner":"Uni","Access":"{{access}}","ErrorMessage":"No seats left","Expiration":"2030-01-01T00:00:00+00:00"}
                """;
            return new StringContent(json, Encoding.UTF8, "application/json").ReadAsAsync<IssuedLicense>();
        }

        [Theory]
        [InlineData("uni.example.edu", true)]
        [InlineData("", false)]
        [InlineData("example", false)]
        [InlineData("anna@uni.example.edu", false)]
        public void UniversityEmailExtensionCheck(string extension, bool valid)
        {
            // Only a dotted domain passes; empty text, a single label and a full address are
            // refused.
            Assert.Equal(valid, new UniversityRequest { UniversityEmailExtension = extension }.IsEmailExtensionValid());
        }

        [Fact]
        public async Task UniversityRequestIsSentOnlyForTheUsersOwnDomain()
        {
            using var server = new LoopbackServer();
            var service = new SignedInLicenseService(server.Url);

            // A domain other than the user's is refused with ArgumentException before anything is
            // sent.
            await Assert.ThrowsAsync<ArgumentException>(() => service.SendUniversityRequest(new UniversityRequest { UniversityName = "Uni", UniversityEmailExtension = "other.example.edu" }));
            Assert.Empty(server.Requests);

            // The domain match ignores case, and the server's 403 answer does not make this call
            // throw.
            await service.SendUniversityRequest(new UniversityRequest { UniversityName = "Uni", UniversityEmailExtension = "UNI.example.edu" });
            var request = Assert.Single(server.Requests);
            Assert.EndsWith("/UniversityRequest", request.PathAndQuery);
            Assert.Equal("Uni", (string?)JObject.Parse(request.Body)["UniversityName"]);
        }
    }
}
