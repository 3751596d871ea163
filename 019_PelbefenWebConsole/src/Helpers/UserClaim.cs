namespace Pelbefen.Web.Console.Helpers;

/// <summary>
/// Types of the claims the console keeps in a signed-in user's cookie (read through
/// ClaimsPrincipalExtensions); a claim's type is the member's name.
/// </summary>
public enum UserClaim
{
    Bearer,
    LoginId,
    LoginName,
    DralaDexId,
    DefaultIdentityId,
    IdentityId,
    IdentityName,
    PersonId,
    AvalaibleIdentities,
    PersonOrganizations,
    LogoFileResourceId,
    Permissions,
    Roles,
    Agent,
    AgentId,
    ThemeName,
    MainMenuColor,
    HideNotiffications,
    Enable2FactorAuthentication,
    IsWindowsIdentity,
    LanguageCode,
    SystemCode,
    ForceAgentPortal,
    TicketToAgentPortal,
}
