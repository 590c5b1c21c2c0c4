using System.ComponentModel;
using System.Windows;
using DorroNix.Library.Enums;
using DorroNix.WPFLibrary.Services;

namespace DorroNix.WPFLibrary.WPFControls
{
    /// <summary>
    /// Watches the license service and shows a warning over the owner whenever the user has no
    /// access, hiding again when access returns. Nobody keeps a reference to it: the service's
    /// events do, until the owner closes.
    /// </summary>
    public partial class LicenseWarningWindow : Window
    {
        private readonly WPFLicenseService _licenseService;
        private bool _ownerClosing;

        public LicenseWarningWindow(WPFLicenseService licenseService, Window owner)
        {
            InitializeComponent();
            _licenseService = licenseService;
            Owner = owner;
            owner.Closing += (sender, e) => _ownerClosing = !e.Cancel;
            // Sign-out clears the licence while SignedIn is still true and only then changes the
            // user, so both events refresh the warning.
            _licenseService.LicenseChangedEvent += LicenseService_Changed;
            _licenseService.UserChangedEvent += LicenseService_Changed;
            Closed += (sender, e) =>
            {
                _licenseService.LicenseChangedEvent -= LicenseService_Changed;
                _licenseService.UserChangedEvent -= LicenseService_Changed;
            };
            UpdateWarning();
        }

        private void UpdateWarning()
        {
            if (_licenseService.GetAccess() != AccessType.NoAccess)
            {
                Hide();
                return;
            }

            if (_licenseService.SignedIn)
            {
                string? reason = _licenseService.License?.ErrorMessage;
                MessageText.Text = $"No valid license was found for {_licenseService.UserName}."
                    + (string.IsNullOrEmpty(reason) ? "" : "\n" + reason);
                SignInButton.Content = "Try again";
            }
            else
            {
                MessageText.Text = "You are not signed in. Sign in to get a license.";
                SignInButton.Content = "Sign in";
            }

            if (!IsVisible)
                Show();
        }

        /// <summary>
        /// The events may come from the renewal timer's thread.
        /// </summary>
        private void LicenseService_Changed(object? sender, EventArgs e)
        {
            Dispatcher.Invoke(UpdateWarning);
        }

        private async void SignIn_Click(object sender, RoutedEventArgs e)
        {
            SignInButton.IsEnabled = false;
            await _licenseService.SignInAndRequestLicense();
            SignInButton.IsEnabled = true;
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// Closing by the user only hides the window, so it can warn again; it closes with its
        /// owner.
        /// </summary>
        private void Window_Closing(object? sender, CancelEventArgs e)
        {
            if (_ownerClosing)
                return;

            e.Cancel = true;
            Hide();
        }
    }
}
