/*
 * View model for an OpenID Connect credential: authority, client id, optional secret, scopes and
 * the claim used as the user name. The constructor sets space-separated standard scopes and the
 * email claim as defaults.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings.Credentials
{
    public class OpenIdConnectCredentialDataVM : CredentialDataVM
    {
        public OpenIdConnectCredentialDataVM()
        {
            AuthScopes = "openid email profile";
            UserNameClaimType = "email";
        }


        [Required]
        public string RedirectUrl { get; set; } = "https://localhost:1234/Accounts/LoginOpenIdConnectRedirect";

        [Required]
        public string Authority { get; set; }

        [Required]
        public string ClientId { get; set; }

        public string? ClientSecret { get; set; }

        [Required]
        public string AuthScopes { get; set; }

        public string? UserNameClaimType { get; set; }
    }
}
