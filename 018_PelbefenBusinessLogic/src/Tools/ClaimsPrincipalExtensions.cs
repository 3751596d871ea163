/*
 * Returns the first DralaDexId claim parsed as a Guid, or null when that claim is missing or not a
 * Guid.
 */
using System.Security.Claims;

namespace Pelbefen.BusinessLogic.Tools;

public static class ClaimsPrincipalExtensions
{
    public static Guid? GetDralaDexId(this ClaimsPrincipal principal) => principal.Claims.FirstOrDefault(c => c.Type == "DralaDexId")?.Value is { } claimValue && Guid.TryParse(claimValue, out var horizonId) ? horizonId : null;
}
