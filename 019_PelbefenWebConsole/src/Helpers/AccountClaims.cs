using System.Security.Claims;
using Pelbefen.Web.DTO.Core.Session;
using Pelbefen.Web.DTO.Core.UserIdentity;
using Pelbefen.Web.DTO.Core.UserLogin;
using Pelbefen.Web.DTO.Settings.Configuration;

namespace Pelbefen.Web.Console.Helpers;

/// <summary>
/// Builds and updates the claims of a signed-in user's cookie from the sign-in answer of Web.API.
/// </summary>
public static class AccountClaims
{
    /// <summary>
    /// The claims of a user signed in with the given login: the API token, the login, the default
    /// identity and its person and organizations, the theme and the client settings. Identity
    /// permissions and roles are added afterwards (UpdateClaimsWithIdentity).
    /// </summary>
    public static List<Claim> GetClaims(
        AuthenticationResultDto authResult,
        UserLoginDto login,
        List<UserIdentityDto> identities,
        ThemeConfigurationDto theme,
        bool hideNotiffications,
        bool enable2FactorAuthentication,
        int? agentId,
        bool isWindowsIdentity)
    {
        identities ??= new List<UserIdentityDto>();
        var defaultIdentity = identities.FirstOrDefault(x => x.Id == login.DefaultUserIdentityId) ?? identities.FirstOrDefault();
        var organizations = defaultIdentity?.Person?.OrganizationPerson?
            .Select(x => x.Organization?.Name)
            .Where(x => !string.IsNullOrEmpty(x))
            .Distinct()
            .ToList() ?? new List<string?>();

        var claims = new List<Claim>
        {
            new(ClaimTypes.NameIdentifier, login.Id.ToString()),
            new(ClaimTypes.Name, login.Username ?? string.Empty),
            new(nameof(UserClaim.Bearer), authResult.AuthenticationToken ?? string.Empty),
            new(nameof(UserClaim.LoginId), authResult.LoginId.ToString()),
            new(nameof(UserClaim.LoginName), login.Username ?? string.Empty),
            new(nameof(UserClaim.DralaDexId), authResult.DralaDexId.ToString()),
            new(nameof(UserClaim.DefaultIdentityId), login.DefaultUserIdentityId?.ToString() ?? string.Empty),
            new(nameof(UserClaim.IdentityName), defaultIdentity?.Name ?? string.Empty),
            new(nameof(UserClaim.PersonId), defaultIdentity?.Person?.Id.ToString() ?? string.Empty),
            new(nameof(UserClaim.AvalaibleIdentities), string.Join(';', identities.Select(x => x.Id))),
            new(nameof(UserClaim.PersonOrganizations), string.Join(';', organizations)),
            new(nameof(UserClaim.ThemeName), theme?.ThemeName ?? string.Empty),
            new(nameof(UserClaim.MainMenuColor), ((int)(theme?.MainMenuColor ?? default)).ToString()),
            new(nameof(UserClaim.HideNotiffications), hideNotiffications.ToString()),
            new(nameof(UserClaim.Enable2FactorAuthentication), enable2FactorAuthentication.ToString()),
            new(nameof(UserClaim.IsWindowsIdentity), isWindowsIdentity.ToString()),
            new(nameof(UserClaim.LanguageCode), authResult.PersonalPreferences?.PreferedLanguage.ToString() ?? string.Empty),
        };
        if (agentId.HasValue)
        {
            claims.Add(new Claim(nameof(UserClaim.AgentId), agentId.Value.ToString()));
        }
        if (defaultIdentity?.Person?.SystemCode is Guid systemCode)
        {
            claims.Add(new Claim(nameof(UserClaim.SystemCode), systemCode.ToString()));
        }
        return claims;
    }

    /// <summary>
    /// Sets the claim of the given type to the value: replaces the claims of that type, or adds one.
    /// </summary>
    public static void UpdateClaim(this List<Claim> claims, string type, string value)
    {
        claims.RemoveAll(x => x.Type == type);
        claims.Add(new Claim(type, value ?? string.Empty));
    }
}
