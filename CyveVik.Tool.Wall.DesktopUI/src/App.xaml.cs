/*
 * Runs the desktop app's start-up, licence handling, usage tracking and shutdown. The static
 * constructor fixes the culture and takes the shared state and licence services. Startup shows a
 * loading window, checks or requests the licence, then shows the main window. A licence change for
 * a different user rebuilds tracking with the user's company or university profile. On exit the
 * licence is released and the tracking session is ended, and an error handler offers to save the
 * model before closing.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Win32;
using CyveVik.Tool.Wall.DesktopUI.Services;
using Exceptionless;
using DorteRen.MPLibrary.Models;
using CyveVik.Tool.Wall.DesktopUI.Models;
using ZenraTor.WPF.Library.Windows;

namespace CyveVik.Tool.Wall.DesktopUI
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private static readonly StateService _stateService;
        private static readonly LicenseService _licenseService;

        static App()
        {
            // Both services come from GetInstance, so every handler here works on the same shared
            // instances.
            _stateService = StateService.GetInstance();
            _licenseService = LicenseService.GetInstance();
            // Sets en-US as the default for every new thread, so number and date formatting does
            // not follow the machine's regional settings.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US");
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");

            // ExceptionService is only instantiated when no debugger is attached.
            if (!Debugger.IsAttached)
                ExceptionService.Instantiate();
        }

        /// <summary>
        /// Triggers when application is started
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Application_Startup(object sender, StartupEventArgs e)
        {
            // Do things before rendering UI here...
            Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
            var loadingWindow = new LoadingWindow("Loading CyveVik Shearwall...");
            loadingWindow.Show();

            var mainWindow = new MainWindow();
            this.MainWindow = mainWindow;

            // Subscribed before RoutineCheck runs, so a licence change raised during that check
            // reaches the handler and sets up tracking.
            _licenseService.LicenseChangedEvent += _licenseService_LicenseChangedEvent;

            if (!_licenseService.FileExists())
            {
                // Without a licence file, no routine check is run and the user is asked to
                // activate, that is to sign in and request a licence.
                await _licenseService.SignIn();
            }
            else
            {
                try
                {
                    // The low 16 bits of HResult equal to 0x20 is the Win32 sharing-violation
                    // code, which the first catch turns into a specific message; any other failure
                    // is reported and shown generically.
                    await _licenseService.RoutineCheck();
                }
                catch (System.IO.IOException ex) when ((ex.HResult & 0xFFFF) == 0x20)
                {
                    MessageBox.Show("The license file is currently exclusively held (is being accessed) by another process.", "I/0 Exception occurred while fetching license");
                }
                catch (Exception ex)
                {
                    ex.ToExceptionless().SetSystemLogContext().Submit();
                    MessageBox.Show("An unexpected error occurred while fetching license.", "Unexpected error occurred while fetching license");
                }
            }

            // The model recalculated after the licence check becomes the saved starting point.
            _stateService.SaveModelState();

            // The main window is shown before the loading window closes, so at least one window
            // stays open and the default shutdown on last window close is not triggered.
            mainWindow.Show();
            loadingWindow.Close();
            UpdateService.GetInstance().Start();
        }

        /// <summary>
        /// Triggers when application's license is modified during routine check up
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void _licenseService_LicenseChangedEvent(object sender, EventArgs e)
        {

            var user = _licenseService.GetUser();

            // Tracking is rebuilt only when the user differs from the tracked one; with no
            // tracking instance yet, the left side is null, so it is always rebuilt.
            if (user != null && CyveVikShearWallTrackingService.GetInstance()?.SuperProperties?.UserId != user?.UserId.ToString())
                await PrepareTracking();
        }

        private async void Application_Exit(object sender, ExitEventArgs e)
        {
            // Blocks for at most one second and then continues whether or not the release has
            // finished.
            _licenseService.ReleaseLicense().Wait(1000);
            // When no tracking instance exists, a completed task is awaited instead.
            await (CyveVikShearWallTrackingService.GetInstance()?.TrackSessionEnded() ?? Task.CompletedTask);
        }

        private static void Current_DispatcherUnhandledException(object sender,
            DispatcherUnhandledExceptionEventArgs e)
        {
            e.Exception
                .ToExceptionless()
                .Submit();

            const string firstPrompt = "An unexpected error occurred :(\nCyveVik ShearWall will close, do you want to save your work?";
            const string secondPrompt = "Are you sure?";

            var result = MessageBox.Show(firstPrompt, "An unexpected error occurred :(", MessageBoxButton.YesNoCancel, MessageBoxImage.Error);

            // Starts as No, so Cancel on the first prompt also opens the save dialog. Yes saves.
            // No leads to "Are you sure?", where only a No answer saves.
            var confirmation = MessageBoxResult.No;
            if(result == MessageBoxResult.No)
                confirmation = MessageBox.Show(secondPrompt, secondPrompt, MessageBoxButton.YesNoCancel, MessageBoxImage.Error);

            if (result == MessageBoxResult.Yes || confirmation == MessageBoxResult.No)
            {
                // Pre-filled with the current file name and the directory of the last saved path.
                var saveFileDialog = new SaveFileDialog
                {
                    Filter = $"CyveVik ShearWall Model (*{DataAccessService.FileExtension})|*{DataAccessService.FileExtension}*",
                    FileName = _stateService.GetFileName(),
                    FilterIndex = 1,
                    DefaultExt = $"{DataAccessService.FileExtension}",
                    AddExtension = true,
                    RestoreDirectory = true,
                    InitialDirectory = System.IO.Path.GetDirectoryName(_stateService.SavedFilePath)
                };

                if (saveFileDialog.ShowDialog() == true)
                {
                    try
                    {
                        _stateService.SaveModelToFile(saveFileDialog.FileName);
                    }

                    catch (System.IO.IOException ex) when ((ex.HResult & 0xFFFF) == 0x20)
                    {
                        MessageBox.Show("The file is currently open in another program.");

                    }

                    catch (UnauthorizedAccessException)
                    {
                        MessageBox.Show("You don’t have permission to save to this file.");
                    }
                    catch (Exception exception)
                    {
                        exception.ToExceptionless().Submit();
                        MessageBox.Show("Could not save the file: " + exception.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the tracking instance from the user's, company's, university's and licence's ids,
        /// then sends the user profile.
        /// </summary>
        private static async Task PrepareTracking()
        {
            var user = _licenseService.GetUser();
            if (user != null)
            {
                var trackingService = CyveVikShearWallTrackingService.BuildInstance(user.UserId, user.CompanyId, user.UniversityId, _licenseService.GetLicenseId());
                await trackingService.SetUserProfile(user);

                // A company takes precedence: when both ids are set, only the company profile is
                // sent, with the licence owner as its name.
                if (user.CompanyId != null)
                {
                    var companyProfile = new CompanyProfile(user.CompanyId.Value.ToString(), _licenseService.GetLicenseOwner());
                    await trackingService.SetCompanyProfile(companyProfile);
                }
                else if (user.UniversityId != null)
                {
                    var universityProfile = new UniversityProfile(user.UniversityId.Value.ToString(), _licenseService.GetLicenseOwner());
                    await trackingService.SetUniversityProfile(universityProfile);
                }
            }
        }
    }
}
