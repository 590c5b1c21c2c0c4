/*
 * Parses Text each time it changes into runs on an inner TextBlock, turning every "_{...}" part
 * into a smaller subscript run and everything else into plain runs.
 */
using System.Windows.Documents;

namespace ZenraTor.WPF.Library.UserControls;

/// <summary>
/// Shows Text with every "_{...}" part set as a subscript, e.g. "x_{1} [m]".
/// </summary>
public class TextBlockWithSubscript : UserControl
{
	private const string _subscriptStart = "_{";

	public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
		"Text", typeof(string), typeof(TextBlockWithSubscript), new UIPropertyMetadata(null, OnTextChanged));

	private readonly TextBlock _textBlock = new();

	public TextBlockWithSubscript()
	{
		Content = _textBlock;
	}

	public string Text
	{
		get { return (string)GetValue(TextProperty); }
		set { SetValue(TextProperty, value); }
	}

	private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		var inlines = ((TextBlockWithSubscript)d)._textBlock.Inlines;
		inlines.Clear();
		var text = e.NewValue as string ?? string.Empty;
		var position = 0;
		while (position < text.Length)
		{
			var start = text.IndexOf(_subscriptStart, position, StringComparison.Ordinal);
			var end = start < 0 ? -1 : text.IndexOf('}', start + _subscriptStart.Length);
			// With no "_{" left, or one without a closing brace, the rest of the text is added as
			// a single plain run.
			if (end < 0)
			{
				inlines.Add(new Run(text[position..]));
				break;
			}
			if (start > position)
			{
				inlines.Add(new Run(text[position..start]));
			}
			// The subscript size is three quarters of the control's font size at parse time, so 12
			// pt text gives 9 pt subscripts.
			inlines.Add(new Run(text[(start + _subscriptStart.Length)..end]) { BaselineAlignment = BaselineAlignment.Subscript, FontSize = ((TextBlockWithSubscript)d).FontSize * 0.75 });
			position = end + 1;
		}
	}
}
