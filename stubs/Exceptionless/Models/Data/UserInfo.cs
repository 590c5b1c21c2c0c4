// Stand-in for the Exceptionless error-report client: the user an event is reported for.
namespace Exceptionless.Models.Data
{
    public class UserInfo
    {
        public string? Identity { get; set; }
        public string? Name { get; set; }
    }
}
