using ZenraTor.WPF.Library.UserControls;

namespace ZenraTor.WPF.Library.Controls;

/// <summary>
/// Shows a text header through TextBlockWithSubscript, so "x_{1} [m]" is drawn with a subscript;
/// headers that are elements show themselves.
/// </summary>
public class SubscriptDataTemplateSelector : DataTemplateSelector
{
	private static readonly DataTemplate _subscriptTemplate = CreateSubscriptTemplate();

	public override DataTemplate? SelectTemplate(object item, DependencyObject container)
	{
		return item is string ? _subscriptTemplate : base.SelectTemplate(item, container);
	}

	private static DataTemplate CreateSubscriptTemplate()
	{
		var factory = new FrameworkElementFactory(typeof(TextBlockWithSubscript));
		factory.SetBinding(TextBlockWithSubscript.TextProperty, new Binding());
		var template = new DataTemplate { VisualTree = factory };
		template.Seal();
		return template;
	}
}
