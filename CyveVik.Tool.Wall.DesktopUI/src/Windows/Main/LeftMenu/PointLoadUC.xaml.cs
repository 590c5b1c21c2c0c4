/*
 * Edits the point loads of one load combination in a data grid and raises PropertiesChangedEvent
 * after each delete or committed row edit. The control holds no list of its own: it binds to the
 * PointLoadViewModels of the combination given to SetLoadCombination, and deletes remove items
 * from that collection. Column headers show the current axis and force units and are rewritten in
 * place when either converter reports a change, without rebinding the rows.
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
    /// Interaction logic for PointLoadUC.xaml
    /// </summary>
    public partial class PointLoadUC : UserControl
    {
        /// <summary>
        /// Null until SetLoadCombination is called; while it is null the grid has no items and
        /// deletes remove nothing.
        /// </summary>
        internal LoadCombinationViewModel? _loadCombination;
            
        public event EventHandler<EventArgs>? PropertiesChangedEvent = null;

        /// <summary>
        /// Rebuilt on every read; if the force unit were "kN", ForceFxTitle would read "Fx [kN]".
        /// </summary>
        public string XTitle => "x [" + UnitService.AxesConverter.DisplayUnit + "]";
        public string YTitle => "y [" + UnitService.AxesConverter.DisplayUnit + "]";
        public string ForceFxTitle => "Fx [" + UnitService.ForceConverter.DisplayUnit + "]";
        public string ForceFyTitle => "Fy [" + UnitService.ForceConverter.DisplayUnit + "]";

        public PointLoadUC()
        {
            InitializeComponent();
            ResetBinding();

            UnitService.AxesConverter.OnUnitsChanged += AxesConverter_OnUnitsChanged;
            UnitService.ForceConverter.OnUnitsChanged += ForceConverter_OnUnitsChanged;
        }
       

        /// <summary>
        /// Set load combination
        /// </summary>
        /// <param name="loadCombination"></param>
        internal void SetLoadCombination(LoadCombinationViewModel loadCombination)
        {
            _loadCombination = loadCombination;
            ResetBinding();
        }

        /// <summary>
        /// Hides columns that aren't commonly used
        /// </summary>
        internal void HideAdvancedOptions()
        {
            DataGridPointLoad.ShowSimpleOnly();
        }

        /// <summary>
        /// Shows all data grid columns
        /// </summary>
        internal void ShowAdvancedOptions()
        {
            DataGridPointLoad.ShowAdvancedOnly();
        }


        private void ResetBinding()
        {
            DataGridPointLoad.ItemsSource = null;
            // With no combination set, the source stays null and the grid is empty.
            DataGridPointLoad.ItemsSource = _loadCombination?.PointLoadViewModels;
            XColumn.Header = XTitle;
            YColumn.Header = YTitle;
            ForceFxColumn.Header = ForceFxTitle;
            ForceFyColumn.Header = ForceFyTitle;
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button && button.DataContext is PointLoadViewModel pointLoad)
            {
                // Finishes any pending edit before the item is removed.
                DataGridPointLoad.CommitEdit();
                // Remove the corresponding item from the ItemsSource
                _loadCombination?.PointLoadViewModels.Remove(pointLoad);
                // Raised even when no combination is set and nothing was removed.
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
                DataGridColumn column = dataGrid.CurrentCell.Column;
                // The handler is detached during CommitEdit because committing raises
                // RowEditEnding again and would re-enter this method.
                dataGrid.RowEditEnding -= DataGrid_RowEditEnding;
                dataGrid.CommitEdit();
                dataGrid.RowEditEnding += DataGrid_RowEditEnding;
                // -1 means the row is no longer in the grid, so no cell is reselected.
                int index = e.Row.GetIndex();
                PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
                dataGrid.Focus();

                dataGrid.SelectedCells.Clear();
                if (index >= 0)
                {
                    // Restores the current cell and selection on the same row and column after
                    // focus returns to the grid.
                    dataGrid.CurrentCell = new DataGridCellInfo(dataGrid.Items[index], column);
                    dataGrid.SelectedCells.Add(dataGrid.CurrentCell);
                }
            }
        }

        private void DataGrid_AddingNewItem(object sender, AddingNewItemEventArgs e)
        {
            ResetBinding();
        }

        private void ForceConverter_OnUnitsChanged(object? sender, EventArgs e)
        {
            // Only the headers change; rows keep their bindings.
            ForceFxColumn.Header = ForceFxTitle;
            ForceFyColumn.Header = ForceFyTitle;
        }

        private void AxesConverter_OnUnitsChanged(object? sender, EventArgs e)
        {
            XColumn.Header = XTitle;
            YColumn.Header = YTitle;
        }
    }
}
