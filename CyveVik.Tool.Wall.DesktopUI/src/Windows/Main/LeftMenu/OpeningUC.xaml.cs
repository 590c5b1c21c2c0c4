/*
 * Shows a wall's openings in a data grid and tells the owner about edits and deletions through
 * PropertiesChangedEvent. SetOpenings builds one view model per opening, each flagged valid or not
 * by the wall, and then rebinds. ResetBinding reattaches the grid to the list and rewrites every
 * column header with the current display units. The constructor subscribes to the axes and
 * stringer-offset unit-change events, so headers follow unit switches. Deleting a row or finishing
 * a row edit commits the grid's pending edit before the event is raised.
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
    /// Interaction logic for OpeningUC.xaml
    /// </summary>
    public partial class OpeningUC : UserControl
    {
        /// <summary>
        /// Plain list used as the grid's ItemsSource; it sends no change notifications, so each
        /// change to it is followed by ResetBinding.
        /// </summary>
        internal List<OpeningViewModel> Openings = [];
        public event EventHandler<EventArgs>? PropertiesChangedEvent = null;

        /// <summary>
        /// Titles are rebuilt on every read, so they show whatever unit the converter reports now;
        /// if DisplayUnit is "mm", this gives "x_{1} [mm]".
        /// </summary>
        public string X1Title => "x_{1} [" + UnitService.AxesConverter.DisplayUnit + "]";

        public string X2Title => "x_{2} [" + UnitService.AxesConverter.DisplayUnit + "]";

        public string Y1Title => "y_{1} [" + UnitService.AxesConverter.DisplayUnit + "]";

        public string Y2Title => "y_{2} [" + UnitService.AxesConverter.DisplayUnit + "]";

        //stringers offset
        public string CStringerTitle => "Stringer offset [" + UnitService.StringersOffsetConverter.DisplayUnit + "]";

        public string LeftStringerTitle => "Left stringer offset [" + UnitService.StringersOffsetConverter.DisplayUnit + "]";

        public string TopStringerTitle => "Top stringer offset [" + UnitService.StringersOffsetConverter.DisplayUnit + "]";

        public string RightStringerTitle => "Right stringer offset [" + UnitService.StringersOffsetConverter.DisplayUnit + "]";

        public string BottomStringerTitle =>
            "Bottom stringer offset [" + UnitService.StringersOffsetConverter.DisplayUnit + "]";

        public OpeningUC()
        {
            InitializeComponent();
            ResetBinding();

            // Either converter's unit change leads to a full ResetBinding, which rewrites all nine
            // header texts.
            UnitService.AxesConverter.OnUnitsChanged += AxesConverter_OnUnitsChanged;
            UnitService.StringersOffsetConverter.OnUnitsChanged += StringersOffsetConverter_OnUnitsChanged;
        }

        /// <summary>
        /// Set openings to be displayed
        /// </summary>
        /// <param name="openings"></param>
        internal void SetOpenings(IEnumerable<Opening> openings, Models.V2.Wall wall)
        {
            // Each call replaces the whole list rather than merging with the earlier rows.
            Openings.Clear();

            foreach (Opening o in openings)
            {
                // Validity is decided here by the wall and is not recomputed in this control when
                // a row is edited.
                Openings.Add(new OpeningViewModel(o, wall.IsOpeningValid(o)));
            }

            ResetBinding();
        }

        /// <summary>
        /// Hides the columns that require an advanced licensing
        /// </summary>
        internal void HideAdvancedOptions()
        {
            DataGridOpenings.ShowSimpleOnly();
        }

        /// <summary>
        /// Shows the columns that require an advanced licensing
        /// </summary>
        internal void ShowAdvancedOptions()
        {
            DataGridOpenings.ShowAdvancedOnly();
        }

        private void ResetBinding()
        {
            // Clearing first makes the grid regenerate its rows; assigning the same list instance
            // again would not count as a change.
            DataGridOpenings.ItemsSource = null;
            DataGridOpenings.ItemsSource = Openings;
            X1HeaderColumn.Text = X1Title;
            X2HeaderColumn.Text = X2Title;
            Y1HeaderColumn.Text = Y1Title;
            Y2HeaderColumn.Text = Y2Title;

            CStringerHeaderColumn.Text = CStringerTitle;
            LeftStringerHeaderColumn.Text = LeftStringerTitle;
            TopStringerHeaderColumn.Text = TopStringerTitle;
            RightStringerHeaderColumn.Text = RightStringerTitle;
            BotStringerHeaderColumn.Text = BottomStringerTitle;
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button && button.DataContext is OpeningViewModel openingViewModel)
            {
                // Finishes any half-done edit before its item is taken out of the list.
                DataGridOpenings.CommitEdit();

                // Remove the corresponding item from the ItemsSource
                Openings.Remove(openingViewModel);
                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
                ResetBinding();
            }
        }

        private void DataGrid_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            if (sender is DataGrid dataGrid)
            {
                // A cancelled edit (Escape) is neither committed nor announced.
                if (e.EditAction == DataGridEditAction.Cancel)
                    return;
                // The column is saved now so the same cell can be selected again after the commit
                // and refocus.
                DataGridColumn column = dataGrid.CurrentCell.Column;
                // Committing the row raises RowEditEnding again, so the handler is detached around
                // CommitEdit to keep this method from re-entering itself.
                dataGrid.RowEditEnding -= DataGrid_RowEditEnding;
                dataGrid.CommitEdit();
                dataGrid.RowEditEnding += DataGrid_RowEditEnding;
                // GetIndex gives -1 for a row that is no longer in the grid, which the check below
                // skips.
                int index = e.Row.GetIndex();
                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
                dataGrid.Focus();

                dataGrid.SelectedCells.Clear();
                if (index >= 0)
                {
                    // Puts the current cell and selection back on the edited row and column, so
                    // keyboard editing carries on from the same place.
                    dataGrid.CurrentCell = new DataGridCellInfo(dataGrid.Items[index], column);
                    dataGrid.SelectedCells.Add(dataGrid.CurrentCell);
                }
            }
        }

        private void DataGrid_AddingNewItem(object sender, AddingNewItemEventArgs e)
        {
            ResetBinding();
        }

        private void AxesConverter_OnUnitsChanged(object? sender, EventArgs e)
        {
            ResetBinding();
        }

        private void StringersOffsetConverter_OnUnitsChanged(object? sender, EventArgs e)
        {
            ResetBinding();
        }
    }
}
