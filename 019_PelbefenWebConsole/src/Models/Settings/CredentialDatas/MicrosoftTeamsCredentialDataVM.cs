/*
 * View model for a Microsoft-typed credential, carrying a redirect URL, scopes, client and tenant
 * ids, an optional secret and a token. Unlike the Google model, it also requires TenantId and
 * leaves ClientSecret nullable.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Settings.Credentials;

namespace Pelbefen.Web.Console.Models.Settings.CredentialDatas
{
    public class MicrosoftTeamsCredentialDataVM : CredentialDataVM
    {
        public MicrosoftTeamsCredentialDataVM()
        {
            // These scopes are separated by semicolons, not by the spaces used in the Google
            // model.
            AuthScopes = "offline_access;Chat.Create;User.ReadBasic.All;ChatMessage.Send";
        }

        [Required]
        public string RedirectUrl { get; set; } = "https://localhost:1234/Accounts/LoginOAuthUser/";

        [Required]
        public string AuthScopes { get; set; }

        [Required]
        public string ClientId { get; set; }

        [Required]
        public string TenantId { get; set; }

        public string? ClientSecret { get; set; }

        public string? AuthToken { get; set; }

        public bool EditMode { get; set; }
    }
}
