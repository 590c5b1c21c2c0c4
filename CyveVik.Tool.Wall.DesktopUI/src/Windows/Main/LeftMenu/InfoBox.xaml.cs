/*
 * Shows the current licence's name and an owner caption, and a visibility flag that shows the
 * caption only for a Pro licence, all as bindable properties. The getters hold no cached state:
 * each one asks the shared licence service on every read. When the service reports a licence
 * change, the control raises PropertyChanged for all three properties on its own thread so that
 * bindings read them again.
 */
using CyveVik.Tool.Wall.DesktopUI.Enums;
using CyveVik.Tool.Wall.DesktopUI.Models.V2;
using CyveVik.Tool.Wall.DesktopUI.Services;
using CyveVik.Tool.Wall.DesktopUI.ViewModels;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace CyveVik.Tool.Wall.DesktopUI.Windows.Main.LeftMenu
{
    public partial class InfoBox : UserControl, INotifyPropertyChanged
    {

        private readonly LicenseService _licenseService = LicenseService.GetInstance();

        public InfoBox()
        {
            InitializeComponent();
            // The subscription is made once per instance and is never removed in this class.
            this._licenseService.LicenseChangedEvent += LicenseService_LicenseChangedEvent;
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        public string? LicenseType
        {
            get
            {
                return this._licenseService.GetLicense()?.Name;
            }
        }

        public string? LicenseText
        {
            get
            {
                // A null owner concatenates as empty text, giving just " License".
                return this._licenseService.GetLicenseOwner() + " License";
            }
        }

        public Visibility LicenseTextVisibility
        {
            get
            {
                // The caption is visible only when a licence exists and it equals License.Pro;
                // every other licence collapses it.
                if (this._licenseService.GetLicense() == null || this._licenseService.GetLicense() != Enums.License.Pro)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void LicenseService_LicenseChangedEvent(object? sender, EventArgs e)
        {
            // Invoke runs the notifications on the control's dispatcher thread and blocks the
            // raising thread until they finish.
            this.Dispatcher.Invoke(() =>
            {
                this.OnPropertyChanged("LicenseType");
                this.OnPropertyChanged("LicenseText");
                this.OnPropertyChanged("LicenseTextVisibility");
            });
        }
    }
}
