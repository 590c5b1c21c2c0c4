/*
 * Properties handed to the Mixpanel client as super properties. Four ids carry MixpanelName
 * attributes, such as UserId mapped to distinct_id. Enum inputs become member-name strings, for
 * example AccessType.Trial becomes "Trial" and InterfaceUsed.WebUI becomes "WebUI"; null stays
 * null.
 */
using Mixpanel;
using DorteRen.MPLibrary.Enums;

namespace DorteRen.MPLibrary.Models
{
    public class SuperProperties
    {
        public SuperProperties(string userId = null, string companyId = null, string licenseId = null, string softwareVersion = null, 
            AccessType? accessType = default, string universityId = null, InterfaceUsed? interfaceUsed = default)
        {
            UserId = userId;
            CompanyId = companyId;
            LicenseId = licenseId;
            SoftwareVersion = softwareVersion;
            AccessType = accessType?.ToString();
            UniversityId = universityId;
            Interface = interfaceUsed?.ToString();
        }

        [MixpanelName("distinct_id")]
        public string UserId { get; }
        [MixpanelName("company_id")]
        public string CompanyId { get; }
        [MixpanelName("university_id")]
        public string UniversityId { get; }
        [MixpanelName("license_id")]
        public string LicenseId { get; }
        /// <summary>
        /// These three have no MixpanelName attribute, so the library's default naming applies to
        /// them.
        /// </summary>
        public string SoftwareVersion { get; }
        public string AccessType { get; }
        public string Interface { get; }
    }
}
