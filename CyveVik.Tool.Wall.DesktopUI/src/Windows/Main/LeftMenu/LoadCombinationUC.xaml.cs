/*
 * Holds the bindable list of load-combination view models and the selected one.
 * SetLoadCombinations rebuilds the list from models for a wall. It keeps the previous selection by
 * name, or else falls back to the first item. While it runs, a flag suppresses
 * SelectedChangedEvent, so only selection changes made outside a rebuild raise it. Edit opens a
 * modal editor seeded from the current list. When the editor is confirmed, the list is rebuilt
 * from the editor's result and PropertiesChangedEvent is raised.
 */
using CyveVik.Tool.Wall.DesktopUI.Enums;
using CyveVik.Tool.Wall.DesktopUI.Models.V2;
using CyveVik.Tool.Wall.DesktopUI.Services;
using CyveVik.Tool.Wall.DesktopUI.ViewModels;
using CyveVik.Tool.Wall.DesktopUI.Windows.LoadCombinations;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CyveVik.Tool.Wall.DesktopUI.Windows.Main.LeftMenu
{
    /// <summary>
    /// Interaction logic for LoadCombinationUC.xaml
    /// </summary>
    public partial class LoadCombinationUC : UserControl, INotifyPropertyChanged
    {

        public ObservableCollection<LoadCombinationViewModel> LoadCombinations { get; set; } = [];
        /// <summary>
        /// Set for the length of a rebuild so that the selection changes caused by clearing and
        /// refilling the list do not raise SelectedChangedEvent.
        /// </summary>
        private bool _IsSettingLoadCombination = false;
        private readonly StateService _stateService = StateService.GetInstance();

        public LoadCombinationUC()
        {
            InitializeComponent();
        }

        public event EventHandler<EventArgs>? PropertiesChangedEvent;
        public event EventHandler<EventArgs>? SelectedChangedEvent;
        public event PropertyChangedEventHandler? PropertyChanged;

        public LoadCombinationViewModel? SelectedLoadCombination { get; set; }

        internal void SetLoadCombinations(IEnumerable<LoadCombination> loadCombinations, CyveVik.Tool.Wall.DesktopUI.Models.V2.Wall wall)
        {
            this._IsSettingLoadCombination = true;
            // The name is captured before Clear, because the old view model is discarded. For
            // example, if "ULS 1" was selected and the new list also holds an item named "ULS 1",
            // the first such item is selected again.
            string oldName = this.SelectedLoadCombination?.Name ?? "";
            this.LoadCombinations.Clear();
            foreach (LoadCombination loadCombination in loadCombinations)
            {
                this.LoadCombinations.Add(new LoadCombinationViewModel(loadCombination, wall));
            }

            // A missing previous selection, or one with an empty name, skips the lookup and goes
            // straight to the first-item fallback.
            var old = oldName != "" ? this.LoadCombinations.FirstOrDefault(item => item.Name == oldName) : null;

            if (old != null)
            {
                this.SelectedLoadCombination = old;
            }
            else if (this.LoadCombinations.Any())
            {
                this.SelectedLoadCombination = this.LoadCombinations.First();
            }
            else
            {
                // An empty input leaves nothing to select, so the method throws, with the flag
                // cleared so later selections still raise SelectedChangedEvent.
                this._IsSettingLoadCombination = false;
                throw new ArgumentNullException(nameof(this.LoadCombinations));
            }

            // SelectedLoadCombination is a plain auto-property, so bindings learn of the new list
            // and selection only here. The notifications are raised while the flag is still set,
            // so any SelectionChanged they trigger is ignored.
            this.OnPropertyChanged(nameof(this.LoadCombinations));
            this.OnPropertyChanged(nameof(this.SelectedLoadCombination));
            this._IsSettingLoadCombination = false;

        }

        private void LoadCombinationsComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!this._IsSettingLoadCombination)
            {
                this.SelectedChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void Edit_Click(object sender, RoutedEventArgs e)
        {
            // Each view model is converted back to a model using the current state wall's Height,
            // and that model is also passed to the editor.
            LoadCombinationsEditorWindow window = new LoadCombinationsEditorWindow(
                this.LoadCombinations.Select(item => item.GetLoadCombination(this._stateService.Model.Height)), this._stateService.Model)
            {
                Owner = Window.GetWindow(this),
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            bool? result = window.ShowDialog();
            // ShowDialog returns a nullable value, and only an explicit true counts. Cancelling or
            // closing the dialog leaves the list untouched.
            if (result == true)
            {
                this.SetLoadCombinations(window.LoadCombinations.Select(item => item.GetLoadCombination(this._stateService.Model.Height)), this._stateService.Model);
                // Only PropertiesChangedEvent is raised here, even if the rebuild fell back to a
                // different selection, because the flag suppressed the selection event during
                // SetLoadCombinations.
                this.PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
