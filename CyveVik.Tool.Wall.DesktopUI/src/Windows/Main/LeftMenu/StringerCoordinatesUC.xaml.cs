/*
 * Lists user-entered x and y stringer coordinates in two grids. Each value is wrapped in a
 * DataPointViewModel that is flagged valid when it is no greater than the wall's width (x) or
 * height (y). SetStringerCoordinates copies the values from a StringerSettings model and caches
 * the wall's size, then rebinds both grids. Deletes and committed edits change the UserXValues and
 * UserYValues lists and raise PropertiesChangedEvent. Only the x and y headers follow axis unit
 * changes; the rows are not rebound then.
 */
using CyveVik.Tool.Wall.DesktopUI.Models.V2;
using CyveVik.Tool.Wall.DesktopUI.Services;
using CyveVik.Tool.Wall.DesktopUI.ViewModels;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CyveVik.Tool.Wall.DesktopUI.Windows.Main.LeftMenu
{
    /// <summary>
    /// Interaction logic for StringerCoordinatesUC.xaml
    /// </summary>
    public partial class StringerCoordinatesUC : UserControl
    {
        /// <summary>
        /// Separate from the lists in Model; this control never writes these view models back into
        /// Model.
        /// </summary>
        public List<DataPointViewModel> UserXValues { get; set; } = [];
        public List<DataPointViewModel> UserYValues { get; set; } = [];
        public Models.V2.StringerSettings Model { get; set; } = new();

        public event EventHandler<EventArgs>? PropertiesChangedEvent = null;

        public string XTitle => "x [" + UnitService.AxesConverter.DisplayUnit + "]";
        public string YTitle => "y [" + UnitService.AxesConverter.DisplayUnit + "]";
        /// <summary>
        /// Bounds used for validity, cached by SetStringerCoordinates; both stay 0 until then, so
        /// any positive value would be flagged invalid.
        /// </summary>
        public double WallHeight { get; private set; }
        public double WallWidth { get; private set; }

        public StringerCoordinatesUC()
        {
            InitializeComponent();
            ResetBinding();

            UnitService.AxesConverter.OnUnitsChanged += AxesConverter_OnUnitsChanged;

            XColumn.Header = XTitle;
            YColumn.Header = YTitle;
        }

        /// <summary>
        /// Set stringer coordinates to be displayed
        /// </summary>
        /// <param name="stringerCoordinates"></param>
        internal void SetStringerCoordinates(Models.V2.StringerSettings stringerCoordinates, Models.V2.Wall wall)
        {
            // A null settings object becomes an empty one, so the loops below run zero times.
            Model = stringerCoordinates ?? new Models.V2.StringerSettings();
            // New lists are created rather than cleared, so the lists bound so far are not changed
            // underneath their grids.
            UserXValues = [];
            UserYValues = [];
            WallHeight = wall.Height;
            WallWidth = wall.Width;

            foreach (double v in Model.UserXValues)
            {
                // A value equal to the width counts as valid: with width 3, a value of 3 is valid
                // and 3.5 is not.
                UserXValues.Add(new DataPointViewModel(v)
                {
                    IsValid = WallWidth >= v
                });
            }
            foreach (double v in Model.UserYValues)
            {
                UserYValues.Add(new DataPointViewModel(v)
                {
                    IsValid = WallHeight >= v
                });
            }

            ResetBinding();
        }

        private void ResetBinding()
        {
            // Each grid is cleared before being rebound so it regenerates its rows from the plain
            // lists.
            XDataPointsList.ItemsSource = null;
            XDataPointsList.ItemsSource = UserXValues;
            YDataPointsList.ItemsSource = null;
            YDataPointsList.ItemsSource = UserYValues;
        }

        private void DeleteXButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button && button.DataContext is DataPointViewModel dataPointViewModel)
            {
                // Remove the corresponding item from the ItemsSource
                UserXValues.Remove(dataPointViewModel);
                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
                // Rebinding is needed because the plain list does not tell the grid that an item
                // was removed.
                ResetBinding();
            }
        }

        private void DeleteYButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button && button.DataContext is DataPointViewModel dataPointViewModel)
            {
                // Remove the corresponding item from the ItemsSource
                UserYValues.Remove(dataPointViewModel);
                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
                ResetBinding();
            }
        }

        private void DataGridXDoubles_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            if (sender is DataGrid dataGrid)
            {
                // A cancelled edit (Escape) is neither committed nor announced.
                if (e.EditAction == DataGridEditAction.Cancel)
                    return;
                // The handler is detached around CommitEdit because committing the row raises
                // RowEditEnding again.
                dataGrid.RowEditEnding -= DataGridXDoubles_RowEditEnding;
                dataGrid.CommitEdit();
                dataGrid.RowEditEnding += DataGridXDoubles_RowEditEnding;
                if (e.Row.Item is DataPointViewModel d)
                {
                    // Validity is recomputed from the committed value's SI value against the
                    // cached width, so a corrected entry loses or gains its invalid flag at once.
                    d.IsValid = WallWidth >= d.DataPoint.GetSIValue();
                }
                // An edit is announced like a delete.
                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        private void DataGridYDoubles_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            if (sender is DataGrid dataGrid)
            {
                // Cancelled edits (Escape) return before anything is committed, checked or
                // announced.
                if (e.EditAction == DataGridEditAction.Cancel)
                    return;
                dataGrid.RowEditEnding -= DataGridYDoubles_RowEditEnding;
                dataGrid.CommitEdit();
                dataGrid.RowEditEnding += DataGridYDoubles_RowEditEnding;
                if (e.Row.Item is DataPointViewModel d)
                {
                    // Same check as for x, but against the cached wall height.
                    d.IsValid = WallHeight >= d.DataPoint.GetSIValue();
                }
                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        private void DataGridDoubles_AddingNewItem(object sender, AddingNewItemEventArgs e)
        {
            // Rebinds both grids, not only the one that is adding a row.
            ResetBinding();
        }

        private void AxesConverter_OnUnitsChanged(object? sender, EventArgs e)
        {
            // Only the headers are rewritten; the rows keep their current bindings.
            XColumn.Header = XTitle;
            YColumn.Header = YTitle;
        }
    }
}
