/*
 * Builds the default PDF header settings from the saved user settings: an optional header image
 * kept as JSON, plus nine text slots in a grid of top, middle and bottom rows by left, center and
 * right columns.
 */
using System.Linq;
using CyveVik.Tool.Wall.DesktopUI.Models.V2;
using CyveVik.Tool.Wall.DesktopUI.Properties;

namespace CyveVik.Tool.Wall.DesktopUI.Services;

internal static class DocumentationSettingsService
{
    internal static DocumentationSettings GetDefaultDocumentationSettings()
    {
        System.Drawing.Bitmap? headerImage = null;
        try
        {
            // The image is only parsed when the setting is non-null, non-empty and not the literal
            // text "null".
            if (
                Settings.Default.PDFHeaderImage != null
                && Settings.Default.PDFHeaderImage.Any()
                && Settings.Default.PDFHeaderImage != "null"
            )
                headerImage = JsonService.ConvertToModel<System.Drawing.Bitmap>(
                    Settings.Default.PDFHeaderImage
                );
        }
        catch (Exception) { }

        // Each missing text setting becomes an empty string, so every slot is non-null.
        return new DocumentationSettings
        {
            HeaderImage = headerImage,
            HeaderTopLeft = Settings.Default.PDFHeaderTopLeft ?? "",
            HeaderBottomCenter = Settings.Default.PDFHeaderBottomCenter ?? "",
            HeaderBottomLeft = Settings.Default.PDFHeaderBottomLeft ?? "",
            HeaderBottomRight = Settings.Default.PDFHeaderBottomRight ?? "",
            HeaderMiddleCenter = Settings.Default.PDFHeaderMiddleCenter ?? "",
            HeaderMiddleLeft = Settings.Default.PDFHeaderMiddleLeft ?? "",
            HeaderMiddleRight = Settings.Default.PDFHeaderMiddleRight ?? "",
            HeaderTopCenter = Settings.Default.PDFHeaderTopCenter ?? "",
            HeaderTopRight = Settings.Default.PDFHeaderTopRight ?? "",
        };
    }
}
