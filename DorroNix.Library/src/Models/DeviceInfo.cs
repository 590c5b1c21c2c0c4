/*
 * Plain data holder describing a client device and its Windows user; every property is nullable
 * and left unset by the parameterless constructor.
 */
namespace DorroNix.Library.Models
{
    public class DeviceInfo
    {
      
      
        public DeviceInfo()
        {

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
