// Stand-in for the NetSparkleUpdater update framework: the updater that checks the appcast, tells
// the user through its UI factory, and downloads, verifies and starts an accepted update.
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Windows;
using NetSparkleUpdater.Downloaders;
using NetSparkleUpdater.Enums;
using NetSparkleUpdater.Interfaces;

namespace NetSparkleUpdater
{
    public class SparkleUpdater
    {
        private readonly string _appCastUrl;
        private readonly ISignatureVerifier _signatureVerifier;
        private Timer? _loopTimer;
        private int _checking;
        private static readonly TimeSpan CheckFrequency = TimeSpan.FromHours(24);

        public SparkleUpdater(string appCastUrl, ISignatureVerifier signatureVerifier)
        {
            _appCastUrl = appCastUrl;
            _signatureVerifier = signatureVerifier;
        }

        /// <summary>
        /// True shows the dialogs on the application's dispatcher; false on a thread of their own.
        /// </summary>
        public bool ShowsUIOnMainThread { get; set; } = true;
        public IAppCastDataDownloader AppCastDataDownloader { get; set; } = new WebRequestAppCastDataDownloader();
        public IUpdateDownloader UpdateDownloader { get; set; } = new WebClientFileDownloader(new LogWriter());
        public IUIFactory UIFactory { get; set; } = new UI.WPF.UIFactory(null);
        public SecurityProtocolType SecurityProtocolType { get; set; } = SecurityProtocolType.SystemDefault;

        /// <summary>
        /// Checks now and tells the user the outcome, whether an update is there or not. This
        /// stand-in offers no skipping of versions, so ignoreSkippedVersions changes nothing.
        /// </summary>
        public async Task CheckForUpdatesAtUserRequest(bool ignoreSkippedVersions = false)
        {
            // Off the caller's thread, so waiting for a dialog on a thread of its own does not hold
            // up the application's windows.
            await Task.Run(() => CheckAndTell(userAsked: true));
        }

        /// <summary>
        /// Checks every CheckFrequency, first at once when doInitialCheck is set, and speaks up only
        /// when an update is there. This stand-in keeps no record of earlier checks, so
        /// forceInitialCheck changes nothing.
        /// </summary>
        public void StartLoop(bool doInitialCheck, bool forceInitialCheck = false)
        {
            _loopTimer?.Dispose();
            _loopTimer = new Timer(async _ => await CheckAndTell(userAsked: false), null, doInitialCheck ? TimeSpan.Zero : CheckFrequency, CheckFrequency);
        }

        private async Task CheckAndTell(bool userAsked)
        {
            // A check that starts while another runs is dropped.
            if (Interlocked.Exchange(ref _checking, 1) == 1)
                return;
            try
            {
                string currentVersion = GetCurrentVersion().ToString();
                AppCastItem? update;
                try
                {
                    update = await GetNewestUpdate();
                }
                catch (Exception e)
                {
                    if (userAsked)
                        ShowUI(() => { UIFactory.ShowCannotCheck(e.Message); return true; });
                    return;
                }

                if (update == null)
                {
                    if (userAsked)
                        ShowUI(() => { UIFactory.ShowVersionIsUpToDate(currentVersion); return true; });
                    return;
                }

                if (ShowUI(() => UIFactory.ShowUpdateAvailable(currentVersion, update)))
                    await InstallUpdate(update);
            }
            finally
            {
                Interlocked.Exchange(ref _checking, 0);
            }
        }

        /// <summary>
        /// The newest appcast item above the running version, or null. The appcast is refused when
        /// its signature (the text at the appcast address plus ".signature") does not pass.
        /// </summary>
        private async Task<AppCastItem?> GetNewestUpdate()
        {
            byte[] appCast = await AppCastDataDownloader.DownloadAppCastDataAsync(_appCastUrl, SecurityProtocolType);
            string? signature = null;
            try
            {
                signature = Encoding.UTF8.GetString(await AppCastDataDownloader.DownloadAppCastDataAsync(_appCastUrl + ".signature", SecurityProtocolType));
            }
            catch (HttpRequestException)
            {
            }
            if (_signatureVerifier.VerifySignature(signature, appCast) == ValidationResult.Invalid)
                throw new InvalidOperationException("The update information could not be verified.");

            Version current = GetCurrentVersion();
            return AppCast.Parse(Encoding.UTF8.GetString(appCast))
                .Where(item => item.Version > current)
                .OrderByDescending(item => item.Version)
                .FirstOrDefault();
        }

        private async Task InstallUpdate(AppCastItem update)
        {
            string fileName = Path.GetFileName(new Uri(update.DownloadLink).LocalPath);
            string path = Path.Combine(Path.GetTempPath(), string.IsNullOrEmpty(fileName) ? "update.exe" : fileName);
            try
            {
                await UpdateDownloader.DownloadFileAsync(update.DownloadLink, path, SecurityProtocolType);
                if (_signatureVerifier.VerifySignature(update.DownloadSignature, await File.ReadAllBytesAsync(path)) == ValidationResult.Invalid)
                {
                    File.Delete(path);
                    throw new InvalidOperationException("The downloaded update could not be verified.");
                }
                // Declining the elevation prompt throws here and is reported like the failures above.
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
            }
            catch (Exception e)
            {
                ShowUI(() => { UIFactory.ShowCannotCheck(e.Message); return true; });
                return;
            }

            // The installer replaces the program, so the program closes once it has started.
            Application.Current?.Dispatcher.Invoke(() => Application.Current.Shutdown());
        }

        private static Version GetCurrentVersion()
        {
            Assembly? assembly = Assembly.GetEntryAssembly();
            string? fileVersion = assembly?.GetCustomAttribute<AssemblyFileVersionAttribute>()?.Version;
            return Version.TryParse(fileVersion, out Version? version) ? version : assembly?.GetName().Version ?? new Version();
        }

        private bool ShowUI(Func<bool> show)
        {
            if (ShowsUIOnMainThread && Application.Current != null)
                return Application.Current.Dispatcher.Invoke(show);

            bool result = false;
            var thread = new Thread(() => result = show());
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            return result;
        }
    }
}
