/*
 * Holds the fixed Azure AD B2C settings that MSAL needs: policy names, tenant, redirect URI and
 * scopes. It builds authority URLs from them and picks a cached account by its policy.
 */
using Microsoft.Identity.Client;

namespace DorroNix.Library.Helpers
{
    internal static class AzureAdB2CHelper
    {
        internal static string PolicySignUpSignIn { get; } = "B2C_1_SignUpSignIn";
        internal static string PolicyEditProfile { get; } = "B2C_1_EditProfile";
        internal static string PolicyResetPassword { get; } = "B2C_1_PasswordReset";

        internal static IAccount GetAccountByPolicy(IEnumerable<IAccount> accounts, string policy)
        {
            foreach (var account in accounts)
            {
                // Takes the part of the home object id before the first dot and checks,
                // case-sensitively, whether it ends with the lowercased policy; e.g. a segment
                // "x-b2c_1_signupsignin" matches PolicySignUpSignIn. The first match wins, and the
                // result is null when none matches.
                if (account.HomeAccountId.ObjectId.Split('.')[0].EndsWith(policy.ToLower()))
                {
                    return account;
                }
            }

            return null;
        }

        internal static string AzureAdB2CHostname { get; } = "sampletenant.b2clogin.example";
        internal static string Tenant { get; } = "sampletenant.onmicrosoft.example";

        internal static string RedirectUri { get; } = "http://localhost";

        /// <summary>
        /// Rebuilt on each read; each authority below is this base followed by a policy name.
        /// </summary>
        internal static string AuthorityBase => $"https://{AzureAdB2CHostname}/tfp/{Tenant}/";
        internal static string AuthoritySignUpSignIn => $"{AuthorityBase}{PolicySignUpSignIn}";
        internal static string AuthorityEditProfile => $"{AuthorityBase}{PolicyEditProfile}";
        internal static string AuthorityResetPassword => $"{AuthorityBase}{PolicyResetPassword}";
        internal static string[] Scopes { get; } = new string[] { "openid", "profile", "https://sampletenant.onmicrosoft.example/ManagerAPI/api-scope" };
    }
}
