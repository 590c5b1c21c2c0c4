/*
 * Sets up Exceptionless error reporting, including user name, machine name and IP address. Before
 * each event is sent, it adds the signed-in user, the current wall model as JSON and the app
 * version. Instantiate has to run before reports are sent for the handler to take part.
 */
using Exceptionless;
using Exceptionless.Models.Data;
using CyveVik.Tool.Wall.DesktopUI.Models;

namespace CyveVik.Tool.Wall.DesktopUI.Services;

internal class ExceptionService
{
    /// <summary>
    /// Both singletons are taken once when the class is first used and shared by every event.
    /// </summary>
    private static readonly StateService _stateService = StateService.GetInstance();
    private static readonly LicenseService _licenseService = LicenseService.GetInstance();

    internal static void Instantiate()
    {
        ExceptionlessClient.Default.Startup("EXCEPTIONLESS_API_KEY");
        ExceptionlessClient.Default.Configuration.IncludeUserName = true;
        ExceptionlessClient.Default.Configuration.IncludeMachineName = true;
        ExceptionlessClient.Default.Configuration.IncludeIpAddress = true;
        ExceptionlessClient.Default.SubmittingEvent += OnSubmittingEvent;
    }

    private static void OnSubmittingEvent(object? sender, EventSubmittingEventArgs e)
    {
        UserInfo userInfo = new();
        User? user = _licenseService.GetUser();
        // When nobody is signed in, the event goes out with no user identity.
        if (user != null)
        {
            userInfo.Identity = user.UserId.ToString();
            userInfo.Name = user.UserName;
            e.Event.SetUserIdentity(userInfo);
        }

        //Add File to upload
        string jsonModel = JsonService.ConvertToJson(_stateService.Model);
        // Wrapped in TempModel, the JSON shows up as an object with a ModelForFile property; the
        // same text is also attached as a plain string below.
        e.Event.AddObject(new TempModel(jsonModel), "CyveVik ShearWall File .pstrsw");

        //Add model to event
        e.Event.AddObject(jsonModel, "CyveVik ShearWall Model");
        e.Event.SetVersion(UpdateService.GetCurrentVersion());
    }
}

internal static class EventBuilderExtensions
{
    /// <summary>
    /// Attaches the process context (process, start time, working set, command line) under
    /// "@system_log".
    /// </summary>
    internal static EventBuilder SetSystemLogContext(this EventBuilder builder)
    {
        // The Process handle is disposed once its values have been read into the dictionary.
        using var process = System.Diagnostics.Process.GetCurrentProcess();
        builder.Target.AddObject(new Dictionary<string, object?>
        {
            ["ProcessName"] = process.ProcessName,
            ["ProcessId"] = process.Id,
            ["StartTime"] = process.StartTime,
            ["WorkingSet"] = process.WorkingSet64,
            ["CommandLine"] = Environment.CommandLine,
        }, "@system_log");
        return builder;
    }
}

/// <summary>
/// Holder that gives the model JSON a named property when attached to an error event.
/// </summary>
internal class TempModel
{
    public TempModel(string modelForFile)
    {
        ModelForFile = modelForFile;
    }

    public string ModelForFile { get; set; }
}
