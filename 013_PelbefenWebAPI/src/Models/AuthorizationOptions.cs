/*
 * Holds authorization settings: cache and token lifetimes, an app secret, a two-factor switch, and
 * API client permission checking with a whitelist.
 */
using System.ComponentModel.DataAnnotations;
using System.Text;

namespace Pelbefen.Web.API.Models
{
    public class AuthorizationOptions
    {
        public AuthorizationOptions()
        {
            CheckApiClientPermissions = false;
            CheckApiClientPermissionsWhiteList = new();
        }
        public int UserAuthorizationCacheSeconds { get; set; } = 300;

        public List<string> CheckApiClientPermissionsWhiteList { get; set; } = new List<string>();
        public string AppSecret { get; set; }
        /// <summary>
        /// Re-encodes AppSecret on every read; characters outside ASCII become '?', and a null
        /// secret makes the call throw.
        /// </summary>
        public byte[] AppSecretASCIIBytes => Encoding.ASCII.GetBytes(AppSecret);

        public int? TokenLifetimeMinutes { get; set; }

        public bool Disable2FactorAuthenticationUsers { get; set; }

        public bool CheckApiClientPermissions { get; set; }
    }
}
