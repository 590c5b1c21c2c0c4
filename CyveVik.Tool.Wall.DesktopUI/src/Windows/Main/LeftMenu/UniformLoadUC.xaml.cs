/*
 * Edits the uniform load rows of one load combination in a data grid and notifies listeners when a
 * change is committed. SetLoadCombination replaces the bound combination and rebinds the grid to
 * its UniformLoadViewModels. Deleting a row or committing a row edit changes that collection and
 * then raises PropertiesChangedEvent. Headers show the current axes and distributed force units
 * and are refreshed on every rebind and when either converter changes its units. The grid can be
 * switched between its simple and advanced column sets.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CyveVik.Tool.Wall.DesktopUI.Services;
using CyveVik.Tool.Wall.DesktopUI.ViewModels;

namespace CyveVik.Tool.Wall.DesktopUI.Windows.Main.LeftMenu
{
    /// <summary>
    /// Interaction logic for UniformLoadUC.xaml
    /// </summary>
    public partial class UniformLoadUC : UserControl
    {
        /// <summary>
        /// Combination whose uniform load list is shown; while null the grid shows nothing.
        /// </summary>
        internal LoadCombinationViewModel? _loadCombination;
        /// <summary>
        /// Raised after a row is removed or a row edit is committed; cancelled edits and new rows
        /// do not raise it.
        /// </summary>
        public event EventHandler<EventArgs>? PropertiesChangedEvent;


        public UniformLoadUC()
        {
            InitializeComponent();
            ResetBinding();

            Services.UnitService.DistributedForceConverter.OnUnitsChanged += DistributedForceConverter_OnUnitsChanged;
            Services.UnitService.AxesConverter.OnUnitsChanged += AxesConverter_OnUnitsChanged;
        }

        /// <summary>
        /// Each title is built on every read from the current display unit, e.g. a unit of m gives
        /// "x_{1} [m]".
        /// </summary>
        public string X1Title => @"x_{1} [" + UnitService.AxesConverter.DisplayUnit + @"]";
        public string X2Title => @"x_{2} [" + UnitService.AxesConverter.DisplayUnit + @"]";
        public string YTitle => @"y [" + UnitService.AxesConverter.DisplayUnit + @"]";
        /// <summary>
        /// The force header uses the distributed force unit and a lowercase f, unlike the
        /// point-force controls.
        /// </summary>
        public string ForceTitle => @"f [" + UnitService.DistributedForceConverter.DisplayUnit + @"]";

        internal void SetLoadCombination(LoadCombinationViewModel? loadCombination)
        {
            _loadCombination = loadCombination;
            ResetBinding();
        }
        private void ResetBinding()
        {
            // Clearing first makes the grid rebuild even when the same collection is assigned
            // again.
            DataGridUniformLoad.ItemsSource = null;
            DataGridUniformLoad.ItemsSource = _loadCombination?.UniformLoadViewModels;

			X1Column.Header = X1Title;
			X2Column.Header = X2Title;
			YColumn.Header = YTitle;
			ForceColumn.Header = ForceTitle;
		}
        /// <summary>
        /// Hands the column switch to the grid's ShowSimpleOnly; ShowAdvancedOptions below uses
        /// ShowAdvancedOnly.
        /// </summary>
        internal void HideAdvancedOptions()
        {
            DataGridUniformLoad.ShowSimpleOnly();
        }
        internal void ShowAdvancedOptions()
        {
            DataGridUniformLoad.ShowAdvancedOnly();
        }

        #region Events
        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button && button.DataContext is UniformLoadViewModel viewModel)
            {
                // Commits any open edit before its item leaves the collection.
                DataGridUniformLoad.CommitEdit();
                _loadCombination?.UniformLoadViewModels.Remove(viewModel);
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
                // Kept so the edited column can be made current again after the commit.
                DataGridColumn column = dataGrid.CurrentCell.Column;
                // CommitEdit ends the row edit and would re-enter this handler, so it is unhooked
                // for that call.
                dataGrid.RowEditEnding -= DataGrid_RowEditEnding; //unhook events
                dataGrid.CommitEdit();
                dataGrid.RowEditEnding += DataGrid_RowEditEnding; //rehook events
                // GetIndex gives -1 for a row no longer in the grid; the guard below then skips
                // reselecting.
                int rowIndex = e.Row.GetIndex();

				PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);

				// Restores focus and selects the edited cell again so editing can continue from
				// the same spot.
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
            // Rebinds the grid and refreshes headers as a new row begins; e.NewItem is not set
            // here.
            ResetBinding();
        }
        private void AxesConverter_OnUnitsChanged(object? sender, EventArgs e)
		{
			// Only the position columns follow the axes unit; the force column has its own handler
			// below.
			X1Column.Header =  X1Title;
			X2Column.Header = X2Title;
			YColumn.Header =  YTitle;
		}
        private void DistributedForceConverter_OnUnitsChanged(object? sender, EventArgs e)
        {
            // Retitles the force column alone, since only it shows the distributed force unit.
            ForceColumn.Header = ForceTitle;
		}
        #endregion
    }
}
