/*
 * Decides whether the signed-in user may open a module by loading their license through the API
 * client, caching it per DralaDexId with a one-hour sliding expiry, and checking the module's flag
 * plus date, owner and support conditions. It only calls Succeed and never Fail, so a failed check
 * just leaves the requirement unmet for any other handler.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Caching.Memory;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.Licenses;

namespace Pelbefen.Web.Console.Helpers;
/// <summary>
/// Grants access to a module only when the cached license for the user's DralaDexId enables
/// that module and passes the date and owner checks below.
/// </summary>
public class HasLicenseForModuleHandler : AuthorizationHandler<HasLicenseForModuleRequirement>
{
    /// <summary>
    /// Computed once per process; a license whose SupportEnd falls before this build's date fails
    /// every module except Settings.
    /// </summary>
    static readonly DateTime BuildDate = AssemblyHelper.GetBuildDate(Assembly.GetEntryAssembly()).Date;
    private readonly ApiContext _apiContext;
    private readonly IMemoryCache _memoryCache;

    public HasLicenseForModuleHandler(ApiContext apiContext, IMemoryCache memoryCache)
    {
        this._apiContext = apiContext;
        this._memoryCache = memoryCache;
    }

    protected override async Task HandleRequirementAsync(AuthorizationHandlerContext context, HasLicenseForModuleRequirement requirement)
    {
        Guid? userDralaDexId = context.User?.GetDralaDexId();
        // Without a DralaDexId claim the requirement stays unmet.
        if (!userDralaDexId.HasValue) return;
        // The factory calls the API only on a cache miss, and each read renews the sliding expiry,
        // so a changed license shows up only after the entry goes unused for an hour.
        PelbefenLicenseDto? license = await _memoryCache.GetOrCreateAsync($"License{userDralaDexId.Value}", entry =>
        {
            entry.SlidingExpiration = TimeSpan.FromHours(1);
            return _apiContext.Configuration?.GetLicense(userDralaDexId.Value)!;
        });
        if (license is null) return;
        // Settings needs only an existing license; any enum value not listed here throws a
        // SwitchExpressionException.
        bool hasPermission = requirement.ModulePermission switch
        {
            ModulePermission.AssetManagement => license.ModuleAssetManagement && isLicenseValid(license.ModuleAssetManagementExpiration),
            ModulePermission.CMDB => license.ModuleCMDB && isLicenseValid(license.ModuleCMDBExpiration),
            ModulePermission.ServiceDesk => license.ModuleServiceDesk && isLicenseValid(license.ModuleServiceDeskExpiration),
            ModulePermission.DocumentManagement => license.ModuleDocumentManagement && isLicenseValid(license.ModuleDocumentManagementExpiration),
            ModulePermission.MDM => license.ModuleMDM && isLicenseValid(license.ModuleMDMExpiration),
            ModulePermission.Licenses => license.ModuleLicense && isLicenseValid(license.ModuleLicenseExpiration),
            ModulePermission.WindowsAgent => license.ModuleDesktopAgentsManagement && isLicenseValid(license.ModuleDesktopAgentsManagementExpiration),
            ModulePermission.Settings => license != null,
            };
        if (hasPermission)
        {
            context.Succeed(requirement);
        }

        // Date checks are inclusive, so a license or module ending today still passes; the license
        // must also belong to the same user as the cache key.
        bool isLicenseValid(DateTime? moduleExpiration) =>
            (license.ExpirationDate == null || DateTime.UtcNow.Date <= license.ExpirationDate) &&
            (moduleExpiration == null || moduleExpiration.Value.Date >= DateTime.UtcNow.Date) &&
            license.DralaDexId == userDralaDexId &&
            (license.SupportEnd is not null
            ? license.SupportEnd.Value.Date >= BuildDate.Date
            : true);
    }
}
