/*
 * Abstracts email address validation so callers can depend on an interface.
 */
namespace DorroNix.Library.Helpers
{
    public interface IEmailHelper
    {
        bool IsValidEmail(string email);
    }
}
