/*
 * Sets up a single NetSparkle updater that reads the application's appcast, checks DSA signatures
 * in strict mode, and shows its WPF dialogs with the application's icon and no skip button. The
 * appcast request and the file download both go through small downloader subclasses. These add a
 * User-Agent that names the updater and the current file version. Start begins the automatic check
 * loop, and CheckForUpdatesManually runs a check the user asked for.
 */
using NetSparkleUpdater;
using NetSparkleUpdater.Enums;
using NetSparkleUpdater.SignatureVerifiers;
using System;
using System.Drawing;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using NetSparkleUpdater.Interfaces;
using ILogger = NetSparkleUpdater.Interfaces.ILogger;
using IAppCastDataDownloader = NetSparkleUpdater.Interfaces.IAppCastDataDownloader;
using NetSparkleUpdater.Downloaders;
using NetSparkleUpdater.UI.WPF;

namespace CyveVik.Tool.Wall.DesktopUI.Services
{
    internal class UpdateService
    {
        #region [Base]
        private static readonly UpdateService _instance = new UpdateService();

        internal static UpdateService GetInstance()
        {
            return _instance;
        }
        #endregion

        #region [Logic]
        /// <summary>
        /// Retruns current version of application
        /// </summary>
        /// <returns></returns>
        internal static string GetCurrentVersion()
        {
            // Reads the file version of the executing assembly. When the attribute is absent the
            // result is "Unknown", so the User-Agent becomes CyveVikShearWallUpdater/Unknown.
            var attribute = Assembly.GetExecutingAssembly().GetCustomAttribute<AssemblyFileVersionAttribute>();
            return attribute?.Version ?? "Unknown";
        }

        private readonly SparkleUpdater _sparkle;

        private UpdateService()
        {
            // In Strict mode, signatures are checked against the public key file named here. Both
            // network parts are replaced with the subclasses below so every request carries the
            // custom User-Agent.
            _sparkle = new SparkleUpdater(
                "https://updates.example/Downloads/CyveVikShearWall/appcast.xml",
                new DSAChecker(SecurityMode.Strict, null, "NetSparkle_DSA.pub")
            )
            {
                ShowsUIOnMainThread = false,
                AppCastDataDownloader = new ShearWallWebRequestAppCastDataDownloader(),
                UpdateDownloader = new ShearWallWebClientFileDownloader(new NetSparkleUpdater.LogWriter())
            };


            // The dialog icon comes from the entry executable; when its location is unknown, the
            // UIFactory is not replaced here.
            var assemblyLocation = Assembly.GetEntryAssembly()?.ManifestModule.FullyQualifiedName;
            if (assemblyLocation != null)
            {
                var icon = Icon.ExtractAssociatedIcon(assemblyLocation);
                _sparkle.UIFactory = new UIFactory(IconUtilities.ToImageSource(icon)) { HideSkipButton = true };
            }

            _sparkle.UIFactory.HideSkipButton = true;
            // Limits the updater's requests to TLS 1.2.
            _sparkle.SecurityProtocolType = SecurityProtocolType.Tls12;
        }

        internal async Task CheckForUpdatesManually()
        {
            await _sparkle.CheckForUpdatesAtUserRequest(true);
        }

        /// <summary>
        /// Fetches for latest version from appcast
        /// If new version is higher it will prompt updater ui "There is new version".
        /// If new version is lower it will not prompt anything
        /// </summary>
        internal void Start()
        {
            // Starts NetSparkle's background check loop, with the first check done immediately.
            _sparkle.StartLoop(true, true);
        }
        #endregion
    }

    public class ShearWallWebClientFileDownloader : WebClientFileDownloader
    {
        public ShearWallWebClientFileDownloader(ILogger logger) : base(logger)
        {
        }

        protected override HttpClient CreateHttpClient(HttpClientHandler handler)
        {
            // Keeps the base client and its handler settings and only adds the header
            // CyveVikShearWallUpdater/ followed by GetCurrentVersion.
            var res = base.CreateHttpClient(handler);
            string header = "CyveVikShearWallUpdater/" + UpdateService.GetCurrentVersion();
            res.DefaultRequestHeaders.UserAgent.ParseAdd(header);
            return res;
        }
    }

	public class ShearWallWebRequestAppCastDataDownloader : WebRequestAppCastDataDownloader
	{
		protected override HttpClient CreateHttpClient(HttpClientHandler handler)
		{
			// The same header as the file downloader, applied to the appcast request, so both
			// kinds of traffic carry the updater name and version.
			var res = base.CreateHttpClient(handler);
			string header = "CyveVikShearWallUpdater/" + UpdateService.GetCurrentVersion();
			res.DefaultRequestHeaders.UserAgent.ParseAdd(header);
			return res;
		}
	}
}
