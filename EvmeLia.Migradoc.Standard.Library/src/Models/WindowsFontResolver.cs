using PdfSharp.Fonts;
using System;
using System.IO;

namespace EvmeLia.Migradoc.Standard.Library.Models
{
    /// <summary>
    /// Finds the families this library names that PDFsharp's platform resolver does not know
    /// (Calibri, Calibri Light, Segoe UI Symbol) in the Windows fonts folder; every other family
    /// goes to the platform resolver.
    /// </summary>
    public class WindowsFontResolver : IFontResolver
    {
        public FontResolverInfo? ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            switch (familyName.ToLowerInvariant())
            {
                case "calibri":
                    return new FontResolverInfo(isBold ? (isItalic ? "calibriz" : "calibrib") : (isItalic ? "calibrii" : "calibri"));
                case "calibri light":
                    // Calibri Light has no bold face, so bold is simulated.
                    return new FontResolverInfo(isItalic ? "calibrili" : "calibril", isBold, false);
                case "segoe ui symbol":
                    return new FontResolverInfo("seguisym", isBold, isItalic);
                default:
                    return PlatformFontResolver.ResolveTypeface(familyName, isBold, isItalic);
            }
        }

        public byte[]? GetFont(string faceName)
        {
            return File.ReadAllBytes(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), faceName + ".ttf"));
        }
    }
}
