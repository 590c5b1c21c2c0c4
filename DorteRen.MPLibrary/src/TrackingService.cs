/*
 * Base class for tracking. A subclass supplies the token and optional super properties, and the
 * constructor adjusts the library's global IP handling before building one CustomMixPanelClient.
 * The public methods send a user profile through the people-set call, and company, university and
 * license profiles through the client's group methods.
 */
using Mixpanel;
using DorteRen.MPLibrary.Models;
using System.Threading.Tasks;

namespace DorteRen.MPLibrary
{
    /// <summary>
    /// There is no public constructor, so only subclasses can create one; they reach the wider
    /// client API through the protected field.
    /// </summary>
    public class TrackingService
    {
        protected readonly CustomMixPanelClient _mixPanelClient;
        /// <summary>
        /// MixpanelConfig.Global is a shared static object, so setting UseRequestIp here affects
        /// every client that relies on it, not only this one. The client gets a null config.
        /// </summary>
        protected TrackingService(string token, SuperProperties superProperties = default)
        {
            SuperProperties = superProperties;
            var config = MixpanelConfig.Global;
            config.IpAddressHandling = MixpanelIpAddressHandling.UseRequestIp;
            _mixPanelClient = new CustomMixPanelClient(token, null, SuperProperties);
        }

        public SuperProperties SuperProperties { get; }

        /// <summary>
        /// The single-argument overload is used, so the distinct id comes from the profile's Id,
        /// which is named distinct_id. The bool result is dropped.
        /// </summary>
        public async Task SetUserProfile(UserProfile userProfile)
        {
            await _mixPanelClient.PeopleSetAsync(userProfile);
        }

        /// <summary>
        /// Group errors are swallowed inside the client, so these methods complete normally when
        /// the post fails; only exceptions raised before the post reach the caller.
        /// </summary>
        public async Task SetCompanyProfile(CompanyProfile companyProfile)
        {
            await _mixPanelClient.SetCompanyPropertiesAsync(companyProfile);
        }

        public async Task SetUniversityProfile(UniversityProfile universityProfile)
        {
            await _mixPanelClient.SetUniversityPropertiesAsync(universityProfile);
        }

        public async Task SetLicenseProfile(LicenseProfile licenseProfile)
        {
            await _mixPanelClient.SetLicensePropertiesAsync(licenseProfile);
        }
    }
}
