using System.Windows;
using Exceptionless;
using DorroNix.Library.Models;
using DorroNix.WPFLibrary.Services;

namespace DorroNix.WPFLibrary.WPFControls
{
    /// <summary>
    /// The form for a university (student) license request. It closes once the request has reached
    /// the server, whatever the server answers; an invalid email extension or a request that could
    /// not be sent is shown in the form.
    /// </summary>
    public partial class UniversityRequestWindow : Window
    {
        private readonly WPFLicenseService _licenseService;

        public UniversityRequestWindow(WPFLicenseService licenseService)
        {
            InitializeComponent();
            _licenseService = licenseService;
            EmailExtensionBox.Text = _licenseService.UserEmail?.Split('@').LastOrDefault() ?? "";
        }

        private async void Send_Click(object sender, RoutedEventArgs e)
        {
            var request = new UniversityRequest
            {
                UniversityName = UniversityNameBox.Text.Trim(),
                Country = CountryBox.Text.Trim(),
                UniversityEmailExtension = EmailExtensionBox.Text.Trim()
            };

            ErrorText.Text = "";
            SendButton.IsEnabled = false;
            try
            {
                await _licenseService.SendUniversityRequest(request);
                MessageBox.Show(this, "Your request has been sent.", Title);
                Close();
            }
            catch (ArgumentException ex)
            {
                ErrorText.Text = ex.Message;
            }
            catch (Exception ex)
            {
                ex.ToExceptionless().Submit();
                ErrorText.Text = "The request could not be sent: " + ex.Message;
            }
            finally
            {
                SendButton.IsEnabled = true;
            }
        }
    }
}
