// Stand-in for the NetSparkleUpdater update framework: the appcast, an RSS feed whose items carry
// the update file as an enclosure with its version and signature in Sparkle attributes.
using System.Xml.Linq;
using NetSparkleUpdater.Interfaces;

namespace NetSparkleUpdater
{
    public class AppCastItem
    {
        public string? Title { get; init; }
        public Version Version { get; init; } = new();
        public string DownloadLink { get; init; } = "";
        public string? DownloadSignature { get; init; }
    }

    public class LogWriter : ILogger
    {
        public void PrintMessage(string message, params object[] arguments)
        {
            System.Diagnostics.Debug.WriteLine("netsparkle: " + string.Format(message, arguments));
        }
    }

    internal static class AppCast
    {
        private static readonly XNamespace Sparkle = "http://www.andymatuschak.org/xml-namespaces/sparkle";

        /// <summary>
        /// Items without a download link or a readable version are left out.
        /// </summary>
        internal static List<AppCastItem> Parse(string xml)
        {
            var items = new List<AppCastItem>();
            foreach (XElement item in XDocument.Parse(xml).Descendants("item"))
            {
                XElement? enclosure = item.Element("enclosure");
                string? url = (string?)enclosure?.Attribute("url");
                string? version = (string?)enclosure?.Attribute(Sparkle + "version") ?? (string?)item.Element(Sparkle + "version");
                if (url == null || !Version.TryParse(version, out Version? parsed))
                    continue;
                items.Add(new AppCastItem
                {
                    Title = (string?)item.Element("title"),
                    Version = parsed,
                    DownloadLink = url,
                    DownloadSignature = (string?)enclosure!.Attribute(Sparkle + "dsaSignature") ?? (string?)enclosure.Attribute(Sparkle + "signature"),
                });
            }
            return items;
        }
    }
}
