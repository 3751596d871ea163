/*
 * Turns claims on a ClaimsPrincipal into typed values: strings, GUIDs, ints, enum values, lists
 * and yes/no flags. Each lookup scans principal.Claims, which spans every identity the principal
 * holds, and most readers take only the first claim of the requested type. Permission checks look
 * for a number inside the comma-separated "Permissions" claim, and the HasAny… helpers combine
 * many such checks into one answer for an area. The two-factor methods also resolve a service at
 * call time to read a global switch, and the module licence check asks the ASP.NET Core
 * authorization service to evaluate a named policy.
 */
using Microsoft.AspNetCore.Authorization;
using System.Security.Claims;
using System.Security.Principal;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Services;

namespace Pelbefen.Web.Console.Helpers;

public static class ClaimsPrincipalExtensions
{
    /// <summary>
    /// Collects every claim of the standard role type, not only the first, so two role claims
    /// "Admin" and "User" give ["Admin", "User"]. This differs from GetRoles, which reads one
    /// custom "Roles" claim.
    /// </summary>
    public static List<string> Roles(this ClaimsPrincipal principal)
    {
        return principal.Claims.Where(c => c.Type == ClaimTypes.Role).Select(c => c.Value).ToList();
    }

    /// <summary>
    /// Reads the first "AvalaibleIdentities" claim and splits it on ';', so "a;b" gives ["a", "b"].
    /// A missing claim gives an empty sequence, while an empty value gives one empty string.
    /// Entries are not trimmed.
    /// </summary>
    public static IEnumerable<string> GetIdentities(this ClaimsPrincipal principal)
    {
        var identities = principal.Claims.FirstOrDefault(c => c.Type == "AvalaibleIdentities")?.Value;
        var identitiesList = identities?.Split(';');
        return identitiesList ?? Enumerable.Empty<string>();
    }

    /// <summary>
    /// Same rule as GetIdentities, applied to the "PersonOrganizations" claim: split on ';', and an
    /// empty sequence when the claim is absent.
    /// </summary>
    public static IEnumerable<string> GetPersonOrganizations(this ClaimsPrincipal principal)
    {
        var identities = principal.Claims.FirstOrDefault(c => c.Type == "PersonOrganizations")?.Value;
        var identitiesList = identities?.Split(';');
        return identitiesList ?? Enumerable.Empty<string>();
    }

    /// <summary>
    /// Returns null both when the "AgentId" claim is missing and when its text is not an int (for
    /// example "abc" or a value beyond int range), so callers cannot tell the two cases apart.
    /// </summary>
    public static int? GetAgentId(this ClaimsPrincipal principal)
    {
        var agentIdClaim = principal.Claims.FirstOrDefault(c => c.Type == "AgentId")?.Value;

        if (int.TryParse(agentIdClaim, out int agentId))
        {
            return agentId;
        }

        return null;
    }

    /// <summary>
    /// Returns null when there is no "LoginName" claim. Callers must handle null before using the
    /// string.
    /// </summary>
    public static string GetLogin(this ClaimsPrincipal principal)
    {
        return principal.Claims.FirstOrDefault(c => c.Type == "LoginName")?.Value;
    }

    /// <summary>
    /// Reads the standard NameIdentifier claim. A missing or malformed value becomes Guid.Empty
    /// rather than null, so callers that need to detect an absent id must compare against
    /// Guid.Empty.
    /// </summary>
    public static Guid GetId(this ClaimsPrincipal principal)
    {
        var idClaim = principal.Claims.FirstOrDefault(c => c.Type == ClaimTypes.NameIdentifier)?.Value;

        if (Guid.TryParse(idClaim, out Guid id))
        {
            return id;
        }

        return Guid.Empty;
    }
    /// <summary>
    /// Like GetId but for the "LoginId" claim, and it also falls back to Guid.Empty when the claim
    /// is missing or cannot be parsed.
    /// </summary>
    public static Guid GetLoginId(this ClaimsPrincipal principal)
    {
        var idClaim = principal.Claims.FirstOrDefault(c => c.Type == "LoginId")?.Value;

        if (Guid.TryParse(idClaim, out Guid id))
        {
            return id;
        }

        return Guid.Empty;
    }
    /// <summary>
    /// Unlike GetId and GetLoginId, this returns null when the claim is absent or not a GUID.
    /// GetPersonId, GetDralaDexId and GetDefaultIdentityId follow the same pattern.
    /// </summary>
    public static Guid? GetIdentityId(this ClaimsPrincipal principal)
    {
        var idClaim = principal.Claims.FirstOrDefault(c => c.Type == "IdentityId")?.Value;

        if (Guid.TryParse(idClaim, out Guid id))
        {
            return id;
        }

        return null;
    }

    /// <summary>
    /// Returns null when the "PersonId" claim is missing or malformed.
    /// </summary>
    public static Guid? GetPersonId(this ClaimsPrincipal principal)
    {
        var idClaim = principal.Claims.FirstOrDefault(c => c.Type == "PersonId")?.Value;

        if (Guid.TryParse(idClaim, out Guid id))
        {
            return id;
        }

        return null;
    }

    /// <summary>
    /// Returns null when the "DralaDexId" claim is missing or malformed.
    /// </summary>
    public static Guid? GetDralaDexId(this ClaimsPrincipal principal)
    {
        var idClaim = principal.Claims.FirstOrDefault(c => c.Type == "DralaDexId")?.Value;

        if (Guid.TryParse(idClaim, out Guid id))
        {
            return id;
        }

        return null;
    }

    /// <summary>
    /// Returns null when the "DefaultIdentityId" claim is missing or malformed.
    /// </summary>
    public static Guid? GetDefaultIdentityId(this ClaimsPrincipal principal)
    {
        var idClaim = principal.Claims.FirstOrDefault(c => c.Type == "DefaultIdentityId")?.Value;

        if (Guid.TryParse(idClaim, out Guid id))
        {
            return id;
        }

        return null;
    }

    public static string GetIdentityName(this ClaimsPrincipal principal)
    {
        return principal.Claims.FirstOrDefault(c => c.Type == "IdentityName")?.Value;
    }

    /// <summary>
    /// Returns the raw value of the first claim whose type is "Bearer", or null. The value is not
    /// checked or decoded here.
    /// </summary>
    public static string GetAuthenticationToken(this ClaimsPrincipal principal)
    {
        return principal.Claims.FirstOrDefault(c => c.Type == "Bearer")?.Value;
    }

    public static string GetLogoFileResourceId(this ClaimsPrincipal principal)
    {
        return principal.Claims.FirstOrDefault(c => c.Type == "LogoFileResourceId")?.Value;
    }

    public static string GetThemeName(this ClaimsPrincipal principal)
    {

        return principal.Claims.FirstOrDefault(c => c.Type == "ThemeName")?.Value;
    }

    /// <summary>
    /// A missing claim yields default, the enum's zero value. A present value goes to Enum.Parse,
    /// which is case-sensitive, also accepts numeric text, and throws ArgumentException for any
    /// other unrecognised name, so a bad claim value surfaces as an exception rather than as the
    /// default.
    /// </summary>
    public static MainMenuColor GetMainMenuColor(this ClaimsPrincipal principal)
    {
        var mainMenuColor = principal.Claims.FirstOrDefault(c => c.Type == "MainMenuColor")?.Value;

        if (mainMenuColor != null)
        {
            return Enum.Parse<MainMenuColor>(mainMenuColor);
        }

        return default;
    }

    /// <summary>
    /// Reads only the first "Roles" claim and splits it on ',' without trimming, so "Admin, User"
    /// gives ["Admin", " User"] and an empty value gives [""].
    /// </summary>
    public static List<string> GetRoles(this ClaimsPrincipal principal)
    {
        if (principal.HasClaim(c => c.Type == "Roles"))
        {
            var rolesClaim = principal.Claims.First(c => c.Type == "Roles");
            return rolesClaim.Value.Split(',').ToList();
        }

        return new List<string>();
    }

    /// <summary>
    /// Reads only the first "Permissions" claim. "1,2,3" gives [1, 2, 3], but any token int.Parse
    /// rejects, including an empty value or the empty token in "1,,2", throws FormatException.
    /// </summary>
    public static List<int> GetPermissions(this ClaimsPrincipal principal)
    {
        if (principal.HasClaim(c => c.Type == "Permissions"))
        {
            var permissionsClaim = principal.Claims.First(c => c.Type == "Permissions");
            return permissionsClaim.Value.Split(',').ToList().ConvertAll(int.Parse);
        }

        return new List<int>();
    }

    /// <summary>
    /// Matches only the exact text "True", the value of true.ToString(). A lowercase "true" or "1"
    /// gives false.
    /// </summary>
    public static bool IsWindowsIdentity(this ClaimsPrincipal principal)
    {
        return principal.Claims
            .FirstOrDefault(c => c.Type == "IsWindowsIdentity")?.Value == true.ToString();
    }

    /// <summary>
    /// This flag uses "1" as its true value, unlike the "True" text the other flags compare
    /// against.
    /// </summary>
    public static bool IsDomainAccount(this ClaimsPrincipal principal)
    {
        return principal.Claims
            .FirstOrDefault(c => c.Type == "IsDomainAccount")?.Value == "1";
    }

    /// <summary>
    /// The claim is tested by string comparison of split tokens, so permission 12 matches "5,12"
    /// but not "5, 12". HasClaim checks every "Permissions" claim, not just the first one that
    /// GetPermissions reads.
    /// </summary>
    public static bool HasPermission(this ClaimsPrincipal principal, int permission)
    {
        return principal.HasClaim(c => c.Type == "Permissions" && c.Value.Split(',').Contains(permission.ToString()));
    }

    /// <summary>
    /// Converts the enum to its underlying int and then applies the same token match as the int
    /// overload.
    /// </summary>
    public static bool HasPermission(this ClaimsPrincipal principal, PermissionCode permission)
    {
        return principal.HasClaim(c => c.Type == "Permissions" && c.Value.Split(',').Contains(((int)permission).ToString()));
    }

    /// <summary>
    /// Builds the policy name from the enum's numeric value, so a value of 5 produces
    /// "ModulePermission.5". A policy with that name must be registered with the authorization
    /// service, or AuthorizeAsync throws InvalidOperationException.
    /// </summary>
    public static async Task<bool> HasLicenseForModuleAsync(this ClaimsPrincipal principal, Microsoft.AspNetCore.Authorization.IAuthorizationService authService, ModulePermission permission)
    {
        var result = await authService.AuthorizeAsync(principal, $"ModulePermission.{(int)permission}");
        return result.Succeeded;
    }

    /// <summary>
    /// Requires the exact value "True". Any other value, or no claim, gives false.
    /// </summary>
    public static bool HideNotiffications(this ClaimsPrincipal principal)
    {
        return principal.HasClaim(c => c.Type == "HideNotiffications" && c.Value == "True");
    }

    public static bool IsAgent(this ClaimsPrincipal principal)
    {
        return principal.HasClaim(c => c.Type == "Agent" && c.Value == "True");
    }

    /// <summary>
    /// Only the presence of a "TicketToAgentPortal" claim counts. Its value is ignored, so even
    /// "False" returns true.
    /// </summary>
    public static bool HastTicketToAgentPortal(this ClaimsPrincipal principal)
    {
        return principal.HasClaim(c => c.Type == "TicketToAgentPortal");
    }

    public static bool HastForcedAgentPortal(this ClaimsPrincipal principal)
    {
        return principal.HasClaim(c => c.Type == "ForceAgentPortal" && c.Value == "True");
    }

    /// <summary>
    /// Compares the claim value with the enum member's name as produced by ToString, so a numeric
    /// value in the claim does not match.
    /// </summary>
    public static bool IsAnonymousPortalUser(this ClaimsPrincipal principal)
    {
        return principal.HasClaim(c => c.Type == "SystemCode" && c.Value == SystemPersonCode.AnonymousPortalUser.ToString());
    }

    // Returns the raw language code claim string (e.g. "EN_US", "PL_PL") or null
    public static string GetLanguageCode(this ClaimsPrincipal principal)
    {
        // Returns the claim text unchanged; GetLanguageCodeEnum does the normalising.
        return principal.Claims.FirstOrDefault(c => c.Type == "LanguageCode")?.Value;
    }

    // Returns strongly typed LanguageCode; falls back to provided default or first declared value
    public static Pelbefen.Shared.LanguageCode GetLanguageCodeEnum(this ClaimsPrincipal principal, Pelbefen.Shared.LanguageCode fallback = default)
    {
        // A missing claim, or one that is empty or whitespace, returns the fallback before any
        // parsing is done.
        var raw = GetLanguageCode(principal);
        if (string.IsNullOrWhiteSpace(raw))
        {
            return fallback;
        }

        // Normalize separators to underscore and uppercase (e.g. en-us -> EN_US)
        var normalized = raw.Replace('-', '_').ToUpperInvariant();

        // Exact match first
        if (Enum.TryParse<Pelbefen.Shared.LanguageCode>(normalized, out var value))
        {
            // The normalised text equals a member name, for example "pl-pl" becomes "PL_PL" and
            // matches here.
            return value;
        }

        // Prefix / culture fallback: allow only the neutral language part (e.g. en matches EN_US)
        var candidates = Enum.GetValues<Pelbefen.Shared.LanguageCode>();
        // Prefer exact language + '_' sequence; does not allow arbitrary suffixes like EN_ZZ
        var prefixMatch = candidates.FirstOrDefault(lc => lc.ToString().StartsWith(normalized + "_", StringComparison.OrdinalIgnoreCase));
        // No member starts with the normalised text plus '_', for example "xx" looks for "XX_…"
        // and finds nothing, so the fallback is returned. A member whose value equals the enum's
        // default also looks like "no match" here and is handled the same way.
        if (prefixMatch == default && !normalized.Equals("EN_US", StringComparison.OrdinalIgnoreCase))
        {
            return fallback;
        }

        // Values from GetValues are declared members, so this check keeps any non-member value,
        // such as the default when no member is zero, from being returned.
        if (!Enum.IsDefined(typeof(Pelbefen.Shared.LanguageCode), prefixMatch))
        {
            // Client requested unsupported culture -> ignore requested code entirely and use core fallback
            return fallback;
        }
        // Example: the claim "en" normalises to "EN", fails the exact parse, and returns the first
        // declared member whose name starts with "EN_".
        return prefixMatch;
    }

    /// <summary>
    /// Returns true if user has any permission related to Asset Management area.
    /// </summary>
    public static bool HasAnyAssetManagementPermission(this ClaimsPrincipal principal)
    {
        // Short-circuits at the first permission the principal holds. Each HasPermission call
        // scans the claims and splits the permission string again, so a principal with none of
        // these permissions pays for every check in the chain.
        return principal.HasPermission(PermissionCode.AccessToPreviewAssetHardware) ||
               principal.HasPermission(PermissionCode.PossibilityToAddAsset) ||
               principal.HasPermission(PermissionCode.PossibilityToAddAsset) ||
               principal.HasPermission(PermissionCode.PossibilityToAddServiceCategory) ||
               principal.HasPermission(PermissionCode.PossibilityToAddAsset) ||
               principal.HasPermission(PermissionCode.PossibilityToAddAsset) ||
               principal.HasPermission(PermissionCode.PossibilityToAddAsset) ||
               principal.HasPermission(PermissionCode.FullAccessToAssetReports) ||
               principal.HasPermission(PermissionCode.PossibilityToAddWarehouseSupplier) ||
               principal.HasPermission(PermissionCode.PossibilityToAddAsset) ||
               principal.HasPermission(PermissionCode.PossibilityToAddNewCI) ||
               principal.HasPermission(PermissionCode.PossibilityToAddSLADefinition) ||
               principal.HasPermission(PermissionCode.PossibilityToAddAsset);
    }

    /// <summary>
    /// Returns true if user has any permission related to CMDB area.
    /// </summary>
    public static bool HasAnyCMDBPermission(this ClaimsPrincipal principal)
    {
        // Same evaluation as the asset helper: an OR chain over HasPermission that stops at the
        // first hit and returns false only after every listed code has been checked.
        return principal.HasPermission(PermissionCode.AccessToPreviewAssetViewList) ||
      principal.HasPermission(PermissionCode.FullAccessToCMDB) ||
      principal.HasPermission(PermissionCode.PossibilityToAddIssueCategory) ||
      principal.HasPermission(PermissionCode.AccessToPreviewIssueCategoryList) ||
      principal.HasPermission(PermissionCode.PossibilityToEditIssueCategory) ||
      principal.HasPermission(PermissionCode.PossibilityToRemoveIssueCategory) ||
      principal.HasPermission(PermissionCode.PossibilityToAddNewCI) ||
      principal.HasPermission(PermissionCode.AccessToPreviewCIList) ||
      principal.HasPermission(PermissionCode.FullAccessToCMDB) ||
      principal.HasPermission(PermissionCode.PossibilityToRemoveConfigurationItem) ||
      principal.HasPermission(PermissionCode.FullAccessToCMDB) ||
      principal.HasPermission(PermissionCode.FullAccessToCMDB) ||
      principal.HasPermission(PermissionCode.FullAccessToCMDB) ||
      principal.HasPermission(PermissionCode.FullAccessToCMDB);
    }

    /// <summary>
    /// Returns true if user has any permission related to Service Desk area.
    /// </summary>
    public static bool HasAnyServiceDeskPermission(this ClaimsPrincipal principal)
    {
       // Returns true as soon as any listed permission code is found in a "Permissions" claim.
       // Order affects only how many checks run, not the result.
       return principal.HasPermission(PermissionCode.AccessToPreviewTaskTemplateList) || principal.HasPermission(PermissionCode.PossibilityToAddTask) || principal.HasPermission(PermissionCode.AccessToPreviewAccessAndPermissionList) || principal.HasPermission(PermissionCode.PossibilityToAddIssue) || principal.HasPermission(PermissionCode.AccessToPreviewAccessAndPermissionList) || principal.HasPermission(PermissionCode.FullAccessToTaskTemplate) || principal.HasPermission(PermissionCode.AccessToPreviewNotificationQueueList) || principal.HasPermission(PermissionCode.PossibilityToAddIssue) || principal.HasPermission(PermissionCode.PossibilityToAddIssue) || principal.HasPermission(PermissionCode.AccessToPreviewIssueViewList) || principal.HasPermission(PermissionCode.PossibilityToAddIssue) || principal.HasPermission(PermissionCode.FullAccessToIssues) || principal.HasPermission(PermissionCode.PossibilityToRemoveKnowledgeBaseCategory) || principal.HasPermission(PermissionCode.AccessToPreviewKnowledgeBasePostList) || principal.HasPermission(PermissionCode.PossibilityToAddIssue) || principal.HasPermission(PermissionCode.AccessToPreviewAccessAndPermissionList);
    }

    /// <summary>
    /// Returns true if user has any permission related to Manage Users area.
    /// </summary>
    public static bool HasAnyManageUsersPermission(this ClaimsPrincipal principal)
    {
       // Evaluates the listed permission codes left to right and stops at the first one present.
       return principal.HasPermission(PermissionCode.AccessToPreviewPersonRelatedAccessPermissionList) || principal.HasPermission(PermissionCode.AccessToPreviewAccessAndPermissionList) || principal.HasPermission(PermissionCode.AccessToPreviewPersonRelatedAccessPermissionList) || principal.HasPermission(PermissionCode.PossibilityToAddPerson) || principal.HasPermission(PermissionCode.AccessToPreviewCIList) || principal.HasPermission(PermissionCode.AccessToPreviewAccessAndPermissionList) || principal.HasPermission(PermissionCode.PossibilityToAddUserGroup) || principal.HasPermission(PermissionCode.AccessToPreviewAccessAndPermissionList) || principal.HasPermission(PermissionCode.AccessToPreviewUserGroupsList) || principal.HasPermission(PermissionCode.AccessToPreviewUserGroupsList) || principal.HasPermission(PermissionCode.AccessToPreviewCostCenterList) || principal.HasPermission(PermissionCode.AccessToPreviewIssueSLAs) || principal.HasPermission(PermissionCode.AccessToPreviewAccessAndPermissionList) || principal.HasPermission(PermissionCode.PossibilityToAddPerson) || principal.HasPermission(PermissionCode.FullAccessToTaskTemplate);
    }

    /// <summary>
    /// Returns true if user has any permission related to Manage Documents area.
    /// </summary>
    public static bool HasAnyManageDocumentsPermission(this ClaimsPrincipal principal)
    {
       // An OR chain over the listed permission codes; it is true when at least one token in a
       // "Permissions" claim equals one of these codes' numeric values.
       return principal.HasPermission(PermissionCode.AccessToPreviewCommunicationChannelList) || principal.HasPermission(PermissionCode.AccessToPreviewCommunicationChannelList) || principal.HasPermission(PermissionCode.FullAccessToAccessesAndPermissions) || principal.HasPermission(PermissionCode.FullAccessToAccessesAndPermissions) || principal.HasPermission(PermissionCode.FullAccessToManageDocument) || principal.HasPermission(PermissionCode.PossibilityToRemoveKnowledgeBaseCategory) || principal.HasPermission(PermissionCode.FullAccessToAssetDataFileImports) || principal.HasPermission(PermissionCode.AccessToPreviewDocumentReportsList) || principal.HasPermission(PermissionCode.FullAccessToNotificationTemplates) || principal.HasPermission(PermissionCode.FullAccessToCRUContracts) || principal.HasPermission(PermissionCode.AccessToPreviewIssueRelatedFileAttachmentsList);
    }

    /// <summary>
    /// Returns true if user has any permission related to Data Sources/Connection area.
    /// </summary>
    public static bool HasAnyDataSourcesPermission(this ClaimsPrincipal principal)
    {
       // True if any of the three listed permission codes is present.
       return principal.HasPermission(PermissionCode.AccessToPreviewAccessAndPermissionList) || principal.HasPermission(PermissionCode.PossibilityToEditDatabaseConnection) || principal.HasPermission(PermissionCode.AccessToPreviewDatabaseConnectionsList);
    }

    /// <summary>
    /// Returns true if user has any permission related to SICM Settings.
    /// </summary>
    public static bool HasAnySettingsPermission(this ClaimsPrincipal principal)
    {
       // Checks the listed codes in order and stops at the first match. A principal holding only
       // AccessToEntireSystem passes here.
       return principal.HasPermission(PermissionCode.AccessToPreviewDatabaseConnectionsList) || principal.HasPermission(PermissionCode.AccessToPreviewAccessAndPermissionList) || principal.HasPermission(PermissionCode.AccessToPreviewAccessAndPermissionList) || principal.HasPermission(PermissionCode.AccessToEntireSystem) || principal.HasPermission(PermissionCode.FullAccessToSettings) || principal.HasPermission(PermissionCode.FullAccessToSettings) || principal.HasPermission(PermissionCode.FullAccessToSettings) || principal.HasPermission(PermissionCode.FullAccessToSettings) || principal.HasPermission(PermissionCode.FullAccessToMobileDeviceManagement) || principal.HasPermission(PermissionCode.AccessToPreviewAgentActionDefinitionList) || principal.HasPermission(PermissionCode.FullAccessToSettings) || principal.HasPermission(PermissionCode.FullAccessToSettings) || principal.HasPermission(PermissionCode.FullAccessToSettings) || principal.HasPermission(PermissionCode.AccessToPreviewAgentActionDefinitionList) || principal.HasPermission(PermissionCode.FullAccessToSettings) || principal.HasPermission(PermissionCode.AccessToPreviewNotificationTemplateList) || principal.HasPermission(PermissionCode.FullAccessToIssueTemplate) || principal.HasPermission(PermissionCode.AccessToPreviewReportsList);
    }

    /// <summary>
    /// Returns true if user has any permission related to Diagnostics area.
    /// </summary>
    public static bool HasAnyDiagnosticsPermission(this ClaimsPrincipal principal)
    {
       // An OR chain over the diagnostics-related codes listed here, including
       // AccessToEntireSystem.
       return principal.HasPermission(PermissionCode.AccessToPreviewAccessAndPermissionList) || principal.HasPermission(PermissionCode.FullAccessToDiagnostics) || principal.HasPermission(PermissionCode.AccessToPreviewAccessAndPermissionList) || principal.HasPermission(PermissionCode.FullAccessToDiagnostics) || principal.HasPermission(PermissionCode.AccessToPreviewAccessAndPermissionList) || principal.HasPermission(PermissionCode.AccessToEntireSystem) || principal.HasPermission(PermissionCode.AccessToPreviewDatabaseConnectionsList);
    }

    /// <summary>
    /// Returns true if user has any permission related to MDM area.
    /// </summary>
    public static bool HasAnyMDMPermission(this ClaimsPrincipal principal)
    {
       // True when any of the listed mobile-device or related permission codes is present.
       return principal.HasPermission(PermissionCode.AccessToPreviewAssetRelatedServiceCompanyList) || principal.HasPermission(PermissionCode.AccessToPreviewMobileDeviceAgentsList) || principal.HasPermission(PermissionCode.FullAccessToMobileDevicePolicies) || principal.HasPermission(PermissionCode.AccessToPreviewMobileDeviceAgentsList) || principal.HasPermission(PermissionCode.FullAccessToMobileDeviceProfiles) || principal.HasPermission(PermissionCode.AccessToPreviewMobileDeviceAgentsList) || principal.HasPermission(PermissionCode.AccessToPreviewIssueHistory) || principal.HasPermission(PermissionCode.FullAccessToMobileDeviceManagement);
    }

    /// <summary>
    /// Returns true if user has any permission related to Windows Agents area.
    /// </summary>
    public static bool HasAnyWindowsAgentsPermission(this ClaimsPrincipal principal)
    {
       // True if either listed permission code is present.
       return principal.HasPermission(PermissionCode.FullAccessToAgentActionDefinition) || principal.HasPermission(PermissionCode.AccessToPreviewCredentialsWindowsList);
    }

    /// <summary>
    /// Returns true if user has any permission related to Templates area.
    /// </summary>
    public static bool HasAnyTemplatePermission(this ClaimsPrincipal principal)
    {
       // An OR chain over the issue and notification template codes listed.
       return principal.HasPermission(PermissionCode.PossibilityToAddIssueTemplate) || principal.HasPermission(PermissionCode.PossibilityToAddNotificationTemplate) || principal.HasPermission(PermissionCode.AccessToPreviewIssueTemplateList) || principal.HasPermission(PermissionCode.PossibilityToAddIssueTemplate);
    }

    /// <summary>
    /// Add, edit or remove rights on knowledge base categories each grant management; holding any
    /// one of the three is enough.
    /// </summary>
    public static bool HasPermissionToManageKnowledgeBases(this ClaimsPrincipal principal)
    {
        return principal.HasPermission(PermissionCode.PossibilityToAddKnowledgeBaseCategory) ||
         principal.HasPermission(PermissionCode.PossibilityToEditKnowledgeBaseCategory) ||
         principal.HasPermission(PermissionCode.PossibilityToRemoveKnowledgeBaseCategory);
    }

    /// <summary>
    /// Returns true if user has any permission related to Helpdesk Configuration area.
    /// </summary>
    public static bool HasAnyHelpdeskConfigurationPermission(this ClaimsPrincipal principal)
    {
       // Stops at the first listed permission code the principal holds.
       return principal.HasPermission(PermissionCode.PossibilityToAddTask) || principal.HasPermission(PermissionCode.PossibilityToAddIssueTypeChange) || principal.HasPermission(PermissionCode.FullAccessToCITypes) || principal.HasPermission(PermissionCode.PossibilityToAddIssue) || principal.HasPermission(PermissionCode.AccessToPreviewTaskTemplateList) || principal.HasPermission(PermissionCode.PossibilityToEditTaskTemplate) || principal.HasPermission(PermissionCode.PossibilityToRemoveTaskTemplate) || principal.HasPermission(PermissionCode.AccessToPreviewIssueTypeList) || principal.HasPermission(PermissionCode.PossibilityToEditIssueType) || principal.HasPermission(PermissionCode.PossibilityToAddIssueTypeChange) || principal.HasPermission(PermissionCode.AccessToPreviewIssueTypeList) || principal.HasPermission(PermissionCode.PossibilityToTransferAsset) || principal.HasPermission(PermissionCode.PossibilityToTransferAsset);
    }

    /// <summary>
    /// Returns true if user has any permission related to Helpdesk Configuration Dictionaries.
    /// </summary>
    public static bool HasAnyHelpdeskConfigurationDictionariesPermission(this ClaimsPrincipal principal)
    {
       // Evaluates the listed task-template, issue-type and asset-transfer codes in order and
       // returns true at the first match.
       return principal.HasPermission(PermissionCode.PossibilityToEditTaskTemplate) || principal.HasPermission(PermissionCode.PossibilityToRemoveTaskTemplate) || principal.HasPermission(PermissionCode.AccessToPreviewTaskTemplateList) || principal.HasPermission(PermissionCode.AccessToPreviewIssueTypeList) || principal.HasPermission(PermissionCode.PossibilityToEditIssueType) || principal.HasPermission(PermissionCode.PossibilityToAddIssueTypeChange) || principal.HasPermission(PermissionCode.PossibilityToAddIssueTypeChange) || principal.HasPermission(PermissionCode.AccessToPreviewIssueTypeList) ||
              principal.HasPermission(PermissionCode.PossibilityToTransferAsset) ||
              principal.HasPermission(PermissionCode.PossibilityToTransferAsset);
    }

    /// <summary>
    /// Returns true if user has any permission related to Helpdesk Configuration User Interface.
    /// </summary>
    public static bool HasAnyHelpdeskConfigurationUserInterfacePermission(this ClaimsPrincipal principal)
    {
       // Reduces to a single check: the PossibilityToAddIssue permission.
       return principal.HasPermission(PermissionCode.PossibilityToAddIssue);
    }

    /// <summary>
    /// Returns true if user has any permission related to Helpdesk Configuration Others.
    /// </summary>
    public static bool HasAnyHelpdeskConfigurationOthersPermission(this ClaimsPrincipal principal)
    {
       // True if any of the three listed codes is present.
       return principal.HasPermission(PermissionCode.PossibilityToAddTask) || principal.HasPermission(PermissionCode.PossibilityToAddIssueTypeChange) || principal.HasPermission(PermissionCode.FullAccessToCITypes);
    }

    /// <summary>
    /// The principal is not read. The result comes from the current thread's culture name, matched
    /// by substring in a fixed order, so "fr-ca" passes the pl, en, de and es tests and returns
    /// FR_FR. A culture matching none of them, such as "ja-jp", or the invariant culture with an
    /// empty name, falls through to PL_PL.
    /// </summary>
    public static Pelbefen.Shared.LanguageCode GetCulture(this ClaimsPrincipal principal)
    {
        var cultureName = System.Globalization.CultureInfo.CurrentCulture.Name.ToLower();
        if (cultureName.Contains("pl"))
        {
            return Pelbefen.Shared.LanguageCode.PL_PL;
        }
        if (cultureName.Contains("en"))
        {
            return Pelbefen.Shared.LanguageCode.EN_US;
        }
        if (cultureName.Contains("de"))
        {
            return Pelbefen.Shared.LanguageCode.DE_DE;
        }
        if (cultureName.Contains("es"))
        {
            return Pelbefen.Shared.LanguageCode.ES_ES;
        }
        if (cultureName.Contains("fr"))
        {
            return Pelbefen.Shared.LanguageCode.FR_FR;
        }
        if (cultureName.Contains("vi"))
        {
            return Pelbefen.Shared.LanguageCode.VI_VN;
        }
        if (cultureName.Contains("nl"))
        {
            return Pelbefen.Shared.LanguageCode.NL_NL;
        }

        // Fallback
        return Pelbefen.Shared.LanguageCode.PL_PL;
    }

    /// <summary>
    /// Checks whether the user has access to two-factor authentication.
    /// </summary>
    /// <param name="principal">The <see cref="ClaimsPrincipal"/> representing the authenticated user.</param>
    /// <returns>
    /// <c>True</c> if the user has an Enable 2-factor authentication claim set to <c>True</c> and 2-factor authentication is not globally disabled; otherwise, <c>false</c>.
    /// </returns>
    public static bool AccessTo2FactorAuthentication(this ClaimsPrincipal principal)
    {
        // The service is resolved through the static resolver on every call, and the async result
        // is awaited synchronously, which blocks the calling thread until the task completes. If
        // the task fails, its original exception propagates unwrapped.
        var delayLoad = DependencyResolver.GetService<GetLazyLoadAPIParametersService>();
        var disable2factorAuthentication = delayLoad.GetDisable2FactorAuthenticationAsync().GetAwaiter().GetResult();

        // The global switch overrides the per-user claim: when two-factor authentication is
        // disabled globally, the method returns false even if the claim is "True".
        if (!disable2factorAuthentication)
        {
            return principal.HasClaim(c => c.Type == "Enable2FactorAuthentication" && c.Value == "True");
        }

        return false;

    }
        /// <summary>
        /// The principal is not used. The method returns the global switch as is, resolving the
        /// service and blocking on the async call the same way AccessTo2FactorAuthentication does.
        /// </summary>
        public static bool Disable2FactorAuthentication(this ClaimsPrincipal principal)
    {
        var delayLoad = DependencyResolver.GetService<GetLazyLoadAPIParametersService>();
       return delayLoad.GetDisable2FactorAuthenticationAsync().GetAwaiter().GetResult();

    }
}
