/*
 * A WPF settings window that lets the user pick units for a list of converter models, apply
 * default, metric or imperial presets to all of them, save them or mark them as default. Each
 * model's change event takes an undo snapshot through UndoRedo, and the first snapshot is taken
 * once the window's content has rendered. The preset buttons and undo/redo detach and reattach
 * that handler around their own work, and a bulk preset then takes a single snapshot.
 */
using PolyUnits.DesktopUI.Library.Models;
using PolyUnits.DesktopUI.Library.MementoPattern;
using PolyUnits.Library;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PolyUnits.DesktopUI.Library
{
    /// <summary>
    /// Interaction logic for UnitSettingsView.xaml
    /// </summary>
    public partial class UnitSettingsView : Window
    {
        /// <summary>
        /// Models shown in the unit list. The preset, save and default handlers all iterate this
        /// list.
        /// </summary>
        internal List<UnitConverterModel> Converters { get; set; }

        private UndoRedo UndoRedo { get; set; }

        public event EventHandler<EventArgs> OnDefaultUnitsChanged;

        public UnitSettingsView()
        {
            this.Converters = new List<UnitConverterModel>();
            this.UndoRedo = new UndoRedo(this);

            InitializeComponent();
            RefreshUnitList();
        }

        /// <summary>
        /// Wraps the typed converter in a model and subscribes to its changes. The list is not
        /// refreshed here.
        /// </summary>
        public void AddUnitConverter<Unit>(IUnitConverter<Unit> converter) where Unit : Enum
        {
            var model = new UnitConverterModel();

            model.SetConverter(converter);
            this.Converters.Add(model);
            model.PropertyChangedEvent += ConverterModel_PropertyChangedEvent;
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);

            // Captures the starting state after the window has first drawn, before the user can
            // change anything.
            this.UndoRedo.SetStateForUndoRedo();
        }

        private void ConverterModel_PropertyChangedEvent(object sender, EventArgs e)
        {
            this.UndoRedo.SetStateForUndoRedo();
        }

        /// <summary>
        /// The list is a plain List, so it raises no change notifications. Reassigning the same
        /// reference to ItemsSource would not rebuild the items, so the source is cleared first.
        /// </summary>
        private void RefreshUnitList()
        {
            this.UnitList.ItemsSource = null;
            this.UnitList.ItemsSource = Converters;
        }

        private void ToDefault_Click(object sender, RoutedEventArgs e)
        {
            foreach(var converter in this.Converters)
            {
                // Detached while the preset is applied so that changes to individual models take
                // no snapshots of their own.
                converter.PropertyChangedEvent -= ConverterModel_PropertyChangedEvent;
                converter.SetUnitToDefault();
                converter.PropertyChangedEvent += ConverterModel_PropertyChangedEvent;
            }

            RefreshUnitList();

            // One snapshot covers the whole preset, so a single undo reverts it.
            this.UndoRedo.SetStateForUndoRedo();
        }

        private void ToMetric_Click(object sender, RoutedEventArgs e)
        {
            foreach(var converter in this.Converters)
            {
                converter.PropertyChangedEvent -= ConverterModel_PropertyChangedEvent;
                converter.SetUnitToMetric();
                converter.PropertyChangedEvent += ConverterModel_PropertyChangedEvent;
            }

            RefreshUnitList();

            this.UndoRedo.SetStateForUndoRedo();
        }

        private void ToImperial_Click(object sender, RoutedEventArgs e)
        {
            foreach(var converter in this.Converters)
            {
                converter.PropertyChangedEvent -= ConverterModel_PropertyChangedEvent;
                converter.SetUnitToImperial();
                converter.PropertyChangedEvent += ConverterModel_PropertyChangedEvent;
            }

            RefreshUnitList();

            this.UndoRedo.SetStateForUndoRedo();
        }

        private void SetDefault_Click(object sender, RoutedEventArgs e)
        {
            // Nothing changes unless the user answers Yes. Listeners are notified only after every
            // model is updated.
            if (MessageBox.Show("Are you sure you want to set this to default?", "Are you sure?", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                foreach (UnitConverterModel converter in this.Converters)
                {
                    converter.SetDefaultUnit();
                }

                OnDefaultUnitsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            foreach(var converter in this.Converters)
            {
                converter.SaveConverter();
            }

            // Marks a successful result for a caller that used ShowDialog. Close_Click leaves this
            // unset.
            this.DialogResult = true;
            this.Close();
        }

        private void TextBox_NumberOnlyInput(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]+");
            // Tests the text as it would look with the typed characters inserted at the caret. For
            // example, typing "a" into "12" with the caret at 1 gives "1a2", which matches, so the
            // key is swallowed.
            e.Handled = regex.IsMatch((sender as TextBox).Text.Insert((sender as TextBox).SelectionStart, e.Text));
        }

        private void CommandBinding_Undo(object sender, ExecutedRoutedEventArgs e)
        {
            this.UndoRedo.Undo();

            foreach (var converter in this.Converters)
            {
                // Removing and then adding the handler gives each model now in the list a
                // subscription without adding a second one to a model that already had one.
                converter.PropertyChangedEvent -= ConverterModel_PropertyChangedEvent;
                converter.PropertyChangedEvent += ConverterModel_PropertyChangedEvent;
            }

            RefreshUnitList();
        }

        private void CommandBinding_Redo(object sender, ExecutedRoutedEventArgs e)
        {
            this.UndoRedo.Redo();

            foreach (var converter in this.Converters)
            {
                converter.PropertyChangedEvent -= ConverterModel_PropertyChangedEvent;
                converter.PropertyChangedEvent += ConverterModel_PropertyChangedEvent;
            }

            RefreshUnitList();
        }
    }
}
