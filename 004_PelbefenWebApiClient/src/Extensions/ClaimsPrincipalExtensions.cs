/*
 * Returns the value of the user's first claim whose type is exactly "Bearer", or null if there is
 * none.
 */
using System.Security.Claims;

namespace Pelbefen.Web.ApiClient.Extensions
{
    public static class ClaimsPrincipalExtensions
    {
        public static string? GetAuthenticationToken(this ClaimsPrincipal principal)
            => principal.Claims.FirstOrDefault(c => c.Type == "Bearer")?.Value;
    }
}
