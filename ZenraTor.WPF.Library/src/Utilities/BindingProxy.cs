namespace ZenraTor.WPF.Library.Utilities;

/// <summary>
/// Carries a DataContext to places outside the visual tree, such as DataGrid columns, which can
/// bind to Data through it as a resource.
/// </summary>
public class BindingProxy : Freezable
{
	public static readonly DependencyProperty DataProperty = DependencyProperty.Register(
		"Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));

	public object Data
	{
		get { return GetValue(DataProperty); }
		set { SetValue(DataProperty, value); }
	}

	protected override Freezable CreateInstanceCore()
	{
		return new BindingProxy();
	}
}
