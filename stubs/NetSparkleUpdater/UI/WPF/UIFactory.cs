// Stand-in for the NetSparkleUpdater update framework: its WPF dialogs, here plain message boxes.
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using NetSparkleUpdater.Interfaces;

namespace NetSparkleUpdater.UI.WPF
{
    /// <summary>
    /// Message boxes cannot show the application icon, so the given icon is not used; neither has
    /// this stand-in a skip button, so HideSkipButton changes nothing.
    /// </summary>
    public class UIFactory : IUIFactory
    {
        public UIFactory(ImageSource? applicationIcon)
        {
            // The icon has nowhere to go in a message box; see the class summary.
        }

        public bool HideSkipButton { get; set; }

        public bool ShowUpdateAvailable(string currentVersion, AppCastItem update)
        {
            string text = $"Version {update.Version} is available (you have {currentVersion}).\n\nDownload and install it now?";
            return MessageBox.Show(text, update.Title ?? "Update available", MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes;
        }

        public void ShowVersionIsUpToDate(string currentVersion)
        {
            MessageBox.Show($"You have the latest version ({currentVersion}).", "No update available", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public void ShowCannotCheck(string reason)
        {
            MessageBox.Show($"Could not check for updates.\n\n{reason}", "Update", MessageBoxButton.OK, MessageBoxImage.Warning);
        }
    }

    public static class IconUtilities
    {
        public static ImageSource? ToImageSource(Icon? icon)
        {
            if (icon == null)
                return null;
            return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }
    }
}
