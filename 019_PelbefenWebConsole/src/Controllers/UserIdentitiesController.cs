/*
 * Serves the pages and JSON endpoints for listing, editing, viewing and removing user identities,
 * plus a permission tree that loads one level per request. Each action is gated by a
 * permission-code attribute, calls the API clients (the injected clients or `apiContext`), maps
 * DTOs to view models with AutoMapper, and returns a view, a partial or JSON. The edit POST
 * replies with an `isValid` flag and, on failure, the re-rendered form HTML for the client to swap
 * in. The raw permission list sits in the shared memory cache under one key for all users;
 * localization and per-user flags are applied after each read.
 */
using AutoMapper;
using DNTCaptcha.Core;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Core.Permission;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.Core.Role;
using Pelbefen.Web.Console.Models.Core.UserIdentity;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Permission;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.Role;
using Pelbefen.Web.DTO.Core.UserIdentity;
using Pelbefen.Web.DTO.Core.UserIdentity.Commands;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers;

[Authorize]
public class UserIdentitiesController : FileUploadController
{
    private UserIdentityClient identityClient;
    private PersonClient personClient;
    private readonly Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<SharedResource> sharedLocalizer;
    private readonly IMemoryCache cache;
    /// <summary>
    /// One key serves every user because the cached list holds no per-user data; the user's own
    /// permissions are fetched fresh on each call.
    /// </summary>
    private const string PermissionsCacheKey = "PERMISSIONS_CACHE";

    // Dependency Injection of services
    public UserIdentitiesController(UserIdentityClient identityClient, PersonClient personClient, ApiContext apiContext, IHtmlLocalizer<SharedResource> sharedLocalizer, NotificationService notificationService, IMapper mapper, IMemoryCache cache)
        : base(apiContext, notificationService, mapper)
    {
        this.identityClient = identityClient;
        this.personClient = personClient;
        this.sharedLocalizer = sharedLocalizer;
        this.cache = cache;
    }

    [AuthorizePolice(PermissionCode.AccessToPreviewUserIdentityList)]
    public async Task<IActionResult> Index(Guid? viewDefinitionId = null)
    {
        var grid = new UserIdentityGridVM();
        // The grid must be initialized against `apiContext` before `GridResult` receives it.
        await grid.Initialize(apiContext);
        return await GridResult(grid, viewDefinitionId);
    }


    [HttpPost]
    [AuthorizePolice(PermissionCode.AccessToPreviewUserIdentityList)]
    public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
    {
        // Each `With...` call asks the client to include related data in the result, and the query
        // is built from the current `HttpRequest`.
        ApiResponse<List<UserIdentityDto>> result = await identityClient
            .WithPerson()
            .WithUserIdentityRoles()
            .WithUserLogin()
            .WithUserLoginDomainController()
            .GetAllAsync(Request);
        // Converts the API response into a Kendo data source result with rows shaped as
        // `UserIdentityVM`.
        return Json(result.ToDataSourceResult<UserIdentityVM>());
    }

    [AuthorizePolice(PermissionCode.PossibilityToEditUserIdentity)]
    public async Task<IActionResult> Edit(Guid id)
    {
        UserIdentityDto identityDto = await identityClient.WithPerson().WithUserIdentityRoles().GetAsync(id);
        UserIdentityFormVM identityFormVM = new UserIdentityFormVM();
        identityFormVM.Identity = mapper.Map<UserIdentityVM>(identityDto);
        List<RoleDto> roles = await apiContext.Roles.GetAllAsync();
        // Fills the form's role choices from all roles; the current assignments are set as
        // `SelectedRoles` below, so the form opens with them ticked.
        identityFormVM.UpdateAvalaibleRoles(roles, mapper);
        // Assumes the signed-in user carries a draladex id; `.Value` throws when it is
        // missing.
        identityFormVM.ImageUpload = new ImageUploadVM(identityDto.LogoFileResourceId, "UserIdentities", this.User.GetDralaDexId()!.Value, ImageContainerSize.Large);
        identityFormVM.SelectedRoles = identityDto.UserIdentityRole.Select(r => r.RoleId).ToList();
        return PartialView(identityFormVM);
    }




    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToEditUserIdentity)]
    public async Task<IActionResult> Edit(UserIdentityFormVM identityFormVM)
    {
        // The posted form does not carry the role list, so it is reloaded before both the invalid
        // path and the error path re-render the view.
        List<RoleDto> roles = await apiContext.Roles.GetAllAsync();
        identityFormVM.UpdateAvalaibleRoles(roles, mapper);
        try
        {
            if (ModelState.IsValid)
            {
                // Update of user identity info
                UpdateUserIdentityCommand command = mapper.Map<UpdateUserIdentityCommand>(identityFormVM.Identity);
                // The logo id comes from the upload widget, not from the mapped identity.
                command.LogoFileResourceId = identityFormVM.ImageUpload.ImageId;
                // The identity update runs before role assignment, so if `AssignRoles` throws, the
                // identity changes are already applied when the catch re-renders the form.
                ApiResponse response = await identityClient.UpdateAsync(command, identityFormVM.Identity.Id!.Value);
                // Update of assigned roles
                await identityClient.AssignRoles(new AssignRolesToUserIdentityCommand
                {
                    UserIdentityId = identityFormVM.Identity.Id!.Value,
                    RoleIds = identityFormVM.SelectedRoles
                });
            }
            else
            {
                // Renders the Edit partial to a string so the client can replace the form and show
                // the validation messages.
                var viewHtml = await this.RenderViewAsync("Edit", identityFormVM, true);
                return Json(new { isValid = false, html = viewHtml });
            }
        }
        catch (Exception ex)
        {
            // The empty key makes this a model-level error, shown in the summary rather than
            // beside a field.
            this.ModelState.AddModelError("", ex.Message);
            var viewHtml = await this.RenderViewAsync("Edit", identityFormVM, true);
            return Json(new { isValid = false, html = viewHtml });
        }

        return Json(new { isValid = true });
    }

    [AuthorizePolice(PermissionCode.AccessToUserIdentityDetails)]
    public async Task<ActionResult> Details(Guid id)
    {
        // `WithRolePermissions` loads each role with its permissions, and `Roles` is built from
        // the `Role` of every `UserIdentityRole`.
        UserIdentityDto identityDto = await apiContext.UserIdentities.WithRolePermissions().GetAsync(id);
        UserIdentityDetailsVM details = new UserIdentityDetailsVM
        {
            UserIdentity = mapper.Map<UserIdentityVM>(identityDto),
            Roles = mapper.Map<List<RoleVM>>(identityDto.UserIdentityRole.Select(r => r.Role))
        };
        return View("Details", details);
    }

    [AuthorizePolice(PermissionCode.PossibilityToRemoveUserIdentity)]
    public async Task<IActionResult> Remove(Guid id)
    {
        var result = await identityClient.RemoveAsync(id);
        // Any status other than 204 becomes a 400.
        if (result != System.Net.HttpStatusCode.NoContent) return BadRequest();
        return NoContent();
    }

    [AuthorizePolice(PermissionCode.AccessToUserIdentityDetails)]
    public async Task<JsonResult> Permissions(string id, Guid? userIdentityId, string filter)
    {
        List<PermissionDto> permissions = await cache.GetOrCreateAsync(
            PermissionsCacheKey,
            async entry =>
            {
                // An entry lives at most 30 minutes, and is evicted sooner if it goes 10 minutes
                // without a read; the factory runs only on a cache miss.
                entry.AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(30);
                entry.SlidingExpiration = TimeSpan.FromMinutes(10);
                return await apiContext.Permissions.GetAllAsync();
            });
        // Localize
        permissions = permissions.Select(x => new PermissionDto { Id = x.Id, ParentId = x.ParentId, Name = sharedLocalizer[x.Name].Value }).ToList();
        // `.Value` throws when `userIdentityId` is missing.
        UserIdentityDto identity = await apiContext.UserIdentities.WithRolePermissions().GetAsync(userIdentityId.Value);
        // Unions the permission ids from all of the user's roles, and the set drops duplicates.
        var userPermissionIds = identity.UserIdentityRole.SelectMany(r => r.Role.RolePermissions).Select(rp => rp.PermissionId).ToHashSet();
        // An empty `id` selects the top level, where `ParentId` is null; `Guid.Parse` throws on a
        // non-GUID value.
        Guid? parentId = !string.IsNullOrEmpty(id) ? Guid.Parse(id) : null;
        // Keeps a node at this level if its name matches or any descendant matches. For example,
        // filter "edit" keeps "Users" when its child is "Edit user".
        List<PermissionDto> folders = permissions
            .Where(p => p.ParentId == parentId)
            .Where(p => string.IsNullOrEmpty(filter) || p.Name.Contains(filter, StringComparison.OrdinalIgnoreCase) || HasMatchingChildren(p, permissions, filter))
            .ToList();
        // `hasCheckedChildren` checks only direct children, while `expanded` is true only when a
        // filter is set and some descendant matches.
        var treeView = folders
            .ConvertAll(p => new PermissionNodeVM()
            {
                Id = p.Id,
                Name = p.Name,
                ParentId = p.ParentId,
                @checked = userPermissionIds.Contains(p.Id),
                expanded = !string.IsNullOrEmpty(filter) && HasMatchingChildren(p, permissions, filter),
                hasChildren = permissions.Any(x => x.ParentId == p.Id),
                hasCheckedChildren = permissions.Any(x => x.ParentId == p.Id && userPermissionIds.Contains(x.Id)),
                Localizer = sharedLocalizer
            });

        return Json(treeView);
    }

    /// <summary>
    /// Searches depth-first through descendants and returns on the first name that contains the
    /// filter, ignoring case. Each level rescans the whole list.
    /// </summary>
    private bool HasMatchingChildren(PermissionDto permission, IEnumerable<PermissionDto> all, string filter)
    {
        var children = all.Where(p => p.ParentId == permission.Id);
        foreach (var child in children)
        {
            if (child.Name.Contains(filter, StringComparison.OrdinalIgnoreCase))
                return true;

            if (HasMatchingChildren(child, all, filter))
                return true;
        }
        return false;
    }
}
