/*
 * Hosts the main shear wall editor. The left and top menus hold the user's inputs, and any change
 * in them is rebuilt into an SI-unit wall model, stored in the state service and recalculated.
 * That model is then pushed back into the menus and drawn with the latest result. Unit, selection
 * and size changes only redraw, because the stored model and result stay in SI. New and Open ask
 * to save unsaved work first and always end by refreshing the title and menus from the state
 * service's model, while undo and redo swap the stored model and redraw without rebuilding it from
 * the menus.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.IO;
using System.ComponentModel;
using System;
using Microsoft.Win32;
using CyveVik.Tool.Wall.DesktopUI.Services;
using CyveVik.Tool.Wall.DesktopUI.Models.V2;
using CyveVik.Tool.Wall.DesktopUI.ViewModels;
using System.Windows.Media.Imaging;
using WallOpening = CyveVik.Tool.Wall.DesktopUI.ViewModels.OpeningViewModel;
using LoadCombinationViewModel = CyveVik.Tool.Wall.DesktopUI.ViewModels.LoadCombinationViewModel;
using System.Windows.Input;
using Exceptionless;
using System.Threading.Tasks;

namespace CyveVik.Tool.Wall.DesktopUI
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Tracks whether the left menu is widened to show advanced options; UpdateAdvancedOption
        /// flips it each time it runs.
        /// </summary>
        bool _showingAdvancedOptions = false;

        private readonly StateService _stateService = StateService.GetInstance();

        private readonly LicenseService _licenseService = LicenseService.GetInstance();

        /// <summary>
        /// Read at each use, because the tracking instance is built only once a licence change
        /// names the user, after this window exists.
        /// </summary>
        private CyveVikShearWallTrackingService? _trackingService => CyveVikShearWallTrackingService.GetInstance();

        public MainWindow()
        {
            // Calculating before the controls are created makes a result available for the first
            // draw; the menus are then filled from the same model.
            _stateService.Calculate();
            InitializeComponent();
            LeftMenu.SetWall(_stateService.Model);
            TopMenu.SetStringerSettings(_stateService.Model.StringerSettings);
            SetTitle();
            // Unit changes affect only how values are shown, so they redraw without rebuilding the
            // SI model.
            UnitService.AxesConverter.OnUnitsChanged += _OnUnitsChanged;
            UnitService.StringersOffsetConverter.OnUnitsChanged += _OnUnitsChanged;
            UnitService.ForceConverter.OnUnitsChanged += _OnUnitsChanged;
            UnitService.DistributedForceConverter.OnUnitsChanged += _OnUnitsChanged;

            // Edits rebuild and recalculate the model, while a new selection in the left menu only
            // redraws.
            LeftMenu.PropertiesChangedEvent += Menu_PropertiesChangedEvent;
            TopMenu.PropertiesChangedEvent += Menu_PropertiesChangedEvent;
            LeftMenu.SelectedChangedEvent += LeftMenu_SelectedChangedEvent;
            _licenseService.LicenseChangedEvent += _licenseService_LicenseChangedEvent;
        }

        private void RefreshWindow()
        {
            UpdateState();
            UpdateCanvas();
        }

        private void Menu_PropertiesChangedEvent(object sender, EventArgs e)
        {
            RefreshWindow();
        }

        private void LeftMenu_SelectedChangedEvent(object sender, EventArgs e)
        {
            UpdateCanvas();
        }

        private void _licenseService_LicenseChangedEvent(object sender, EventArgs e)
        {
            // Dispatcher.Invoke runs the refresh on the UI thread, so the handler also works when
            // the license event is raised from another thread.
            Dispatcher.Invoke(() =>
            {
                RefreshWindow();
            });
        }

        private void _OnUnitsChanged(object sender, EventArgs e)
        {
            UpdateCanvas();
        }

        /// <summary>
        /// Reads the current inputs from both menus into a new model, then writes the stored model
        /// back into the menus so they show what the state service holds, and puts its error text
        /// under the drawing.
        /// </summary>
        private void UpdateState()
        {
            GetNewWallState(
                LeftMenu.WallGeometryView.WallGeometry,
                LeftMenu.OpeningView.Openings,
                TopMenu.Model,
                LeftMenu.LoadCombinationView.LoadCombinations);

            LeftMenu.SetWall(_stateService.Model);
            TopMenu.SetStringerSettings(_stateService.Model.StringerSettings);

            ErrorMessage.Text = _stateService.ErrorMessage;
        }

        private void UpdateCanvas()
        {
            // Drawing needs a selected load combination; the one drawn is looked up by name in the
            // left menu's model, and if no name matches, null is passed on. Watermarks are added
            // after this check, so they apply even when the drawing is not updated.
            if (LeftMenu.Model != null && _stateService.Model != null && LeftMenu.LoadCombinationView.SelectedLoadCombination != null)
            {
                //When updating canvas for load combination fill,
                //load combination must be in SI units to be able to be compared to the data result
                TheDrawing.UpdateCanvas(
                    _stateService.Model, 
                    LeftMenu.Model.LoadCombinations
                        .FirstOrDefault(item => item.Name == LeftMenu.LoadCombinationView.SelectedLoadCombination.GetLoadCombination(_stateService.Model.Height)!.Name),
                    _stateService.Result);
            }

            if (_licenseService.GetLicense()?.ShowWatermark() ?? false)
            {
                TheDrawing.AddWaterMarks(_licenseService.GetLicense().WatermarkText());
            }
        }

        /// <summary>
        /// Builds the wall from the view models with every length and force converted to SI. Load
        /// combinations are converted with the height of the model currently stored, and
        /// documentation settings are carried over from it, since the menus don't edit them. If any
        /// conversion or the constructor throws, the stored model and result stay as they were.
        /// </summary>
        private void GetNewWallState(WallGeometryViewModel wallGeometry, IEnumerable<WallOpening> openings, StringerSettings stringersSettings, IEnumerable<LoadCombinationViewModel> loadCombinations)
        {
            try
            {
                var userWall = new Models.V2.Wall(
                    wallGeometry.Width.GetSIValue(),
                    wallGeometry.Height.GetSIValue(),
                    wallGeometry.StringerDistanceLeft.GetSIValue(),
                    wallGeometry.StringerDistanceTop.GetSIValue(),
                    wallGeometry.StringerDistanceRight.GetSIValue(),
                    wallGeometry.StringerDistanceBottom.GetSIValue(),
                    openings.Select(item => item.GetOpening()),
                    stringersSettings,
                    loadCombinations.Select(item => item.GetLoadCombination(_stateService.Model.Height)),
                    wallGeometry.MaxCompression.GetSIValue(),
                    wallGeometry.XDistanceLeftAnchorage.GetSIValue(),
                    wallGeometry.XDistanceRightAnchorage.GetSIValue(),
                    wallGeometry.CalculateReaction,
                    _stateService.Model.DocumentationSettings);

                // Replacing the model before calculating keeps the result in step with the stored
                // model.
                _stateService.Model = userWall;
                _stateService.Calculate();
            }
            catch (Exception)
            {
                //user is typing before assigning the value
            }
        }

        #region ToolBar
        private void SetTitle()
        {
            Title = "CyveVik ShearWall - " + _stateService.GetFileName();
        }

        private void Expander_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            UpdateAdvancedOption();
        }

        /// <summary>
        /// Switches between the narrow 350-wide menu and the 600-wide one that shows advanced
        /// options; 350 matches the width set in the window's markup.
        /// </summary>
        private void UpdateAdvancedOption()
        {
            if (_showingAdvancedOptions)
            {
                LeftMenuScrollViewer.Width = 350;
                LeftMenu.HideAdvancedOptions();
                _showingAdvancedOptions = false;
            }
            else
            {
                LeftMenuScrollViewer.Width = 600;
                LeftMenu.ShowAdvancedOptions();
                _showingAdvancedOptions = true;
            }
        }

        private async void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Flipping the flag first makes the next call land on the hiding branch: false becomes
            // true, then UpdateAdvancedOption sets width 350, hides the options and resets the
            // flag to false.
            _showingAdvancedOptions = !_showingAdvancedOptions;
            UpdateAdvancedOption();
            UpdateCanvas();
            _licenseService.ConfigureLicenseWarningWindow(this);
            // When there is no tracking service, a completed task is awaited instead.
            await (_trackingService?.TrackSessionStarted() ?? Task.CompletedTask);
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateCanvas();
        }

        /// <summary>
        /// The restored model is written into the menus and redrawn directly; UpdateState is not
        /// called, so the menus' values are not rebuilt into a new model.
        /// </summary>
        private void Undo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            _stateService.Undo();
            LeftMenu.SetWall(_stateService.Model);
            TopMenu.SetStringerSettings(_stateService.Model.StringerSettings);
            UpdateCanvas();
        }

        private void Redo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            _stateService.Redo();
            LeftMenu.SetWall(_stateService.Model);
            TopMenu.SetStringerSettings(_stateService.Model.StringerSettings);
            UpdateCanvas();
        }

        private void New_Click(object sender, EventArgs e)
        {
            bool goAhead = true;
            // Yes saves before continuing, which may open Save As, and continues only once saved;
            // No continues without saving; Cancel keeps the current model.
            if (!_stateService.IsSaved())
            {
                MessageBoxResult result = MessageBox.Show(
                    "Do you want to save?",
                    "Save?",
                     MessageBoxButton.YesNoCancel,
                     MessageBoxImage.Warning);

                if (result == MessageBoxResult.Cancel)
                {
                    goAhead = false;
                }
                else if (result == MessageBoxResult.Yes)
                {
                    Save_Click(sender, null);
                    // A cancelled or failed save keeps the current model.
                    goAhead = _stateService.IsSaved();
                }
            }
            if (goAhead)
            {
                _stateService.NewModel();
                LeftMenu.SetWall(_stateService.Model);
                TopMenu.SetStringerSettings(_stateService.Model.StringerSettings);
            }
            // Runs even after Cancel, refreshing the title and rebuilding the model from the
            // menus.
            SetTitle();
            RefreshWindow();
        }

        private void Open_Click(object sender, EventArgs e)
        {
            bool goAhead = true;
            if (!_stateService.IsSaved())
            {
                MessageBoxResult result = MessageBox.Show(
                    "Do you want to save?",
                    "Save?",
                     MessageBoxButton.YesNoCancel,
                     MessageBoxImage.Warning);

                if (result == MessageBoxResult.Cancel)
                {
                    goAhead = false;
                }
                else if (result == MessageBoxResult.Yes)
                {
                    Save_Click(sender, null);
                    goAhead = _stateService.IsSaved();
                }
            }

            if (goAhead)
            {
                OpenFileDialog openFileDialog = new()
                {
                    Filter = $"CyveVik ShearWall Model (*{DataAccessService.FileExtension})|*{DataAccessService.FileExtension}*"
                };

                if (openFileDialog.ShowDialog() == true)
                {
                    // Masking the HResult keeps its low 16 bits, where the Win32 error code sits;
                    // code 32 is handled as the file being held by another program, and any other
                    // failure gets the generic message.
                    try
                    {
                        _stateService.LoadModelFromFile(openFileDialog.FileName);
                    }
                    catch (IOException ioex) when ((ioex.HResult & 0xFFFF) == 32)
                    {
                        MessageBox.Show("File is already open in another program.");
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("File could not be opened, make sure have have the latest version of CyveVik installed.");
                    }
                }
            }
            // Runs whether or not a file was loaded, so the title, menus and drawing match the
            // state service's model afterwards.
            SetTitle();
            LeftMenu.SetWall(_stateService.Model);
            TopMenu.SetStringerSettings(_stateService.Model.StringerSettings);
            RefreshWindow();
        }

        /// <summary>
        /// Passes null instead of a path to SaveModelToFile; if that throws for any reason, the
        /// user is sent to the Save As dialog to pick a file.
        /// </summary>
        internal void Save_Click(object sender, EventArgs? e)
        {
            try
            {
                _stateService.SaveModelToFile(null);
            }
            catch
            {
                SaveAs_Click(sender, e);
            }
        }

        private void SaveAs_Click(object sender, EventArgs? e)
        {
            // The dialog starts in the folder of the last saved file, offers the current file name
            // and adds the model extension when the user leaves it out.
            SaveFileDialog fileDialog = new()
            {
                Filter = $"CyveVik ShearWall Model (*{DataAccessService.FileExtension})|*{DataAccessService.FileExtension}*",
                FileName = _stateService.GetFileName(),
                FilterIndex = 1,
                DefaultExt = DataAccessService.FileExtension,
                AddExtension = true,
                RestoreDirectory = true,
                InitialDirectory = Path.GetDirectoryName(_stateService.SavedFilePath)
            };

            if (fileDialog.ShowDialog() == true)
            {
                try
                {
                    _stateService.SaveModelToFile(fileDialog.FileName);
                }
                catch (IOException ioex) when ((ioex.HResult & 0xFFFF) == 32)
                {
                    MessageBox.Show("The file is currently open in another program.");
                }
                catch (UnauthorizedAccessException)
                {
                    MessageBox.Show("You don’t have permission to save to this file.");
                }
                catch (Exception ex)
                {
                    // Unexpected failures are sent to Exceptionless before the message is shown;
                    // sharing and permission errors are only shown.
                    ex.ToExceptionless().Submit();
                    MessageBox.Show("Could not save the file: " + ex.Message);
                }
            }

            // Runs even when the dialog was cancelled, so the title reflects whatever file the
            // state service now holds.
            SetTitle();
        }

        private void Export_Click(object sender, EventArgs? e)
        {
            // Serializing to JSON and back gives the export window its own copy, so edits made
            // there don't change the model's settings object directly.
            var documentationSettings = JsonService.ConvertToModel<DocumentationSettings>(
                JsonService.ConvertToJson(_stateService.Model.DocumentationSettings))!;
           
            Windows.ExportSettings.ExportSettingsWindow exportSettingsWindow = new(documentationSettings)
            {
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            exportSettingsWindow.ShowDialog();
        }

        private async void Convert_Click(object sender, RoutedEventArgs e)
        {
            // Hands the stored model to the state service's conversion, then records the export
            // with the tracking service.
            _stateService.Convert();
            await (_trackingService?.TrackExportToCyveVik() ?? Task.CompletedTask);
        }

        private async void Copy_Click(object sender, RoutedEventArgs e)
        {
            CopyUIElementToClipboard(TheDrawing);
            await (_trackingService?.TrackCopyToClipboard() ?? Task.CompletedTask);
        }

        private void CopyUIElementToClipboard(FrameworkElement element)
        {
            RenderTargetBitmap bitmap = GetRenderTargetBitmap(element);
            Clipboard.SetImage(bitmap);
        }

        /// <summary>
        /// Rounds the element's size to whole pixels at 96 DPI, one pixel per device-independent
        /// unit; for example, an ActualWidth of 812.6 gives 813 pixels. The element is painted
        /// through a VisualBrush into a rectangle at 0,0, so its position inside the window doesn't
        /// shift the image.
        /// </summary>
        private RenderTargetBitmap GetRenderTargetBitmap(FrameworkElement element)
        {
            double width = element.ActualWidth;
            double height = element.ActualHeight;

            var renderBitmap = new RenderTargetBitmap(
                (int)Math.Round(width),
                (int)Math.Round(height),
                96.0,
                96.0,
                PixelFormats.Default);

            var drawingVisual = new DrawingVisual();
            using (var drawingContext = drawingVisual.RenderOpen())
            {
                var brush = new VisualBrush(element);
                drawingContext.DrawRectangle(brush, null, new Rect(new System.Windows.Point(0, 0), new System.Windows.Size(width, height)));
            }

            renderBitmap.Render(drawingVisual);
            return renderBitmap;
        }
        #endregion

        private void CyveVikShearWallMainWindow_Closing(object sender, CancelEventArgs e)
        {
            // Cancel sets e.Cancel so the window stays open; Yes saves first, and closes only once
            // saved, and No closes without saving.
            if (!_stateService.IsSaved())
            {
                MessageBoxResult result = MessageBox.Show(
                    "Do you want to save?",
                    "Save?",
                     MessageBoxButton.YesNoCancel,
                     MessageBoxImage.Warning);

                if (result == MessageBoxResult.Cancel)
                {
                    e.Cancel = true;
                }
                else if (result == MessageBoxResult.Yes)
                {
                    Save_Click(sender, null);
                    // A cancelled or failed save keeps the window open.
                    e.Cancel = !_stateService.IsSaved();
                }
            }
        }
    }
}
