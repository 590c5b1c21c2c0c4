/*
 * Edits the stringer Fy load rows of one load combination in a data grid and tells listeners when
 * a change is committed. SetLoadCombination replaces the bound combination and rebinds the grid to
 * its StringerFyLoadViewModels. Deleting a row or committing a row edit changes that collection
 * and then raises PropertiesChangedEvent. Headers carry the current display units and are
 * refreshed on every rebind and when the axes or force converter reports a unit change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CyveVik.Tool.Wall.DesktopUI.Services;
using CyveVik.Tool.Wall.DesktopUI.ViewModels;

namespace CyveVik.Tool.Wall.DesktopUI.Windows.Main.LeftMenu
{
    /// <summary>
    /// Interaction logic for StringerFyLoadUC.xaml
    /// </summary>
    public partial class StringerFyLoadUC : UserControl
    {
        /// <summary>
        /// Combination whose Fy load list is shown; null leaves the grid empty.
        /// </summary>
        internal LoadCombinationViewModel? _loadCombination;
        /// <summary>
        /// Fired after a deletion or a committed row edit, not after a cancelled edit.
        /// </summary>
        public event EventHandler<EventArgs>? PropertiesChangedEvent;

        public StringerFyLoadUC()
        {
            InitializeComponent();
            ResetBinding();

            Services.UnitService.AxesConverter.OnUnitsChanged += AxesConverter_OnUnitsChanged;
            Services.UnitService.ForceConverter.OnUnitsChanged += ForceConverter_OnUnitsChanged;
        }

        /// <summary>
        /// Titles are rebuilt from the unit service on each read, e.g. a force unit of kN makes
        /// ForceTitle "F [kN]".
        /// </summary>
        public string XTitle => @"x [" + UnitService.AxesConverter.DisplayUnit + @"]";
        public string Y1Title => @"y_{1} [" + UnitService.AxesConverter.DisplayUnit + @"]";
        public string Y2Title => @"y_{2} [" + UnitService.AxesConverter.DisplayUnit + @"]";
        public string ForceTitle => @"F [" + UnitService.ForceConverter.DisplayUnit + @"]";


        internal void SetLoadCombination(LoadCombinationViewModel? loadCombination)
        {
            _loadCombination = loadCombination;
            ResetBinding();
        }
        private void ResetBinding()
        {
            // Setting null before the real source forces a full refresh even if the collection
            // reference has not changed.
            DataGridStringerFyLoad.ItemsSource = null;
            DataGridStringerFyLoad.ItemsSource = _loadCombination?.StringerFyLoadViewModels;

			XColumn.Header = XTitle;
			Y1Column.Header = Y1Title;
			Y2Column.Header = Y2Title;
			ForceColumn.Header = ForceTitle;
        }

        #region Events
        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button && button.DataContext is StringerFyLoadViewModel viewModel)
            {
                // Commits the open edit first so the item is not removed while it is still being
                // edited.
                DataGridStringerFyLoad.CommitEdit();
                _loadCombination?.StringerFyLoadViewModels.Remove(viewModel);
                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }
        private void DataGrid_RowEditEnding(object? sender, DataGridRowEditEndingEventArgs e)
        {
            if (sender is DataGrid dataGrid)
            {
                // A cancelled edit (Escape) is neither committed nor announced.
                if (e.EditAction == DataGridEditAction.Cancel)
                    return;
                // Stored before committing, because the commit and the refocus below can move the
                // current cell.
                DataGridColumn column = dataGrid.CurrentCell.Column;
                // Detached so that CommitEdit, which ends the row edit, does not run this handler
                // again recursively.
                dataGrid.RowEditEnding -= DataGrid_RowEditEnding; //unhook events
                dataGrid.CommitEdit();
                dataGrid.RowEditEnding += DataGrid_RowEditEnding; //rehook events
                // Can be -1 when the row is no longer part of the grid, in which case no cell is
                // reselected.
                int rowIndex = e.Row.GetIndex();

                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);

                // Puts focus and selection back on the cell that was being edited, in the same
                // column.
                dataGrid.Focus();
                dataGrid.SelectedCells.Clear();
                if (rowIndex >= 0)
                {
                    dataGrid.CurrentCell = new DataGridCellInfo(dataGrid.Items[rowIndex], column);
                    dataGrid.SelectedCells.Add(dataGrid.CurrentCell);
                }
            }
        }
        private void DataGrid_AddingNewItem(object sender, AddingNewItemEventArgs e)
        {
            // Rebinds the grid and headers when the grid starts adding a row; the new item is not
            // supplied here.
            ResetBinding();
        }
		private void ForceConverter_OnUnitsChanged(object? sender, EventArgs e)
		{
			// Only the force column depends on the force unit, so it alone is retitled.
			ForceColumn.Header = ForceTitle;
		}
		private void AxesConverter_OnUnitsChanged(object? sender, EventArgs e)
		{
			XColumn.Header = XTitle;
			Y1Column.Header = Y1Title;
			Y2Column.Header = Y2Title;
		}
        #endregion
    }
}
