/*
 * Carries what a client sends when asking for a license: the fixed product id, an optional
 * version, and nullable device and Windows user details.
 */
using DorroNix.Library.Enums;

namespace DorroNix.Library.Models
{
    public class LicenseRequest 
       
    {
        public LicenseRequest(Guid productId)
        {
            ProductId = productId;
        }

        public Guid ProductId { get; }
        public string? ProductVersion { get; set; }

        /// <summary>
        /// True only when DeviceId is non-null and starts with "abc", ignoring case; null or any
        /// other prefix gives false.
        /// </summary>
        public bool IsBrowserDeviceId()
        {
            if (DeviceId != null && DeviceId.StartsWith("abc", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

       

        public string? DeviceId { get; set; }

        public string? Country { get; set; }

        public string? Ip { get; set; }

        public string? MachinneName { get; set; }

        public string? WindowsUserName { get; set; }

        public string? WindowsUserDomainName { get; set; }

        public string? WindowsUserGroups { get; set; }
    }
}
