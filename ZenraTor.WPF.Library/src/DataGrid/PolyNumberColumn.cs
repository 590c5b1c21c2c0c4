/*
 * A right-aligned numeric text column. Both its display TextBlock and its editing TextBox bind to
 * the column's single Binding. It can show placeholder text for null or empty values and hands
 * editing keys to DataGridTabControl.
 */
namespace ZenraTor.WPF.Library.UserControls.DataGrid;
using ZenraTor.WPF.Library.Controls;
using ZenraTor.WPF.Library.Services;

public class PolyNumberColumn : DataGridTextColumn, ISimpleAdvancedColumn
{
	public PolyNumberColumn()
	{
		// The header gets a subscript-aware template selector and right-aligned content, so it
		// lines up with the right-aligned cells.
		HeaderTemplateSelector = new SubscriptDataTemplateSelector();
		Style headStyle = new(typeof(DataGridColumnHeader));
		headStyle.Setters.Add(new Setter(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Right));
		HeaderStyle = headStyle;

	}
	/// <summary>
	/// Both flags default to true, so the column stays visible under both ShowSimpleOnly and
	/// ShowAdvancedOnly unless one is switched off.
	/// </summary>
	public bool IsAdvanced { get; set; } = true;
	public bool IsSimple { get; set; } = true;
	public string? NullOrEmptyDisplayText { get; set; }

	protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
	{
		return GetTextBoxFrameworkElement(dataItem);
	}
	protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
	{
		return GetTextBlockFrameworkElement(dataItem);
	}
	
	private FrameworkElement GetTextBlockFrameworkElement(object dataItem)
	{
		TextBlock t = new()
		{
			TextAlignment = TextAlignment.Right
		};
		// Only a plain Binding is accepted; a null binding or any other BindingBase type throws
		// when the cell is generated.
		if (Binding is not Binding b)
		{
			throw new Exception("PolyNumberColumn binding not set");
		}
		t.SetBinding(TextBlock.TextProperty, b);
		// needs to mess with the null or empty display text
		// if null or empty display text is already given
		if (!string.IsNullOrEmpty(NullOrEmptyDisplayText) && dataItem != CollectionView.NewItemPlaceholder)
		{
			NullOrEmptyTextService.Attach(t, NullOrEmptyDisplayText);
		}
		return t;
	}
	
	private FrameworkElement GetTextBoxFrameworkElement(object dataItem)
	{
		TextBox t = new()
		{
			// should be in the editing element
			TextAlignment = TextAlignment.Right
		};
		if (Binding is not Binding b)
		{
			throw new Exception("PolyNumberColumn binding not set");
		}
		t.SetBinding(TextBox.TextProperty, b);
		// Each editing TextBox gets its own PreviewKeyDown handler, so arrow and Tab handling runs
		// before the TextBox consumes the key.
		t.PreviewKeyDown += TabControl_KeyDown;
		return t;
	}

	private void TabControl_KeyDown(object sender, KeyEventArgs e)
	{
		if (sender is TextBox t)
		{
			DataGridTabControl.TextBoxArrowTab(t, DataGridOwner, e);
		}
	}
}
