using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Security.Claims;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.Core.UserLogin;

namespace Pelbefen.Web.Console.Services;

/// <summary>
/// Checks a signed-in user's session against Web.API (sessions/current-authorization) on each
/// request: a session the API refuses (401) is ended; its current permissions, roles and agent flag
/// replace those kept in the cookie. While the API cannot be reached the session is kept.
/// </summary>
public class LoginSessionValidator : ILoginSessionValidator
{
    private readonly IHttpClientFactory httpClientFactory;

    public LoginSessionValidator(IHttpClientFactory httpClientFactory)
    {
        this.httpClientFactory = httpClientFactory;
    }

    public async Task<SessionValidationResult> ValidateAsync(ClaimsPrincipal? principal, CancellationToken cancellationToken)
    {
        var token = principal?.GetAuthenticationToken();
        if (string.IsNullOrEmpty(token))
        {
            return new SessionValidationResult(false, null!);
        }

        try
        {
            var client = this.httpClientFactory.CreateClient("apiClient");
            using var request = new HttpRequestMessage(HttpMethod.Get, "api/core/sessions/current-authorization");
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            using var response = await client.SendAsync(request, cancellationToken);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                return new SessionValidationResult(false, null!);
            }
            if (!response.IsSuccessStatusCode)
            {
                return new SessionValidationResult(null, null!);
            }
            var authorization = await response.Content.ReadFromJsonAsync<CurrentUserAuthorizationDto>(cancellationToken);
            return new SessionValidationResult(true, authorization!);
        }
        catch (Exception) when (!cancellationToken.IsCancellationRequested)
        {
            return new SessionValidationResult(null, null!);
        }
    }

    /// <summary>
    /// The principal with the Permissions, Roles and Agent claims the API reports, or null when
    /// they are unchanged (or nothing was reported).
    /// </summary>
    public static ClaimsPrincipal? ApplyAuthorization(ClaimsPrincipal? principal, CurrentUserAuthorizationDto? authorization)
    {
        if (principal?.Identity is not ClaimsIdentity identity || authorization == null)
        {
            return null;
        }

        var wanted = new Dictionary<string, string>
        {
            ["Permissions"] = string.Join(',', authorization.PermissionCodes),
            ["Roles"] = string.Join(',', authorization.RoleNames),
            ["Agent"] = authorization.IsAgent.ToString(),
        };
        if (wanted.All(w => identity.FindFirst(w.Key)?.Value == w.Value))
        {
            return null;
        }

        var updated = new ClaimsIdentity(identity.Claims.Where(c => !wanted.ContainsKey(c.Type)), identity.AuthenticationType, identity.NameClaimType, identity.RoleClaimType);
        foreach (var w in wanted)
        {
            updated.AddClaim(new Claim(w.Key, w.Value));
        }
        return new ClaimsPrincipal(updated);
    }
}
