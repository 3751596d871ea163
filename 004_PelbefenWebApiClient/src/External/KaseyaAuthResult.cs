/*
 * Carries the token string that TryAuthenticate returns to its caller.
 */
namespace Pelbefen.Web.ApiClient.External
{
    public class KaseyaAuthResult
    {
        public string Token { get; set; }
    }
}
