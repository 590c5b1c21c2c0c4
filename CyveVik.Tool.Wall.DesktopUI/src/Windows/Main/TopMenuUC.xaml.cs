/*
 * Hosts the main window's top menu: each click handler opens a modal dialog, a web page or an
 * update check. The stringer settings live in Model, which can be set by the host through
 * SetStringerSettings and is replaced when the settings dialog is accepted. PropertiesChangedEvent
 * then tells the host to read the new Model. Unit changes are saved through UnitService rather
 * than kept here.
 */
using CyveVik.Tool.Wall.DesktopUI.Extensions;
using CyveVik.Tool.Wall.DesktopUI.Models.V2;
using CyveVik.Tool.Wall.DesktopUI.Properties;
using CyveVik.Tool.Wall.DesktopUI.Services;
using CyveVik.Tool.Wall.DesktopUI.Windows.StringerSettings;
using ZenraTor.WPF.Library.Windows;
using PolyUnits.DesktopUI.Library;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace CyveVik.Tool.Wall.DesktopUI.Windows.Main
{
    /// <summary>
    /// Interaction logic for TopMenuUC.xaml
    /// </summary>
    public partial class TopMenuUC : UserControl
    {
        /// <summary>
        /// Service instances are fetched once through GetInstance and used by the user menu, the
        /// settings dialog, the update check and the About box.
        /// </summary>
        private readonly LicenseService _licenseService = LicenseService.GetInstance();
        private readonly StateService _stateService = StateService.GetInstance();
        private readonly UpdateService _updateService = UpdateService.GetInstance();

        /// <summary>
        /// Model starts as a default object, so the settings window gets a non-null value even
        /// before SetStringerSettings is called.
        /// </summary>
        public Models.V2.StringerSettings Model { get; private set; } = new();
        /// <summary>
        /// Raised only after the stringer settings dialog returns true and Model has already been
        /// replaced, so handlers can read the new Model.
        /// </summary>
        public event EventHandler<EventArgs> PropertiesChangedEvent;

        public TopMenuUC()
        {
            InitializeComponent();

            // Must follow InitializeComponent, because UserMenu only exists once the XAML has
            // loaded.
            _licenseService.ConfigureUserMenu(UserMenu);
        }

        internal void SetStringerSettings(Models.V2.StringerSettings stringerSettings)
        {
            // A null argument falls back to default settings, which keeps Model non-null.
            Model = stringerSettings ?? new Models.V2.StringerSettings();
        }

        private void UnitSettings_Click(object sender, RoutedEventArgs e)
        {
            var view = new UnitSettingsView();
            view.Owner = Window.GetWindow(this);
            // The handler is attached before ShowDialog so that default-unit changes made inside
            // the modal dialog are saved as they happen.
            view.OnDefaultUnitsChanged += UnitSettingsView_OnDefaultUnitsChanged;
            view.AddUnitConverter(UnitService.AxesConverter);
            view.AddUnitConverter(UnitService.StringersOffsetConverter);
            view.AddUnitConverter(UnitService.DistributedForceConverter);
            view.AddUnitConverter(UnitService.ForceConverter);

            // ShowDialog returns a nullable bool, so a cancel or a null result skips the relayout.
            if (view.ShowDialog() == true)
            {
                UpdateLayout();
                InvalidateVisual();
            }
        }

        private void UnitSettingsView_OnDefaultUnitsChanged(object sender, EventArgs e)
        {
            UnitService.SaveDefaultUnits();
        }

        private void StringersSettings_Click(object sender, RoutedEventArgs e)
        {
            var owner = Window.GetWindow(this);

            // The window receives the current Model and the state service's model. If the dialog
            // is cancelled, Model stays unchanged and no event is raised.
            var view = new StringerSettingsWindow(Model, _stateService.Model);
            view.Owner = owner;

            if (view.ShowDialog() == true)
            {
                Model = view.GetStringerSettings();

                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        private void OnlineHelp_Click(object sender, RoutedEventArgs e)
        {
            // UseShellExecute must be true to open a web address in the default handler, because
            // .NET Core defaults it to false.
            var processStartInfo = new ProcessStartInfo
            {
                FileName = "https://www.vendor.example/CyveVik/Help/",
                UseShellExecute = true
            };

            Process.Start(processStartInfo);
        }

        private void SendFeedback_Click(object sender, RoutedEventArgs e)
        {
            var processStartInfo = new ProcessStartInfo
            {
                FileName = "https://www.vendor.example/Contact",
                UseShellExecute = true
            };

            Process.Start(processStartInfo);
        }

        private void Documentation_Click(object sender, RoutedEventArgs e)
        {
            var processStartInfo = new ProcessStartInfo
            {
                FileName = "https://www.vendor.example/Downloads/CyveVik%20ShearWall%20documentation.pdf",
                UseShellExecute = true
            };

            Process.Start(processStartInfo);
        }

        /// <summary>
        /// The handler is async void because event handlers must return void, and it awaits the
        /// manual update check.
        /// </summary>
        private async void CheckForUpdates_Click(object sender, RoutedEventArgs e)
        {
            await _updateService.CheckForUpdatesManually();
        }

        private void About_Click(object sender, RoutedEventArgs e)
        {
            // "None" is shown in the About box when no licence is loaded.
            string licenceName = "None";

            if (_licenseService.GetLicense() != null)
            {
                licenceName = _licenseService.GetLicense().Name;
            }

            var aboutView = new About(Properties.Resources.CyveVik_ShearWall___Logo.ConvertToImageSource(),
              UpdateService.GetCurrentVersion(), licenceName, null);

            aboutView.Owner = Window.GetWindow(this);
            aboutView.ShowDialog();
        }
    }
}
