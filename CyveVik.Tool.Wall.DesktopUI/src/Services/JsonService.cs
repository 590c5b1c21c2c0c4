/*
 * Shared JSON serialization with indented output and the Bitmap converter, used for model files,
 * settings and error reports.
 */
using System;
using System.Text.Json;

namespace CyveVik.Tool.Wall.DesktopUI.Services;

internal static class JsonService
{
    private readonly static JsonSerializerOptions _jsonSerializerOptions;

    static JsonService()
    {
        _jsonSerializerOptions = new JsonSerializerOptions() { WriteIndented = true };
        _jsonSerializerOptions.Converters.Add(new BitmapConverter());
    }

    internal static string ConvertToJson<T>(T model)
    {
        return JsonSerializer.Serialize(model, _jsonSerializerOptions);
    }

    internal static T ConvertToModel<T>(string json)
    {
        T? model = JsonSerializer.Deserialize<T>(json, _jsonSerializerOptions);

        // A JSON null literal deserializes to null and ends in an exception instead of a null
        // result.
        if (model != null)
        {
            return model;
        }
        else
        {
            throw new Exception();
        }
    }
}
