// Stand-in for the XamlMath/WpfMath TeX renderer (not served by any registry): it does not
// typeset TeX. A formula keeps its source text in coloured parts, and RenderToPng draws that text
// as it is, so EquationImageFactory gets a real PNG of the equation's source.
using System.Collections.Generic;
using System.Windows.Media;

namespace XamlMath
{
    public class TexFormula
    {
        internal List<(string Text, Brush? Foreground)> Parts { get; } = new();

        /// <summary>
        /// Gives every part of this formula the brush; parts added later keep their own.
        /// </summary>
        public void SetForeground(Brush brush)
        {
            for (int i = 0; i < Parts.Count; i++)
            {
                Parts[i] = (Parts[i].Text, brush);
            }
        }

        public void Add(TexFormula formula)
        {
            Parts.AddRange(formula.Parts);
        }
    }

    public class TexFormulaParser
    {
        public TexFormula Parse(string value)
        {
            var formula = new TexFormula();
            formula.Parts.Add((value, null));
            return formula;
        }
    }
}

namespace XamlMath.Colors
{
    public readonly record struct RgbaColor(byte R, byte G, byte B, byte A)
    {
        public static RgbaColor FromRgb(byte r, byte g, byte b) => new(r, g, b, 255);
    }
}

namespace WpfMath.Parsers
{
    public static class WpfTeXFormulaParser
    {
        public static XamlMath.TexFormulaParser Instance { get; } = new();
    }
}

namespace WpfMath.Rendering
{
    public class WpfBrushFactory
    {
        public static WpfBrushFactory Instance { get; } = new();

        public Brush FromColor(XamlMath.Colors.RgbaColor color)
        {
            var brush = new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
            brush.Freeze();
            return brush;
        }
    }
}
