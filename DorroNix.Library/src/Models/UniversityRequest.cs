using DorroNix.Library.Helpers;

namespace DorroNix.Library.Models
{
    /// <summary>
    /// The body posted to ask for student access for a university. The e-mail extension is the
    /// domain of the university's addresses, such as "student.example.edu".
    /// </summary>
    public class UniversityRequest
    {
        public string? UniversityName { get; set; }

        public string? Country { get; set; }

        public string? UniversityEmailExtension { get; set; }

        /// <summary>
        /// Valid when an address at the extension is a valid e-mail address.
        /// </summary>
        public bool IsEmailExtensionValid()
        {
            IEmailHelper emailHelper = new EmailHelper();
            return emailHelper.IsValidEmail("user@" + UniversityEmailExtension);
        }
    }
}
