/*
 * Serves HTTP on localhost for tests. The constructor picks a free port, starts the listener and
 * launches a background loop. For each request the loop records the path, Authorization header and
 * body, then answers with the fixed status. Dispose closes the listener, which ends the loop.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;

namespace CyveVikShearWall.Tests.Libs
{
    /// <summary>
    /// A test server on a free loopback port that records each request and answers every one with
    /// the same status. As a licence server it always refuses (403).
    /// </summary>
    internal sealed class LoopbackServer : IDisposable
    {
        private readonly HttpListener _listener = new();
        private readonly HttpStatusCode _status;

        public LoopbackServer(HttpStatusCode status = HttpStatusCode.Forbidden)
        {
            _status = status;
            // Port 0 lets the system choose a free port; the probe is stopped so HttpListener can
            // bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = $"http://localhost:{port}";
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            _ = Task.Run(ServeAsync);
        }

        public string Url { get; }

        public ConcurrentQueue<(string PathAndQuery, string? Authorization, string Body)> Requests { get; } = new();

        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    // Closing the listener makes the wait fail, which ends the loop.
                    return;
                }

                using (var reader = new StreamReader(context.Request.InputStream))
                {
                    // The request is recorded before the response is closed, so a client that
                    // awaited its call finds it already queued.
                    Requests.Enqueue((context.Request.Url!.PathAndQuery, context.Request.Headers["Authorization"], await reader.ReadToEndAsync()));
                }
                context.Response.StatusCode = (int)_status;
                context.Response.Close();
            }
        }

        public void Dispose() => _listener.Close();
    }
}
