namespace ZenraTor.WPF.Library.UserControls.DataGrid;

/// <summary>
/// A column that PolyDataGrid shows or hides when it switches between the simple and the advanced
/// view.
/// </summary>
public interface ISimpleAdvancedColumn
{
	bool IsAdvanced { get; set; }
	bool IsSimple { get; set; }
}
