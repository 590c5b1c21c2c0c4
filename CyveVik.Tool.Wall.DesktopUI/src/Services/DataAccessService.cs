/*
 * Loads and saves wall models as JSON text files. Saving always writes the V2 model. Loading first
 * reads only the version number, then parses the same text again as the model type for that
 * version, converting version 0 files to V2.
 */
using System.IO;
using CyveVik.Tool.Wall.DesktopUI.Models;
using CyveVik.Tool.Wall.DesktopUI.Models.V1.Extensions;
using CyveVik.Tool.Wall.DesktopUI.Models.V2;
using V1 = CyveVik.Tool.Wall.DesktopUI.Models.V1;

namespace CyveVik.Tool.Wall.DesktopUI.Services;

internal static class DataAccessService
{
    internal static string FileExtension { get; } = ".pstrSW";
    internal static string StringerFileExtension { get; } = ".pstrAPI";

    internal static Models.V2.Wall LoadModelFromFile(string path)
    {
        //Get the fileData
        string modelAsString = File.ReadAllText(path);

        //convert the string to the model
        return ConvertStringToModel(modelAsString);
    }

    internal static void SaveModelToFile(Models.V2.Wall model, string path)
    {
        //convert the model to json
        string modelAsString = JsonService.ConvertToJson(model);

        File.WriteAllText(path, modelAsString);
    }

    private static Models.V2.Wall ConvertStringToModel(string modelAsString)
    {
        // This first pass only needs the Version field; the full model is parsed in the second
        // pass below.
        ISaveableWallModel saveableModel = JsonService.ConvertToModel<SaveableWallModel>(modelAsString);

        // Only versions 0 and 2 are accepted; any other number, including 1, raises an error
        // naming it.
        return saveableModel.Version switch
        {
            0 => JsonService
                .ConvertToModel<V1.Wall>(modelAsString)
                .ToV2(), //0 version is just to support v<1.0 files
            2 => JsonService.ConvertToModel<Models.V2.Wall>(modelAsString),
            _ => throw new Exception($"Unknown fileversion {saveableModel.Version}"),
        };
    }
}
