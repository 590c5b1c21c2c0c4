namespace ZenraTor.WPF.Library.UserControls.DataGrid;

/// <summary>
/// A column with one button per row. The button's DataContext is the row's item, so the handler
/// finds the row through the sender; the new-item row gets no button.
/// </summary>
public abstract class RowButtonColumn : DataGridColumn
{
	private readonly RoutedEventHandler? _click;
	private readonly string _symbol;
	private readonly string _toolTip;

	protected RowButtonColumn(RoutedEventHandler? click, string symbol, string toolTip)
	{
		_click = click;
		_symbol = symbol;
		_toolTip = toolTip;
		IsReadOnly = true;
		CanUserSort = false;
	}

	protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
	{
		if (dataItem == CollectionView.NewItemPlaceholder)
		{
			return new TextBlock();
		}
		var button = new Button { Content = _symbol, ToolTip = _toolTip, Padding = new Thickness(4, 0, 4, 0) };
		if (_click != null)
		{
			button.Click += _click;
		}
		return button;
	}

	protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
	{
		return GenerateElement(cell, dataItem);
	}
}

public class DeleteButtonColumn : RowButtonColumn
{
	public DeleteButtonColumn(RoutedEventHandler? click) : base(click, "×", "Delete") { }
}

public class AdvancedButtonColumn : RowButtonColumn
{
	public AdvancedButtonColumn(RoutedEventHandler? click) : base(click, "…", "Advanced") { }
}

/// <summary>
/// Handle at the start of each row, showing where a row can be picked up when the grid allows
/// drag and drop.
/// </summary>
public class DragSymbolColumn : DataGridColumn
{
	public DragSymbolColumn()
	{
		IsReadOnly = true;
		CanUserSort = false;
	}

	protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
	{
		return new TextBlock
		{
			Text = dataItem == CollectionView.NewItemPlaceholder ? string.Empty : "≡",
			Cursor = Cursors.SizeAll,
			VerticalAlignment = VerticalAlignment.Center
		};
	}

	protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
	{
		return GenerateElement(cell, dataItem);
	}
}
