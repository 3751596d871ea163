/*
 * Holds the SAMLResponse and RelayState values of an incoming SAML post.
 */
namespace Pelbefen.Web.Console.Models.Settings.Credentials
{
    public class SamlRequestVM
    {
        public string? SAMLResponse { get; set; }

        public string? RelayState { get; set; }
    }
}
