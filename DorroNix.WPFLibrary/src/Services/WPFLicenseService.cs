using System.IO;
using System.Windows;
using Exceptionless;
using Microsoft.Identity.Client;
using Microsoft.Identity.Client.Extensions.Msal;
using Newtonsoft.Json;
using DorroNix.Library.Helpers;
using DorroNix.Library.Models;
using DorroNix.Library.Services;

namespace DorroNix.WPFLibrary.Services
{
    /// <summary>
    /// The desktop license service: signs the user in through Azure AD B2C, keeps MSAL's token cache
    /// and the issued license in files under the user's local application data, and checks a kept
    /// license with the server at start.
    /// </summary>
    public class WPFLicenseService : LicenseService
    {
        private readonly string _licenseFilePath;
        private readonly Task _tokenCache;

        public WPFLicenseService(string clientId, Guid productId, string productVersion, string licenseServerURL)
            : base(clientId, productId, productVersion, licenseServerURL)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DorroNix", productId.ToString());
            _licenseFilePath = Path.Combine(folder, "license.json");
            _tokenCache = RegisterTokenCache(folder);
            LicenseChangedEvent += OnLicenseChanged;
        }

        /// <summary>
        /// Tells whether a license was kept from an earlier start.
        /// </summary>
        public bool FileExists()
        {
            return File.Exists(_licenseFilePath);
        }

        /// <summary>
        /// Signs in with a cached account, or else interactively, and requests a license. A
        /// cancelled or timed-out sign-in does nothing; any other failure is reported and shown.
        /// </summary>
        public async Task SignInAndRequestLicense()
        {
            try
            {
                AuthenticationResult? result = await AcquireToken(true);
                if (result == null)
                    return;

                ConfigureUser(result);
                await RequestLicense(await GetLicenseRequest());
            }
            catch (Exception ex) when (ex is OperationCanceledException
                || (ex is MsalClientException msalEx && msalEx.ErrorCode == MsalError.AuthenticationCanceledError))
            {
            }
            catch (Exception ex)
            {
                ex.ToExceptionless().Submit();
                MessageBox.Show("Sign-in failed: " + ex.Message, "Sign in", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Reads the kept license, signs in silently and has the server refresh that license. Only
        /// the server's answer is kept: a refused or failed refresh leaves no license. Without a
        /// cached account nothing happens. Errors reading the file reach the caller.
        /// </summary>
        public async Task RoutineCheck()
        {
            IssuedLicense? kept;
            try
            {
                kept = JsonConvert.DeserializeObject<IssuedLicense>(File.ReadAllText(_licenseFilePath));
            }
            catch (JsonException)
            {
                File.Delete(_licenseFilePath);
                return;
            }

            AuthenticationResult? result = await AcquireToken(false);
            if (kept == null || result == null)
                return;

            // RefreshLicense posts License and needs a signed-in user. The kept license is set
            // first, while SignedIn is still false, so the license handlers it wakes see no user
            // and grant nothing before the server has answered.
            License = kept;
            ConfigureUser(result);
            await RefreshLicense();

            // A refused refresh leaves the kept license in place, so it is cleared here.
            if (ReferenceEquals(License, kept))
                License = null;
            else if (License != null)
                StartAutoRenewLicense();
        }

        /// <summary>
        /// Fills the device fields from the Windows session.
        /// </summary>
        protected override async Task<LicenseRequest> GetLicenseRequest()
        {
            LicenseRequest request = await base.GetLicenseRequest();
            request.MachinneName = Environment.MachineName;
            request.WindowsUserName = Environment.UserName;
            request.WindowsUserDomainName = Environment.UserDomainName;
            return request;
        }

        /// <summary>
        /// Without the file cache, sign-in still works but lasts only until the program ends.
        /// </summary>
        private async Task RegisterTokenCache(string folder)
        {
            try
            {
                var storage = new StorageCreationPropertiesBuilder("msal.cache", folder).Build();
                var cacheHelper = await MsalCacheHelper.CreateAsync(storage);
                cacheHelper.RegisterCache(PublicClientApp.UserTokenCache);
            }
            catch (Exception ex)
            {
                ex.ToExceptionless().Submit();
            }
        }

        /// <summary>
        /// Tries the cached sign-up/sign-in account silently; when that needs the user, returns null
        /// or, if allowed, signs in interactively. "Forgot password" runs the reset policy and then
        /// the sign-in again.
        /// </summary>
        private async Task<AuthenticationResult?> AcquireToken(bool interactive)
        {
            await _tokenCache;
            IAccount? account = AzureAdB2CHelper.GetAccountByPolicy(await PublicClientApp.GetAccountsAsync(), AzureAdB2CHelper.PolicySignUpSignIn);
            try
            {
                return await PublicClientApp.AcquireTokenSilent(AzureAdB2CHelper.Scopes, account).ExecuteAsync();
            }
            catch (MsalUiRequiredException)
            {
                if (!interactive)
                    return null;
            }

            // The system browser does not tell when the user closes it, so the wait has a limit.
            using var timeout = new CancellationTokenSource(TimeSpan.FromMinutes(5));
            try
            {
                return await PublicClientApp.AcquireTokenInteractive(AzureAdB2CHelper.Scopes).WithAccount(account).ExecuteAsync(timeout.Token);
            }
            catch (MsalServiceException ex) when (ex.Message.Contains("AADB2C90118"))
            {
                await PublicClientApp.AcquireTokenInteractive(AzureAdB2CHelper.Scopes)
                    .WithB2CAuthority(AzureAdB2CHelper.AuthorityResetPassword)
                    .ExecuteAsync(timeout.Token);
                return await PublicClientApp.AcquireTokenInteractive(AzureAdB2CHelper.Scopes).ExecuteAsync(timeout.Token);
            }
        }

        /// <summary>
        /// The user is read from the id token's claims: object id, name and e-mail (B2C names it
        /// "emails").
        /// </summary>
        private void ConfigureUser(AuthenticationResult result)
        {
            var claims = result.ClaimsPrincipal;
            Guid userId = Guid.Parse(claims.FindFirst("oid")?.Value ?? result.UniqueId);
            string name = claims.FindFirst("name")?.Value ?? result.Account.Username;
            string email = claims.FindFirst("emails")?.Value ?? claims.FindFirst("email")?.Value ?? result.Account.Username;
            ConfigureUser(userId, name, email, result.AccessToken);
        }

        /// <summary>
        /// Keeps the file in step with the license: written when there is one, removed when it is
        /// released or cleared.
        /// </summary>
        private void OnLicenseChanged(object? sender, EventArgs e)
        {
            // The event may come from the renewal timer, so a file error is reported, not thrown.
            try
            {
                if (License != null)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(_licenseFilePath)!);
                    File.WriteAllText(_licenseFilePath, JsonConvert.SerializeObject(License));
                }
                else
                {
                    File.Delete(_licenseFilePath);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                ex.ToExceptionless().Submit();
            }
        }
    }
}
