/*
 * Edits the stringer Fx load rows of one load combination in a data grid and reports committed
 * changes to whoever listens. SetLoadCombination swaps the bound combination and rebinds the grid.
 * Deletes and committed row edits change the combination's StringerFxLoadViewModels and then raise
 * PropertiesChangedEvent. Column headers are rebuilt from the unit service's display units on
 * every rebind, and again whenever the axes or force converter changes its units.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CyveVik.Tool.Wall.DesktopUI.Services;
using CyveVik.Tool.Wall.DesktopUI.ViewModels;

namespace CyveVik.Tool.Wall.DesktopUI.Windows.Main.LeftMenu
{
    /// <summary>
    /// Interaction logic for StringerFxLoadUC.xaml
    /// </summary>
    public partial class StringerFxLoadUC : UserControl
    {
        /// <summary>
        /// Combination whose Fx load list the grid shows; while it is null the grid has no items.
        /// </summary>
        internal LoadCombinationViewModel? _loadCombination;
        /// <summary>
        /// Raised after a row is deleted or a row edit is committed; a cancelled edit or a row
        /// being added does not raise it.
        /// </summary>
        public event EventHandler<EventArgs>? PropertiesChangedEvent;

        public StringerFxLoadUC()
        {
            InitializeComponent();
            ResetBinding();

            Services.UnitService.AxesConverter.OnUnitsChanged += AxesConverter_OnUnitsChanged;
            Services.UnitService.ForceConverter.OnUnitsChanged += ForceConverter_OnUnitsChanged;
        }
        /// <summary>
        /// Each title joins a symbol with the current display unit, e.g. a unit of m gives "x_{1}
        /// [m]"; the unit is read afresh on every call.
        /// </summary>
        public string X1Title => @"x_{1} [" + UnitService.AxesConverter.DisplayUnit + @"]";
        public string X2Title => @"x_{2} [" + UnitService.AxesConverter.DisplayUnit + @"]";
		public string YTitle => @"y [" + UnitService.AxesConverter.DisplayUnit + @"]";
		public string ForceTitle => @"F [" + UnitService.ForceConverter.DisplayUnit + @"]";

		internal void SetLoadCombination(LoadCombinationViewModel? loadCombination)
        {
            _loadCombination = loadCombination;
            ResetBinding();
        }
        private void ResetBinding()
        {
            // Clearing the source first makes the grid rebuild its rows even when the same
            // collection is assigned again.
            DataGridStringerFxLoad.ItemsSource = null;
            DataGridStringerFxLoad.ItemsSource = _loadCombination?.StringerFxLoadViewModels;

			X1Column.Header = X1Title;
			X2Column.Header = X2Title;
			YColumn.Header = YTitle;
			ForceColumn.Header = ForceTitle;
		}

        #region Events
        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button && button.DataContext is StringerFxLoadViewModel viewModel)
            {
                // Ends any pending edit before its item is taken out of the collection, so no edit
                // is left open on a removed row.
                DataGridStringerFxLoad.CommitEdit();
                _loadCombination?.StringerFxLoadViewModels.Remove(viewModel);
                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }
        private void DataGrid_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            if (sender is DataGrid dataGrid)
            {
                // A cancelled edit (Escape) is neither committed nor announced.
                if (e.EditAction == DataGridEditAction.Cancel)
                    return;
                // Taken before the commit so the same column can be made current again afterwards.
                DataGridColumn column = dataGrid.CurrentCell.Column;
                // CommitEdit ends the row edit and would raise this event again, so the handler is
                // detached around it to avoid re-entry.
                dataGrid.RowEditEnding -= DataGrid_RowEditEnding; //unhook events
                dataGrid.CommitEdit();
                dataGrid.RowEditEnding += DataGrid_RowEditEnding; //rehook events
                // GetIndex gives -1 for a row no longer in the grid; the guard below then skips
                // reselecting.
                int rowIndex = e.Row.GetIndex();

                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);

                // Returns focus to the grid and reselects the edited cell, so the user stays on
                // the same row and column after the commit.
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
            // Rebinds and refreshes headers as a new row starts; e.NewItem is left unset here.
            ResetBinding();
        }
        private void AxesConverter_OnUnitsChanged(object? sender, EventArgs e)
        {
	        // Only the position columns use the axes unit; the force header is left as it is.
	        X1Column.Header = X1Title;
	        X2Column.Header = X2Title;
	        YColumn.Header = YTitle;
		}
		private void ForceConverter_OnUnitsChanged(object? sender, EventArgs e)
        {
	        ForceColumn.Header = ForceTitle;
	    }
        #endregion
    }
}
