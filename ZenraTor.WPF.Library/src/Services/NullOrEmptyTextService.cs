/*
 * Replaces a TextBlock's Text binding with a copy whose converter wraps the original one and turns
 * a null, unset or empty result into a placeholder string.
 */
using System.Globalization;

namespace ZenraTor.WPF.Library.Services;

/// <summary>
/// Makes a bound TextBlock show a placeholder while its bound value is null or empty.
/// </summary>
public static class NullOrEmptyTextService
{
	public static void Attach(TextBlock textBlock, string placeholder)
	{
		// Only a plain Binding on Text is copied; without one the TextBlock is left unchanged.
		if (textBlock.GetBindingExpression(TextBlock.TextProperty)?.ParentBinding is not Binding binding)
		{
			return;
		}
		var placeholderBinding = new Binding
		{
			Path = binding.Path,
			Mode = BindingMode.OneWay,
			StringFormat = binding.StringFormat,
			ConverterCulture = binding.ConverterCulture,
			Converter = new PlaceholderConverter(binding.Converter, binding.ConverterParameter, placeholder)
		};
		// Only one source kind is copied, checked in this order; with none set, the copy resolves
		// against the DataContext as the original did.
		if (binding.Source != null)
		{
			placeholderBinding.Source = binding.Source;
		}
		else if (binding.RelativeSource != null)
		{
			placeholderBinding.RelativeSource = binding.RelativeSource;
		}
		else if (binding.ElementName != null)
		{
			placeholderBinding.ElementName = binding.ElementName;
		}
		textBlock.SetBinding(TextBlock.TextProperty, placeholderBinding);
	}

	private class PlaceholderConverter : IValueConverter
	{
		private readonly IValueConverter? _inner;
		private readonly object? _parameter;
		private readonly string _placeholder;

		public PlaceholderConverter(IValueConverter? inner, object? parameter, string placeholder)
		{
			_inner = inner;
			_parameter = parameter;
			_placeholder = placeholder;
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The original converter runs first with the parameter stored at attach time, because
			// the new binding passes none; a value of 0 stays 0, while an empty string becomes the
			// placeholder.
			var converted = _inner == null ? value : _inner.Convert(value, targetType, _parameter, culture);
			return converted == null || converted == DependencyProperty.UnsetValue || string.IsNullOrEmpty(converted.ToString())
				? _placeholder
				: converted;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Binding.DoNothing;
		}
	}
}
