/*
 * Turns a Bitmap into a JSON string holding the base64 of its encoded image bytes, and back again.
 * JsonService registers it, so bitmaps inside saved models and settings go through JSON this way.
 * Writing falls back to an empty string when saving the image fails, and reading turns that empty
 * string back into a null bitmap instead of an error.
 */
using System.Drawing;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CyveVik.Tool.Wall.DesktopUI.Services;

public class BitmapConverter : JsonConverter<Bitmap>
{
    private static readonly object bitmapLock = new();

    public override bool CanConvert(Type type)
    {
        return typeof(Bitmap).IsAssignableFrom(type);
    }

    public override Bitmap? Read(
        ref Utf8JsonReader reader,
        Type typeToConvert,
        JsonSerializerOptions options
    )
    {
        // The token is read as a plain JSON string; a JSON null gives null here, which is reported
        // as an error.
        string? base64String = JsonSerializer.Deserialize<string>(ref reader);

        if (base64String == null)
            throw new Exception("Unable to convert image from json");

        byte[] bitmapData = Convert.FromBase64String(base64String);
        // An empty string, such as the one Write emits after a failure, decodes to zero bytes and
        // yields no bitmap.
        if (bitmapData == null || bitmapData.Length == 0)
            return null;

        // The stream is left open, since the bitmap reads it for as long as it lives.
        MemoryStream memoryStream = new(bitmapData, 0, bitmapData.Length);
        memoryStream.Write(bitmapData, 0, bitmapData.Length);
        return (Bitmap)Image.FromStream(memoryStream, true);
    }

    public override void Write(Utf8JsonWriter writer, Bitmap value, JsonSerializerOptions options)
    {
        lock (bitmapLock) //Bitmap.Save is not thread saveable
        {
            using MemoryStream memoryStream = new();
            try
            {
                // The bitmap is saved in its own RawFormat, so a PNG stays PNG and a JPEG stays
                // JPEG in the stored bytes.
                value?.Save(memoryStream, value.RawFormat);
                string base64String = Convert.ToBase64String(memoryStream.ToArray());
                JsonSerializer.Serialize(writer, base64String);
            }
            catch (Exception)
            {
                // Any failure while encoding still writes a valid JSON value, so serialization of
                // the surrounding model goes on.
                JsonSerializer.Serialize(writer, "");
            }
        }
    }
}
