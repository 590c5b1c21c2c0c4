/*
 * Shows a WPFLicenseService's sign-in state as a menu entry whose header and sub-items are rebuilt
 * by Update whenever the service reports a user or license change. Until SetLicenseService is
 * called, every click handler returns early and the header stays "Sign in". The three sub-items
 * are created once and added again on each rebuild, so their click handlers are wired only in the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;
using Exceptionless;
using DorroNix.Library.Enums;
using DorroNix.WPFLibrary.Services;

namespace DorroNix.WPFLibrary.WPFControls
{
    /// <summary>
    /// The user's menu entry. Signed out it reads "Sign in" and signs in when clicked; signed in it
    /// shows the user's name, the license, the university request and sign out.
    /// </summary>
    public class UserMenuItem : MenuItem
    {
        private WPFLicenseService? _licenseService;
        /// <summary>
        /// Disabled so the license line only displays the access level and cannot be clicked.
        /// </summary>
        private readonly MenuItem _licenseItem = new() { IsEnabled = false };
        private readonly MenuItem _universityRequestItem = new() { Header = "University request" };
        private readonly MenuItem _signOutItem = new() { Header = "Sign out" };

        public UserMenuItem()
        {
            Header = "Sign in";
            Click += SignIn_Click;
            _universityRequestItem.Click += UniversityRequest_Click;
            _signOutItem.Click += SignOut_Click;
        }

        /// <summary>
        /// Removing the handlers from the previous service first keeps exactly one subscription,
        /// even when the same service is passed twice.
        /// </summary>
        public void SetLicenseService(WPFLicenseService licenseService)
        {
            if (_licenseService != null)
            {
                _licenseService.UserChangedEvent -= LicenseService_Changed;
                _licenseService.LicenseChangedEvent -= LicenseService_Changed;
            }

            _licenseService = licenseService;
            _licenseService.UserChangedEvent += LicenseService_Changed;
            _licenseService.LicenseChangedEvent += LicenseService_Changed;
            Update();
        }

        private void Update()
        {
            // Clearing first leaves a signed-out entry with no sub-items, so it acts as a plain
            // clickable item.
            Items.Clear();
            if (_licenseService == null || !_licenseService.SignedIn)
            {
                Header = "Sign in";
                return;
            }

            Header = _licenseService.UserName;
            AccessType access = _licenseService.GetAccess();
            // NoAccess reads "No license"; any other value reads its enum name followed by
            // "license".
            _licenseItem.Header = access == AccessType.NoAccess ? "No license" : $"{access} license";
            Items.Add(_licenseItem);
            Items.Add(_universityRequestItem);
            Items.Add(_signOutItem);
        }

        /// <summary>
        /// The events may come from the renewal timer's thread.
        /// </summary>
        private void LicenseService_Changed(object? sender, EventArgs e)
        {
            Dispatcher.Invoke(Update);
        }

        /// <summary>
        /// Click bubbles up from the sub-items, so only a click on this item while signed out signs
        /// in.
        /// </summary>
        private async void SignIn_Click(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource != this || _licenseService == null || _licenseService.SignedIn)
                return;

            // Disabling blocks a second sign-in while the first is awaited; re-enabling is reached
            // because SignInAndRequestLicense catches its own exceptions.
            IsEnabled = false;
            await _licenseService.SignInAndRequestLicense();
            IsEnabled = true;
        }

        private void UniversityRequest_Click(object sender, RoutedEventArgs e)
        {
            if (_licenseService == null)
                return;

            // The window containing this menu becomes the owner, and ShowDialog blocks until the
            // form closes.
            var window = new UniversityRequestWindow(_licenseService) { Owner = Window.GetWindow(this) };
            window.ShowDialog();
        }

        private async void SignOut_Click(object sender, RoutedEventArgs e)
        {
            if (_licenseService == null)
                return;

            try
            {
                // The menu is not updated here; the service's change events trigger Update.
                await _licenseService.SignOut();
            }
            catch (Exception ex)
            {
                ex.ToExceptionless().Submit();
                MessageBox.Show("Sign-out failed: " + ex.Message, "Sign out", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
    }
}
