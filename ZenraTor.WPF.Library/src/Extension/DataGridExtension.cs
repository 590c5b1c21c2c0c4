namespace ZenraTor.WPF.Library.Extension;

/// <summary>
/// Clipboard exchange of DataGrid cells as tab-separated text, one line per row, as spreadsheets
/// copy them.
/// </summary>
public static class DataGridExtension
{
	/// <summary>
	/// Writes the clipboard's table into the grid from the current cell on, cell by cell through
	/// the grid's own editing, so new rows are added and every edit is committed as if typed.
	/// Hidden and read-only columns are skipped.
	/// </summary>
	public static void PasteFromClipboard(DataGrid dataGrid)
	{
		if (!Clipboard.ContainsText())
		{
			return;
		}
		var lines = Clipboard.GetText().Replace("\r\n", "\n").TrimEnd('\n').Split('\n');
		var columns = dataGrid.Columns.Where(column => column.Visibility == Visibility.Visible && !column.IsReadOnly)
			.OrderBy(column => column.DisplayIndex).ToList();
		var firstRow = Math.Max(0, dataGrid.Items.IndexOf(dataGrid.CurrentCell.Item));
		var firstColumn = dataGrid.CurrentCell.Column is DataGridColumn current && columns.Contains(current) ? columns.IndexOf(current) : 0;

		for (var line = 0; line < lines.Length; line++)
		{
			var rowIndex = firstRow + line;
			// The new-item row counts among the items, so a paste can run one row past the data
			// and adds a row each time it does.
			if (rowIndex >= dataGrid.Items.Count)
			{
				break;
			}
			var values = lines[line].Split('\t');
			for (var i = 0; i < values.Length && firstColumn + i < columns.Count; i++)
			{
				var column = columns[firstColumn + i];
				dataGrid.CurrentCell = new DataGridCellInfo(dataGrid.Items[rowIndex], column);
				dataGrid.ScrollIntoView(dataGrid.Items[rowIndex], column);
				dataGrid.UpdateLayout();
				if (dataGrid.BeginEdit() && column.GetCellContent(dataGrid.Items[rowIndex]) is TextBox textBox)
				{
					textBox.Text = values[i].Trim();
				}
				dataGrid.CommitEdit(DataGridEditingUnit.Cell, true);
			}
			dataGrid.CommitEdit(DataGridEditingUnit.Row, true);
		}
	}

	/// <summary>
	/// Copies the selected cells, or every row when nothing is selected, with the values the
	/// columns show.
	/// </summary>
	public static void CopyDataGridToClipboard(DataGrid dataGrid)
	{
		var cells = dataGrid.SelectedCells.Where(cell => cell.Item != CollectionView.NewItemPlaceholder).ToList();
		var items = cells.Count > 0
			? cells.Select(cell => cell.Item).Distinct().OrderBy(item => dataGrid.Items.IndexOf(item)).ToList()
			: dataGrid.Items.Cast<object>().Where(item => item != CollectionView.NewItemPlaceholder).ToList();
		var columns = cells.Count > 0
			? cells.Select(cell => cell.Column).Distinct().OrderBy(column => column.DisplayIndex).ToList()
			: dataGrid.Columns.Where(column => column.Visibility == Visibility.Visible && column is DataGridBoundColumn)
				.OrderBy(column => column.DisplayIndex).ToList();
		if (items.Count == 0 || columns.Count == 0)
		{
			return;
		}
		var lines = items.Select(item => string.Join("\t", columns.Select(column => column.OnCopyingCellClipboardContent(item)?.ToString() ?? string.Empty)));
		Clipboard.SetText(string.Join(Environment.NewLine, lines));
	}
}
