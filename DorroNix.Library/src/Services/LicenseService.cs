/*
 * Manages a user's license for one product against a license server and uses an MSAL public client
 * for identity. Derived classes must call the protected ConfigureUser and RequestLicense, passing
 * a request from GetLicenseRequest. A successful request stores the license and starts a
 * ten-minute timer that calls RefreshLicense. GetAccess reads the stored license, and changes to
 * License and SignedIn raise LicenseChangedEvent and UserChangedEvent.
 */
using Exceptionless;
using Microsoft.Identity.Client;
using DorroNix.Library.Enums;
using DorroNix.Library.Helpers;
using DorroNix.Library.Models;
using System.Net.Http;
using System.Timers;
using Timer = System.Timers.Timer;

namespace DorroNix.Library.Services
{
    public class LicenseService
    {
        private readonly Guid _productId;
        private readonly string _productVersion;
        private readonly string _licenseServerURL;

        private IssuedLicense? _License;
        private string? _userName;
        private string? _userEmail;
        private Guid _userId;
        private bool _signedIn;
        private Timer? _timer;

        protected readonly ApiHelper _apiHelper = new ApiHelper();

        public LicenseService(string clientId, Guid productId, string productVersion, string licenseServerURL)
        {
            _productId = productId;
            _licenseServerURL = licenseServerURL;
            _productVersion = productVersion;
            // Builds the MSAL client against the B2C sign-up/sign-in authority; SignOut later
            // removes the accounts it caches.
            PublicClientApp = PublicClientApplicationBuilder.Create(clientId)
              .WithB2CAuthority(AzureAdB2CHelper.AuthoritySignUpSignIn)
              .WithRedirectUri(AzureAdB2CHelper.RedirectUri)
              .Build();
        }

        public event EventHandler<EventArgs>? UserChangedEvent;
        public event EventHandler<EventArgs>? LicenseChangedEvent;

        public IssuedLicense? License
        {
            get
            {
                return _License;
            }
            // Raises LicenseChangedEvent on every assignment, including null and unchanged values,
            // so listeners also hear about releases and failed requests.
            protected set
            {
                _License = value;
                LicenseChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        public string? UserName
        {
            get
            {
                return _userName;
            }
            private set
            {
                _userName = value;
            }
        }

        public string? UserEmail
        {
            get
            {
                return _userEmail;
            }
            private set
            {
                _userEmail = value;
            }
        }

        public Guid UserId
        {
            get
            {
                return _userId;
            }
            private set
            {
                _userId = value;
            }
        }

        public bool SignedIn
        {
            get
            {
                return _signedIn;
            }
            protected set
            {
                // Unlike License, this setter raises UserChangedEvent only on an actual change, so
                // repeated sign-outs stay silent.
                if (value == SignedIn)
                    return;

                _signedIn = value;

                UserChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        protected IPublicClientApplication PublicClientApp
        {
            get;
            set;
        }

        public AccessType GetAccess()
        {
            // A missing license, or one that fails CheckLicense for the current user and product,
            // yields NoAccess.
            if (License != null && License.CheckLicense(UserId, _productId).IsValid)
            {
                return License.Access;
            }

            return AccessType.NoAccess;
        }

        public async Task SignOut()
        {
            await ReleaseLicense();
            SignedIn = false;
            UserName = "";

            var accounts = await PublicClientApp.GetAccountsAsync();
            try
            {
                // Removes one account at a time and re-reads the cache each pass until it is
                // empty; an MsalException ends the loop silently.
                while (accounts.Any())
                {
                    await PublicClientApp.RemoveAsync(accounts.FirstOrDefault());
                    accounts = await PublicClientApp.GetAccountsAsync();
                }
            }
            catch (MsalException)
            {
            }
        }

        public async Task ReleaseLicense()
        {
            if (License != null)
            {
                using (var httpResponse = await _apiHelper.APiClient.PostAsJsonAsync(_licenseServerURL + "/License/ReleaseLicense", License))
                {
                    // The license is dropped whatever status the server returns; only an exception
                    // thrown by the post leaves it in place.
                    License = null;
                }
            }

            if (_timer != null)
            {
                _timer.Elapsed -= OnTimedEvent;
            }
        }

        public virtual async Task RefreshLicense()
        {
            try
            {
                // Runs only with both a license and a signed-in user. A non-success status keeps
                // the current license, while any exception clears it.
                if (License != null && SignedIn)
                {
                    using (var response = await _apiHelper.APiClient.PostAsJsonAsync(_licenseServerURL + "/License/RefreshLicense", License))
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            License = await response.Content.ReadAsAsync<IssuedLicense>();
                        }

                        return;
                    }

                }
            }
            catch
            {
                License = null;
            }
        }

        public async Task<bool> ConssumeCredit()
        {
            if (License != null)
            {
                // Returns the server's boolean on success and false on a failed status; exceptions
                // from the post reach the caller.
                using (var response = await _apiHelper.APiClient.PostAsJsonAsync(_licenseServerURL + "/License/ConsumeCredit", License))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        return await response.Content.ReadAsAsync<bool>();
                    }

                    return false;
                }
            }

            return false;
        }

        public async Task SendUniversityRequest(UniversityRequest request)
        {
            if (!request.IsEmailExtensionValid())
            {
                throw new ArgumentException("Invalid email extension");
            }

            // Compares the request's extension with the text after the user's last '@', ignoring
            // case; e.g. a domain part "Dept.Uni" matches "dept.uni".
            if (!string.Equals(request.UniversityEmailExtension, UserEmail.Split('@').LastOrDefault(), StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Email Extension not consistant with user email");
            }

            // The response is disposed unread, so a failed status is not reported to the caller.
            using (var httpResponse = await _apiHelper.APiClient.PostAsJsonAsync(_licenseServerURL + "/UniversityRequest", request))
            {
            }
        }

        protected async Task RequestLicense(LicenseRequest licenseRequest)
        {
            try
            {

                using (var response = await _apiHelper.APiClient.PostAsJsonAsync(_licenseServerURL + "/License/RequestLicense", licenseRequest))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        License = await response.Content.ReadAsAsync<IssuedLicense>();
                        StartAutoRenewLicense();

                        return;
                    }

                    // Throwing here sends a failed status to the catch below, the same path as a
                    // transport error: Exceptionless gets the exception, License becomes null, and
                    // no timer starts.
                    throw new Exception(response.ReasonPhrase);
                }

            }
            catch (Exception ex)
            {
                ex.ToExceptionless().Submit();
                License = null;
            }
        }




        /// <summary>
        /// Override point: the base request carries only the product id and version.
        /// </summary>
        protected virtual async Task<LicenseRequest> GetLicenseRequest()
        {
            return new LicenseRequest(_productId) { ProductVersion = _productVersion };
        }


        protected void StartAutoRenewLicense()
        {
            // The old handler is detached first so a previous timer cannot also trigger refreshes.
            if (_timer != null)
            {
                _timer.Elapsed -= OnTimedEvent;
            }

            // 600000 ms is ten minutes; System.Timers.Timer repeats by default, so refreshes recur
            // until the handler is detached.
            _timer = new Timer(600000);
            _timer.Elapsed += OnTimedEvent;
            _timer.Start();
        }

        protected void ConfigureUser(Guid userId, string userName, string email, string accessToken)
        {
            UserName = userName;
            UserId = userId;
            UserEmail = email;
            // The identity fields and API client are set before SignedIn, whose setter raises
            // UserChangedEvent, so listeners see the new user.
            _apiHelper.InitializeClient(accessToken);
            SignedIn = true;
        }

        /// <summary>
        /// Declared async void because it is an event handler; RefreshLicense catches all of its
        /// own exceptions, so none escape onto the timer's thread.
        /// </summary>
        private async void OnTimedEvent(Object? source, ElapsedEventArgs e)
        {

            await RefreshLicense();
        }
    }
}
