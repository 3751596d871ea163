/*
 * Holds the settings every OAuth call reads (tenant, client credentials, redirect address and
 * scopes), all fixed once the constructor has run.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pelbefen.ExternalCommunication.OAuth.Contexts
{
    public class MicrosoftAuthorizationContext
    {
        public string TenantId { get; private set; }
        public string ClientId { get; private set; }
        public string ClientSecret { get; private set; }
        public string RedirectUri { get; private set; }
        public List<string> Scopes { get; private set; }

        public MicrosoftAuthorizationContext(string tenantId, string clientId, string clientSecret, string scopes, string redirectUri)
        {
            TenantId = tenantId;
            ClientId = clientId;
            ClientSecret = clientSecret;
            RedirectUri = redirectUri;
            // Scopes arrive as one semicolon-separated string, so "openid;offline_access" becomes
            // two entries, and null gives an empty list.
            Scopes = scopes?.Split(';').ToList() ?? new List<string>();
        }
    }
}
