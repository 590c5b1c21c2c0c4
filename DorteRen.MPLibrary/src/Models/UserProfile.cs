/*
 * User data sent through the people-set call. Id is mapped to distinct_id, Email to email and
 * Phone to phone, while Name and Association keep the library's default naming. Unlike the group
 * profiles, Id is not null-checked.
 */
using Mixpanel;

namespace DorteRen.MPLibrary.Models
{
    public class UserProfile
    {
        public UserProfile(string id, string name = default, string email = default, string phone = default, string association = default)
        {
            Id = id;
            Name = name;
            Email = email;
            Phone = phone;
            Association = association;
        }

        [MixpanelName("distinct_id")]
        public string Id { get; }
        public string Name { get; }
        [MixpanelName("email")]
        public string Email { get; }
        [MixpanelName("phone")]
        public string Phone { get; }
        public string Association { get; }
    }
}
