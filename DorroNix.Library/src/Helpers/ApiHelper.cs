using System.Net.Http;
using System.Net.Http.Headers;

namespace DorroNix.Library.Helpers
{
    /// <summary>
    /// Holds the HTTP client for the license server. InitializeClient gives it the user's token.
    /// </summary>
    public class ApiHelper
    {
        public HttpClient APiClient { get; } = new HttpClient();

        /// <summary>
        /// Every later request carries the token as a Bearer header and asks for JSON.
        /// </summary>
        public void InitializeClient(string accessToken)
        {
            APiClient.DefaultRequestHeaders.Accept.Clear();
            APiClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            APiClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
        }
    }
}
