using System.Security.Claims;

namespace Pelbefen.Web.Console.Services;

/// <summary>
/// Checks a signed-in user's session on each request (cookie OnValidatePrincipal in Startup).
/// </summary>
public interface ILoginSessionValidator
{
    Task<SessionValidationResult> ValidateAsync(ClaimsPrincipal? principal, CancellationToken cancellationToken);
}
