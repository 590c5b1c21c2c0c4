// Stand-in for the NetSparkleUpdater update framework: the parts a SparkleUpdater is built from.
using System.Net;
using NetSparkleUpdater.Enums;

namespace NetSparkleUpdater.Interfaces
{
    public interface ILogger
    {
        void PrintMessage(string message, params object[] arguments);
    }

    public interface IAppCastDataDownloader
    {
        Task<byte[]> DownloadAppCastDataAsync(string url, SecurityProtocolType securityProtocolType);
    }

    public interface IUpdateDownloader
    {
        Task DownloadFileAsync(string url, string path, SecurityProtocolType securityProtocolType);
    }

    public interface ISignatureVerifier
    {
        ValidationResult VerifySignature(string? signature, byte[] data);
    }

    /// <summary>
    /// What the updater tells the user. Each call comes on the thread SparkleUpdater picks for its UI.
    /// </summary>
    public interface IUIFactory
    {
        bool HideSkipButton { get; set; }

        /// <summary>
        /// True when the user wants the update installed now.
        /// </summary>
        bool ShowUpdateAvailable(string currentVersion, AppCastItem update);

        void ShowVersionIsUpToDate(string currentVersion);

        void ShowCannotCheck(string reason);
    }
}

namespace NetSparkleUpdater.Enums
{
    public enum SecurityMode
    {
        /// <summary>Nothing is accepted without a valid signature, so without a public key nothing is.</summary>
        Strict
    }

    public enum ValidationResult
    {
        Invalid,
        Valid
    }
}
