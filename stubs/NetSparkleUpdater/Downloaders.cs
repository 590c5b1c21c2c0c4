// Stand-in for the NetSparkleUpdater update framework: HTTP downloaders for the appcast and the
// update file, each building its HttpClient through an overridable CreateHttpClient.
using System.IO;
using System.Net;
using System.Net.Http;
using System.Security.Authentication;
using NetSparkleUpdater.Interfaces;

namespace NetSparkleUpdater.Downloaders
{
    public class WebRequestAppCastDataDownloader : IAppCastDataDownloader
    {
        public async Task<byte[]> DownloadAppCastDataAsync(string url, SecurityProtocolType securityProtocolType)
        {
            using var client = CreateHttpClient(new HttpClientHandler { SslProtocols = (SslProtocols)securityProtocolType });
            return await client.GetByteArrayAsync(url);
        }

        protected virtual HttpClient CreateHttpClient(HttpClientHandler handler)
        {
            return new HttpClient(handler);
        }
    }

    public class WebClientFileDownloader : IUpdateDownloader
    {
        private readonly ILogger _logger;

        public WebClientFileDownloader(ILogger logger)
        {
            _logger = logger;
        }

        public async Task DownloadFileAsync(string url, string path, SecurityProtocolType securityProtocolType)
        {
            _logger.PrintMessage("Downloading {0} to {1}", url, path);
            using var client = CreateHttpClient(new HttpClientHandler { SslProtocols = (SslProtocols)securityProtocolType });
            using var response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
            response.EnsureSuccessStatusCode();
            await using var file = File.Create(path);
            await response.Content.CopyToAsync(file);
        }

        protected virtual HttpClient CreateHttpClient(HttpClientHandler handler)
        {
            return new HttpClient(handler);
        }
    }
}
