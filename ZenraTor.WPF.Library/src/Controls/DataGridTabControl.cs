namespace ZenraTor.WPF.Library.Controls;

/// <summary>
/// Arrow keys in a cell being edited: Up and Down move to the same column in the row above or
/// below; Left and Right move to the neighbouring column once the caret is at the start or end of
/// the text.
/// </summary>
public static class DataGridTabControl
{
	public static void TextBoxArrowTab(TextBox textBox, DataGrid? dataGrid, KeyEventArgs e)
	{
		if (dataGrid?.CurrentCell.Column is not DataGridColumn column)
		{
			return;
		}
		var atStart = textBox.SelectionLength == 0 && textBox.CaretIndex == 0;
		var atEnd = textBox.SelectionLength == 0 && textBox.CaretIndex == textBox.Text.Length;
		var (rowStep, columnStep) = e.Key switch
		{
			Key.Up => (-1, 0),
			Key.Down => (1, 0),
			Key.Left when atStart => (0, -1),
			Key.Right when atEnd => (0, 1),
			_ => (0, 0)
		};
		if (rowStep == 0 && columnStep == 0)
		{
			return;
		}

		var rowIndex = dataGrid.Items.IndexOf(dataGrid.CurrentCell.Item) + rowStep;
		var displayIndex = column.DisplayIndex + columnStep;
		// Hidden columns (the simple or advanced view) are stepped over.
		while (displayIndex >= 0 && displayIndex < dataGrid.Columns.Count
			&& dataGrid.ColumnFromDisplayIndex(displayIndex).Visibility != Visibility.Visible)
		{
			displayIndex += columnStep;
		}
		if (rowIndex < 0 || displayIndex < 0 || displayIndex >= dataGrid.Columns.Count)
		{
			return;
		}

		e.Handled = true;
		dataGrid.CommitEdit(rowStep == 0 ? DataGridEditingUnit.Cell : DataGridEditingUnit.Row, true);
		// Committing a row can make the owner rebuild the rows, so the target row is looked up
		// afterwards.
		if (rowIndex >= dataGrid.Items.Count)
		{
			return;
		}
		var cell = new DataGridCellInfo(dataGrid.Items[rowIndex], dataGrid.ColumnFromDisplayIndex(displayIndex));
		dataGrid.CurrentCell = cell;
		dataGrid.SelectedCells.Clear();
		dataGrid.SelectedCells.Add(cell);
		dataGrid.ScrollIntoView(cell.Item, cell.Column);
		dataGrid.BeginEdit();
	}
}
