using System.Text;
using System.Windows;
using System.Windows.Controls;
using TorsaRo.WPF.Library.Helpers;

namespace TorsaRo.WPF.Library.Extensions;

public static class TextBlockExtensions
{
    private const string _subscriptStart = "_{";
    private const string _plain = "0123456789+-=()aehijklmnoprstuvxβγρφχ";
    private const string _subscript = "₀₁₂₃₄₅₆₇₈₉₊₋₌₍₎ₐₑₕᵢⱼₖₗₘₙₒₚᵣₛₜᵤᵥₓᵦᵧᵨᵩᵪ";

    /// <summary>
    /// Size of the text as the TextBlock renders it.
    /// </summary>
    public static Size MeasureString(this TextBlock textBlock) => GeometryHelpers.MeasureString(textBlock);

    /// <summary>
    /// Returns the text with every "_{...}" part written in subscript characters, e.g. "R_{x1}"
    /// gives "Rₓ₁"; characters that have no subscript form stay as they are.
    /// </summary>
    public static string SetTextWithSubscript(this TextBlock textBlock, string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        var result = new StringBuilder();
        var position = 0;
        while (position < text.Length)
        {
            var start = text.IndexOf(_subscriptStart, position, StringComparison.Ordinal);
            var end = start < 0 ? -1 : text.IndexOf('}', start + _subscriptStart.Length);
            if (end < 0)
            {
                result.Append(text, position, text.Length - position);
                break;
            }
            result.Append(text, position, start - position);
            for (var i = start + _subscriptStart.Length; i < end; i++)
            {
                var index = _plain.IndexOf(char.ToLowerInvariant(text[i]));
                result.Append(index < 0 ? text[i] : _subscript[index]);
            }
            position = end + 1;
        }
        return result.ToString();
    }
}
