/*
 * License kinds carried by LicenseProfile, plus an extension that maps each kind to a display
 * label.
 */
using Mixpanel;

namespace DorteRen.MPLibrary.Enums
{
    public enum LicenseType
    {
        DeviceLicense,
        MultiuserLicense,
        ConsumptionLicense
    }

    internal static class LicenseTypeExtensions
    {
        /// <summary>
        /// Each named member gets a fixed label. Any other value, such as an integer cast to
        /// LicenseType, falls to the default arm and gets the enum's own ToString.
        /// </summary>
        internal static string ToString(this LicenseType licenseType)
        {
            return licenseType switch
            {
                LicenseType.DeviceLicense => "Device license",
                LicenseType.MultiuserLicense => "Multi-user license",
                LicenseType.ConsumptionLicense => "Consumtion license",
                _ => licenseType.ToString()
            };
        }
    }
}
