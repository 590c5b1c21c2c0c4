/*
 * A WPF data grid with fixed layout and cell selection that routes copy and paste through
 * DataGridExtension. On load it adds optional delete, advanced-button and drag-symbol columns, and
 * it can turn on drag and drop. ShowSimpleOnly and ShowAdvancedOnly switch visibility only for
 * columns that implement ISimpleAdvancedColumn, going by their IsSimple and IsAdvanced flags.
 */
namespace ZenraTor.WPF.Library.UserControls.DataGrid;

using ZenraTor.WPF.Library.Extension;
using ZenraTor.WPF.Library.Utilities;

public class PolyDataGrid : System.Windows.Controls.DataGrid
{
	public bool AutoCreateDelete { get; set; } = true;
	public BindingProxy proxy { get; set; } = new BindingProxy();

	public PolyDataGrid()
	{
		CanUserReorderColumns = false;
		CanUserResizeRows = false;
		CanUserResizeColumns = false;
		AutoGenerateColumns = false;
		HeadersVisibility = DataGridHeadersVisibility.Column;
		SelectionUnit = DataGridSelectionUnit.Cell;
		Loaded += PolyDataGrid_Loaded;
		// The Paste command is bound on the grid itself, so a paste raised on a focused cell
		// bubbles up to here and runs PasteFromClipboard.
		CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, (_, _) => PasteFromClipboard()));
	}

	protected override void OnExecutedCopy(ExecutedRoutedEventArgs args)
	{
		CopyDataGridToClipboard();
		// Marking the copy as handled stops the grid's built-in copy from also putting content on
		// the clipboard.
		args.Handled = true;
	}

	public event RoutedEventHandler? DeleteButtonClick;
	public event RoutedEventHandler? AdvancedButtonClick;

	private bool _firstLoad = true;

	public bool AutoCreateAdvancedButton { get; set; }
	public bool AllowDragDrop { get; set; }
	public bool AutoCreateDragSymbolColumn { get; set; }

	public void ShowAdvancedOnly()
	{
		// Columns not implementing ISimpleAdvancedColumn keep their visibility, so auto-created button
		// columns stay as they are.
		foreach (DataGridColumn c in Columns)
		{
			if (c is ISimpleAdvancedColumn col)
			{
				if (col.IsAdvanced) c.Visibility = Visibility.Visible;
				else c.Visibility = Visibility.Hidden;
			}
		}
	}

	public void ShowSimpleOnly()
	{
		foreach (DataGridColumn c in Columns)
		{
			if (c is ISimpleAdvancedColumn col)
			{
				if (col.IsSimple) c.Visibility = Visibility.Visible;
				else c.Visibility = Visibility.Hidden;
			}
		}
	}

	public void PasteFromClipboard() { DataGridExtension.PasteFromClipboard(this); }

	public void CopyDataGridToClipboard() { DataGridExtension.CopyDataGridToClipboard(this); }

	private void PolyDataGrid_Loaded(object? sender, RoutedEventArgs e)
	{
		if (AutoCreateAdvancedButton)
		{
			// Loaded can fire again each time the grid re-enters the visual tree, so each auto
			// column is only added when no column of its type is there yet.
			if (!Columns.Any(item => item is AdvancedButtonColumn))
			{
				// The event's delegate is passed as it stands at load time, so handlers subscribed
				// after this are not part of the value the column receives.
				AdvancedButtonColumn column = new(AdvancedButtonClick);
				Columns.Add(column);
			}
		}

		if (AutoCreateDelete)
		{
			if (!Columns.Any(item => item is DeleteButtonColumn))
			{
				DeleteButtonColumn column = new(DeleteButtonClick);
				Columns.Add(column);
			}
		}

		if (AutoCreateDragSymbolColumn)
		{
			if (!Columns.Any(item => item is DragSymbolColumn))
			{
				// Index 0 puts the drag symbol in front of all other columns, while the button
				// columns are appended at the end.
				Columns.Insert(0, new DragSymbolColumn());
			}
		}

		// The _firstLoad flag keeps this wiring to the first load, and the -= before each += also
		// stops handlers from stacking.
		if (AllowDragDrop && _firstLoad)
		{
			PreparingCellForEdit -= dataGrid_PreparingCellForEdit;
			PreparingCellForEdit += dataGrid_PreparingCellForEdit;

			PreviewMouseLeftButtonDown -= DataGrid_MouseLeftButtonDown;
			PreviewMouseLeftButtonDown += DataGrid_MouseLeftButtonDown;

			SetValue(GongSolutions.Wpf.DragDrop.DragDrop.IsDropTargetProperty, true);
			SetValue(GongSolutions.Wpf.DragDrop.DragDrop.IsDragSourceProperty, true);
			SetValue(GongSolutions.Wpf.DragDrop.DragDrop.UseDefaultDragAdornerProperty, true);
		}

		_firstLoad = false;
	}

	/// <summary>
	/// text box select all on 
	/// from https://stackoverflow.com/questions/4060072/wpf-datagrid-select-entire-cell-contents-on-edit
	/// </summary>
	private void dataGrid_PreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
	{
		// This only acts when editing was started by Tab, so the whole text is selected and the
		// next keystroke replaces it.
		if (e.EditingEventArgs is KeyEventArgs keys && keys.Key == Key.Tab)
		{
			if (e.EditingElement is TextBox t)
			{
				// https://stackoverflow.com/questions/2278250/how-do-i-update-the-binding-source-each-time-i-type-a-character-into-a-text-box
				t.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
				t.SelectAll();
			}
		}
	}
	/// <summary>
	/// drag drop 
	/// </summary>
	private void DataGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
	{
		var adornerPosition = e.GetPosition(this);
		// The drag adorner is shifted left by the pointer's X in the grid, so a press at X=120
		// gives (-120, 0) and the vertical offset stays 0.
		SetValue(GongSolutions.Wpf.DragDrop.DragDrop.DragAdornerTranslationProperty, new Point(-adornerPosition.X, 0));
	}
}
