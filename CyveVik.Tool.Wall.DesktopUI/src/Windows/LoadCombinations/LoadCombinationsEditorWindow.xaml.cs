/*
 * Lets the user edit one wall's load combinations in a data grid, with each combination wrapped in
 * a LoadCombinationViewModel and the edited list kept in the public LoadCombinations property. Add
 * and delete change that plain List directly, so the grid is rebound each time. Committed names
 * are made unique with a numbered suffix. Save closes with a true DialogResult only while at least
 * one combination remains.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CyveVik.Tool.Wall.DesktopUI.Models.V2;
using CyveVik.Tool.Wall.DesktopUI.ViewModels;

namespace CyveVik.Tool.Wall.DesktopUI.Windows.LoadCombinations;

public partial class LoadCombinationsEditorWindow : Window
{
    private readonly Models.V2.Wall _wall;

    public LoadCombinationsEditorWindow(IEnumerable<LoadCombination> loadCombinations, Models.V2.Wall wall)
    {
        LoadCombinations = new List<LoadCombinationViewModel>();
        foreach (var loadCombination in loadCombinations)
        {
            LoadCombinations.Add(new LoadCombinationViewModel(loadCombination, wall));
        }

        InitializeComponent();
        // ResetBinding must follow InitializeComponent, because the grid field is only set once
        // the XAML has loaded.
        ResetBinding();

        _wall = wall;

        var cellStyle = new Style(typeof(DataGridCell));
        // Cells in the clone column are taken out of the tab order, so Tab moves between editable
        // cells only.
        cellStyle.Setters.Add(new Setter(IsTabStopProperty, false));
        CloneColumn.CellStyle = cellStyle;
    }

    public List<LoadCombinationViewModel> LoadCombinations { get; set; }

    private void ResetBinding()
    {
        // Assigning the same list again would not count as a change, so clearing ItemsSource first
        // makes the grid rebuild its rows from the list.
        LoadCombinationDataGrid.ItemsSource = null;
        LoadCombinationDataGrid.ItemsSource = LoadCombinations;
    }

    private void DeleteButton_Click(object sender, RoutedEventArgs e)
    {
        if (sender is Button { DataContext: LoadCombinationViewModel loadCombination })
        {
            var result = MessageBox.Show($"Are you sure you want to delete {loadCombination.Name},\nall loads on {loadCombination.Name} will be lost.",
                $"Delete {loadCombination.Name}?", MessageBoxButton.YesNo, MessageBoxImage.Warning);

            if (result == MessageBoxResult.Yes)
            {
                // Any open row edit is cancelled before the list is changed and the grid rebound.
                LoadCombinationDataGrid.CancelEdit();
                LoadCombinations.Remove(loadCombination);

                ResetBinding();
            }
        }
    }

    private void LoadCombinationsDataGrid_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
    {
        if (sender is DataGrid dataGrid)
        {
            // A cancelled edit (Escape) is neither committed nor announced.
            if (e.EditAction == DataGridEditAction.Cancel)
                return;
            // CommitEdit raises RowEditEnding again, so the handler is detached while it runs to
            // stop it from calling itself.
            dataGrid.RowEditEnding -= LoadCombinationsDataGrid_RowEditEnding;
            dataGrid.CommitEdit();
            dataGrid.RowEditEnding += LoadCombinationsDataGrid_RowEditEnding;
            // Refresh redraws the rows so values changed during the commit, such as a suffixed
            // name, are shown.
            dataGrid.Items.Refresh();
        }
    }

    private void LoadCombinationsDataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
    {
        if (sender is DataGrid dataGrid)
        {
            if (e.EditAction == DataGridEditAction.Commit)
            {
                // The editing element sits directly in the cell, so its Parent gives the cell and
                // its column.
                var cell = (DataGridCell)e.EditingElement.Parent;
                if (cell.Column.Header?.ToString() == "Name")
                {
                    if (cell.Content.GetType() == typeof(TextBox) &&
                        e.Row.Item is LoadCombinationViewModel loadCombination)
                    {
                        var textBox = (TextBox)cell.Content;
                        var newName = textBox.Text;

                        // Cancelling keeps the cell in edit mode, so a name can't be cleared.
                        if (newName == "")
                        {
                            e.Cancel = true;
                            return;
                        }

                        var copyId = 1;
                        // The row being edited is skipped, so keeping its own name is not a clash.
                        // If "ULS" is used by another row, "ULS(1)", then "ULS(2)" and so on are
                        // tried, and the first free one is taken.
                        if (newName != null && LoadCombinations.Any(item => item.Name == newName && item != loadCombination))
                        {
                            while (LoadCombinations.Any(item => item.Name == newName + $"({copyId})" && item != loadCombination))
                            {
                                copyId++;
                            }

                            newName += $"({copyId})";
                        }

                        // The name is written back before the binding commits, so the suffixed
                        // name is the one stored.
                        textBox.Text = newName;
                    }
                }
            }
        }
    }

    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }

    private void SaveButton_Click(object sender, RoutedEventArgs e)
    {
        if (LoadCombinations?.Any() ?? false)
        {
            DialogResult = true;
            Close();
        }
        else
        {
            MessageBox.Show("There need to be at least one load combination.", "No load combination error");
        }
    }

    private void CloneButton_Click(object sender, RoutedEventArgs e)
    {
        if (sender is Button { DataContext: LoadCombinationViewModel loadCombinationViewModel })
        {
            // The model is built from the view model using the wall height and then cloned, and
            // the clone is given a view model of its own.
            var loadCombination = loadCombinationViewModel.GetLoadCombination(_wall.Height);
            var clonedLoadCombination = loadCombination.Clone();

            // Cloning "ULS" gives "ULS - Copy", or "ULS - Copy(1)" and upward while that name is
            // taken.
            var newName = loadCombinationViewModel.Name + " - Copy";
            var copyId = 1;
            if (LoadCombinations.Any(item => item.Name == newName && item != loadCombinationViewModel))
            {
                while (LoadCombinations.Any(item => item.Name == newName + $"({copyId})" && item != loadCombinationViewModel))
                {
                    copyId++;
                }

                newName += $"({copyId})";
            }

            LoadCombinations.Add(new LoadCombinationViewModel(clonedLoadCombination, _wall)
            {
                Name = newName
            });

            ResetBinding();
        }
    }
}
