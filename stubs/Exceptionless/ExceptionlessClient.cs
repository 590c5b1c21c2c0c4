// Stand-in for the Exceptionless error-report client: only the members this solution calls.
using System.Net.Http.Headers;
using System.Net.Http.Json;
using Exceptionless.Models;

namespace Exceptionless
{
    /// <summary>
    /// Sends error events to the configured server. Nothing is sent until Startup has given an API
    /// key; SubmittingEvent still runs for every submitted event.
    /// </summary>
    public class ExceptionlessClient
    {
        private static readonly HttpClient _httpClient = new HttpClient();

        public static ExceptionlessClient Default { get; } = new ExceptionlessClient();

        public ExceptionlessConfiguration Configuration { get; } = new ExceptionlessConfiguration();

        public event EventHandler<EventSubmittingEventArgs>? SubmittingEvent;

        public void Startup(string apiKey)
        {
            Configuration.ApiKey = apiKey;
        }

        /// <summary>
        /// Raises SubmittingEvent, then adds the environment the configuration allows and posts the
        /// event as JSON in the background; a failure there is dropped.
        /// </summary>
        public void SubmitEvent(Event ev)
        {
            SubmittingEvent?.Invoke(this, new EventSubmittingEventArgs(ev));

            if (string.IsNullOrEmpty(Configuration.ApiKey))
                return;

            _ = PostAsync(ev);
        }

        private Dictionary<string, object?> EnvironmentInfo()
        {
            var environment = new Dictionary<string, object?>
            {
                ["OSName"] = System.Runtime.InteropServices.RuntimeInformation.OSDescription,
                ["RuntimeVersion"] = Environment.Version.ToString(),
            };
            if (Configuration.IncludeMachineName)
                environment["MachineName"] = Environment.MachineName;
            if (Configuration.IncludeUserName)
                environment["UserName"] = Environment.UserName;
            if (Configuration.IncludeIpAddress)
                environment["IpAddress"] = string.Join(",", System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName()).Select(a => a.ToString()));
            return environment;
        }

        private async Task PostAsync(Event ev)
        {
            try
            {
                ev.Data["@environment"] = EnvironmentInfo();
                using var request = new HttpRequestMessage(HttpMethod.Post, Configuration.ServerUrl.TrimEnd('/') + "/api/v2/events")
                {
                    Content = JsonContent.Create(ev)
                };
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Configuration.ApiKey);
                using var response = await _httpClient.SendAsync(request);
            }
            catch
            {
            }
        }
    }

    public class ExceptionlessConfiguration
    {
        public string? ApiKey { get; set; }
        public string ServerUrl { get; set; } = "https://collector.exceptionless.io";
        public bool IncludeUserName { get; set; }
        public bool IncludeMachineName { get; set; }
        public bool IncludeIpAddress { get; set; }
    }

    public class EventSubmittingEventArgs : EventArgs
    {
        public EventSubmittingEventArgs(Event ev)
        {
            Event = ev;
        }

        public Event Event { get; }
    }
}
