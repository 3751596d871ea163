/*
 * Holds OAuth client settings for a mailbox and round-trips them through JSON text. The
 * constructor fills in the IMAP scopes and a redirect address, and the two factory methods build
 * on that for a mailbox that also sends mail or for a Microsoft Graph setup. Deserialize never
 * throws: null input or malformed JSON both yield a fresh default instance.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    public class MailboxOAuthConfigurationVM
    {
        public string TenantId { get; set; }

        public string ClientId { get; set; }

        public string ClientSecret { get; set; }

        public string RequestedScopes { get; set; }

        public string RedirectUrl { get; set; }

        public MailboxOAuthConfigurationVM()
        {
            this.RequestedScopes = "offline_access; https://outlook.office.com/IMAP.AccessAsUser.All";
            this.RedirectUrl = "https://localhost:1234/Accounts/LoginOAuthUser/";
        }

        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static MailboxOAuthConfigurationVM Deserialize(string serialzied)
        {
            if (serialzied == null) return new MailboxOAuthConfigurationVM();
            try
            {
                // Json.NET builds the object through the parameterless constructor, so any fields
                // missing from the text keep the constructor's scope and redirect defaults.
                return JsonConvert.DeserializeObject<MailboxOAuthConfigurationVM>(serialzied);
            }
            catch
            {
                return new MailboxOAuthConfigurationVM();
            }
        }

        public static MailboxOAuthConfigurationVM DefaultOAuthForMailbox()
        {
            // These are the constructor's scopes plus the SMTP send scope, separated by semicolons
            // in the same way.
            return new MailboxOAuthConfigurationVM()
            {
                RequestedScopes = "offline_access; https://outlook.office.com/IMAP.AccessAsUser.All; https://outlook.office.com/SMTP.Send",
                RedirectUrl = "https://localhost:1234/Accounts/LoginOAuthUser/",
            };
        }

        public static MailboxOAuthConfigurationVM DefaultOAuthForMicrosoftGraph()
        {
            return new MailboxOAuthConfigurationVM()
            {
                RequestedScopes = "example: api://00000000-0000-0000-0000-000000000000/test",
                RedirectUrl = "https://localhost:1234/Accounts/LoginOAuthUser/",
            };
        }
    }
}
