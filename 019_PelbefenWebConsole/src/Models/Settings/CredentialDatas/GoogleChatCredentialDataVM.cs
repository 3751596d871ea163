/*
 * View model holding the settings for a Google-typed credential: redirect URL, OAuth scopes,
 * client id and secret, and an optional token. The constructor fills the scopes, so a new instance
 * starts with three chat scopes and only ClientId left to supply among the required fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Settings.Credentials;

namespace Pelbefen.Web.Console.Models.Settings.CredentialDatas
{
    public class GoogleChatCredentialDataVM : CredentialDataVM
    {
        public GoogleChatCredentialDataVM()
        {
            // The scopes are joined into one string, separated by single spaces.
            AuthScopes = "https://www.googleapis.com/auth/chat.spaces " +
                         "https://www.googleapis.com/auth/chat.memberships " +
                         "https://www.googleapis.com/auth/chat.messages.create";
        }

        [Required]
        public string RedirectUrl { get; set; } = "https://localhost:1234/Accounts/LoginGoogleRedirect";

        [Required]
        public string AuthScopes { get; set; }

        [Required]
        public string ClientId { get; set; }

        public string ClientSecret { get; set; }

        public string? AuthToken { get; set; }

        public bool EditMode { get; set; }
    }
}
