/*
 * Backs a wall-editing panel whose XAML binds to the wall view model and to unit labels read from
 * shared unit converters. The constructor builds a default wall, and SetWallGeometry later swaps
 * in a new wall. Every swap or unit change raises PropertyChanged so the bindings re-read their
 * values. Edits in the view model and accepted stringer dialogs are passed on through
 * PropertiesChangedEvent.
 */
using CyveVik.Tool.Wall.DesktopUI.Models.V2;
using CyveVik.Tool.Wall.DesktopUI.Services;
using CyveVik.Tool.Wall.DesktopUI.ViewModels;
using CyveVik.Tool.Wall.DesktopUI.Windows.StringerSettings;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace CyveVik.Tool.Wall.DesktopUI.Windows.Main.LeftMenu
{
    /// <summary>
    /// Interaction logic for WallGeometryUC.xaml
    /// </summary>
    public partial class WallGeometryUC : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Shared state object that supplies the documentation settings for the default wall and
        /// the model handed to the stringer dialog.
        /// </summary>
        private readonly StateService _stateService = StateService.GetInstance();
        public WallGeometryUC()
        {
            InitializeComponent();
            UnitService.AxesConverter.OnUnitsChanged += AxesConverter_OnUnitsChanged;
            UnitService.StringersOffsetConverter.OnUnitsChanged += StringersOffsetConverter_OnUnitsChanged;
            UnitService.DistributedForceConverter.OnUnitsChanged += (_, _) => ResetBinding();
            // Bindings get real data before SetWallGeometry is ever called, using the shared
            // model's documentation settings.
            WallGeometry = new(
                 new Models.V2.Wall(
                     6,
                     3,
                     0.05,
                     0.05,
                     0.05,
                     0.05,
                     [],
                     new Models.V2.StringerSettings(),
                     [new("LoadCombination 1")],
                     100000,
                     0.5,
                     0.5,
                     true,
                     _stateService.Model.DocumentationSettings));
            ResetBinding();
        }

        public event EventHandler<EventArgs>? PropertiesChangedEvent;
        public event PropertyChangedEventHandler? PropertyChanged;

        #region Properties
        public WallGeometryViewModel WallGeometry { get; private set; }
        /// <summary>
        /// Unit labels fall back to an empty string when a converter has no display unit, so bound
        /// text never receives null.
        /// </summary>
        public string AxesUnit
        {
            get => UnitService.AxesConverter.DisplayUnit ?? "";
        }
        public string StringerUnit
        {
            get => UnitService.StringersOffsetConverter.DisplayUnit ?? "";
        }
        public string DistributedForceUnit
        {
            get => UnitService.DistributedForceConverter.DisplayUnit ?? "";
        }
        #endregion

        #region Methods
        /// <summary>
        /// Unhooks the old view model before replacing it, so edits to a discarded wall are no
        /// longer forwarded. Removing a handler that was never added does nothing, so the first
        /// call is harmless.
        /// </summary>
        internal void SetWallGeometry(Models.V2.Wall wall)
        {
            WallGeometry.PropertiesChangedEvent -= _PropertiesChangedEvent;
            WallGeometry = new(wall);
            WallGeometry.PropertiesChangedEvent += _PropertiesChangedEvent;
            ResetBinding();
        }
        /// <summary>
        /// Exactly one of the two grids is shown at a time; Collapsed also frees the hidden grid's
        /// layout space.
        /// </summary>
        internal void HideAdvancedOptions()
        {
            NormalGrid.Visibility = Visibility.Visible;
            AdvancedGrid.Visibility = Visibility.Collapsed;
        }
        internal void ShowAdvancedOptions()
        {
            NormalGrid.Visibility = Visibility.Collapsed;
            AdvancedGrid.Visibility = Visibility.Visible;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Raises change notices for WallGeometry and the three unit labels, so a unit change shows
        /// in every label.
        /// </summary>
        private void ResetBinding()
        {
            // Force binding update for the new data model
            OnPropertyChanged(nameof(WallGeometry));
            OnPropertyChanged(nameof(AxesUnit));
            OnPropertyChanged(nameof(StringerUnit));
            OnPropertyChanged(nameof(DistributedForceUnit));
        }

        #region Events Methods
        private void AxesConverter_OnUnitsChanged(object? sender, EventArgs e) => ResetBinding();
        private void StringersOffsetConverter_OnUnitsChanged(object? sender, EventArgs e) => ResetBinding();


        /// <summary>
        /// Re-raises with this control as sender, so listeners see the panel rather than the view
        /// model.
        /// </summary>
        private void _PropertiesChangedEvent(object? sender, EventArgs e) => PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);

        private void OnPropertyChanged([CallerMemberName] string? propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        /// <summary>
        /// Opens a modal dialog owned by the host window. Settings are applied and the change is
        /// reported only when the user accepts and the host is a MainWindow; cancelling leaves
        /// everything unchanged.
        /// </summary>
        private void StringerSettings_Click(object sender, RoutedEventArgs e)
        {
            var rootWindow = Window.GetWindow(this);
            var window = new StringerSettingsWindow(_stateService.Model.StringerSettings, _stateService.Model)
            {
                Owner = rootWindow
            };
            if (window.ShowDialog() == true && rootWindow is MainWindow mainWindow)
            {
                mainWindow.TopMenu.SetStringerSettings(window.GetStringerSettings());
                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Event handlers
        private void CalculateReaction_Click(object sender, RoutedEventArgs e)
        {

        }
        #endregion
        #endregion
    }
}
