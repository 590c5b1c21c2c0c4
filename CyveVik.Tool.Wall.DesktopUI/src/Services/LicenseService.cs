/*
 * Wraps a single DorroNix WPFLicenseService in an app-wide singleton. It exposes sign-in, licence
 * checks and user details in this app's own types. The library service is built once, with the
 * current app version, when the class is first used. Its licence-changed event is re-raised from
 * this class, so the rest of the app subscribes here. Most queries give null while signed out
 * rather than reading the licence.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using DorroNix.Library.Enums;
using DorroNix.Library.Services;
using DorroNix.WPFLibrary.Services;
using DorroNix.WPFLibrary.WPFControls;
using CyveVik.Tool.Wall.DesktopUI.Enums;
using CyveVik.Tool.Wall.DesktopUI.Models;

namespace CyveVik.Tool.Wall.DesktopUI.Services;

internal class LicenseService
{
    public event EventHandler<EventArgs>? LicenseChangedEvent;

    private readonly static LicenseService _instance = new();
    private readonly WPFLicenseService _licenseService;

    internal static LicenseService GetInstance()
    {
        return _instance;
    }

    private LicenseService()
    {
        string version = UpdateService.GetCurrentVersion();
        _licenseService = new WPFLicenseService(
            "00000000-0000-0000-0000-000000000000",
            new Guid("00000000-0000-0000-0000-000000000000"),
            version,
            "https://licensing.example"
        );
        // Subscribed once in the private constructor, so there is exactly one forwarding handler
        // for the singleton's lifetime.
        _licenseService.LicenseChangedEvent += _licenseService_LicenseChangedEvent;
    }

    internal bool SignedIn => _licenseService.SignedIn;

    internal void ConfigureLicenseWarningWindow(Window owner)
    {
        // The window object is not kept here; it is only handed the library service and the owner.
        new LicenseWarningWindow(_licenseService, owner);
        if (
            _licenseService.License == null
            || _licenseService.GetAccess() == AccessType.NoAccess
        )
            _licenseService.SignInAndRequestLicense();
    }

    internal void ConfigureUserMenu(UserMenuItem userMenu)
    {
        userMenu.SetLicenseService(_licenseService);
    }

    internal void ShowStudentRequestWindow(Window owner)
    {
        Window universityRequestWindow = new UniversityRequestWindow(_licenseService);
        universityRequestWindow.Owner = owner;
        universityRequestWindow.ShowDialog();
    }

    internal User? GetUser()
    {
        // Company and university IDs stay null when signed in without a licence.
        if (SignedIn)
        {
            User user = new(
                _licenseService.UserName,
                _licenseService.UserId,
                _licenseService.License?.CompanyId,
                _licenseService.License?.UniversityId
            );
            return user;
        }
        else
        {
            return null;
        }
    }

    internal Guid? GetLicenseId()
    {
        return _licenseService.License?.LicenseId;
    }

    internal Enums.License? GetLicense()
    {
        // Signed out always gives null, whatever access the library reports.
        if (!SignedIn)
            return null;

        // Commercial and trial access count as Pro; any other access type gives null despite the
        // non-null type.
        Enums.License license = _licenseService.GetAccess() switch
        {
            AccessType.Starter => Enums.License.Starter,
            AccessType.Commercial or AccessType.Trial => Enums.License.Pro,
            AccessType.Student => Enums.License.Student,
            _ => null!,
        };
        return license;
    }

    internal string? GetLicenseOwner()
    {
        if (!SignedIn)
            return null;

        return _licenseService.License?.LicenseOwner;
    }

    internal async Task SignIn()
    {
        await _licenseService.SignInAndRequestLicense();
    }

    /// <summary>
    /// Whether a licence file was kept from an earlier start.
    /// </summary>
    internal bool FileExists()
    {
        return _licenseService.FileExists();
    }

    /// <summary>
    /// Reads the kept licence file and checks that licence with the server.
    /// </summary>
    internal async Task RoutineCheck()
    {
        await _licenseService.RoutineCheck();
    }

    internal async Task ReleaseLicense()
    {
        await _licenseService.ReleaseLicense();
    }

    /// <summary>
    /// The licence is released first, while the session is still signed in, and only then is the
    /// user signed out.
    /// </summary>
    internal async Task SignOut()
    {
        await ReleaseLicense();
        await _licenseService.SignOut();
    }

    private void _licenseService_LicenseChangedEvent(object? sender, EventArgs e)
    {
        // The sender passed on is the library's service, not this wrapper.
        LicenseChangedEvent?.Invoke(sender, e);
    }
}
