using PdfSharp.Fonts;
using PdfSharp.Snippets.Font;

namespace CyveVikShearWall.Tests
{
    /// <summary>
    /// PDFsharp finds no fonts on Linux; the tests use the package's own failsafe resolver.
    /// </summary>
    internal static class FontSetup
    {
        private static readonly object _lock = new();

        public static void UseFailsafeFonts()
        {
            lock (_lock)
            {
                if (GlobalFontSettings.FontResolver == null)
                    GlobalFontSettings.FontResolver = new FailsafeFontResolver();
            }
        }
    }
}
