/*
 * Serves the management screens for user conditional data access groups: a grid page that can be
 * scoped to one user identity, a JSON feed for that grid, popup create and edit forms, a details
 * page, removal and cloning. Every action calls the backend API through the shared apiContext
 * clients and uses AutoMapper to convert between API objects and view models. Form posts first
 * check ModelState, then send a command and copy any server errors back into ModelState via
 * ApplyModelErrors. On failure they return the re-rendered partial through the JsonNotSucceed
 * helpers; on success they send a localized notification and return a JSON success result.
 */
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessGroup;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup;
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup.Commands;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup.Queries;
using Pelbefen.Web.ApiClient.Client;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Each action carries its own permission attribute, except Clone, which checks permissions in
    /// its body.
    /// </summary>
    public class UserConditionalDataAccessGroupsController : BaseHorizonController
    {
        /// <summary>
        /// The two localizers split the texts: this one holds the controller's own notification
        /// texts, and sharedLocalizer holds messages shared across the console.
        /// </summary>
        readonly IStringLocalizer<UserConditionalDataAccessGroupsController> localizer;
        readonly IStringLocalizer<SharedResource> sharedLocalizer;

        public UserConditionalDataAccessGroupsController(ApiContext apiContext, IStringLocalizer<UserConditionalDataAccessGroupsController> localizer, IStringLocalizer<SharedResource> sharedLocalizer, NotificationService notificationService, IMapper mapper)
            : base(apiContext, notificationService, mapper)
        {
            this.localizer = localizer;
            this.sharedLocalizer = sharedLocalizer;
        }

        [AuthorizePolice(PermissionCode.FullAccessToUserConditionalGroups)]
        public async Task<IActionResult> Index(Guid? viewDefinitionId, Guid? userIdentity)
        {
            // GRID
            if (!userIdentity.HasValue)
            {
                // Without a user identity the grid view model is created empty, so the grid lists
                // groups for all users.
                return await GridResult(new UserConditionalDataAccessGroupGridVM(), viewDefinitionId);
            }

            // GRID with context
            var identity = await apiContext.UserIdentities
                .WithUserLogin()
                .WithPerson()
                .GetAsync(userIdentity.Value);
            // Logins with empty usernames are dropped here so they cannot add blank entries to the
            // subject.
            var logins = identity?.UserLogin?.Where(x => !string.IsNullOrEmpty(x.Username));
            // The subject falls back in order: joined usernames, then the identity's Name, then
            // the raw GUID. For example, logins 'anna' and 'a.k' give 'anna, a.k', while an
            // identity with no logins and a null Name shows the GUID string.
            var subject = logins != null && logins.Any()
                ? string.Join(", ", logins.Select(x => x.Username).Where(x => !string.IsNullOrEmpty(x)))
                : identity?.Name ?? userIdentity.Value.ToString();

            return await GridResult(
                new UserConditionalDataAccessGroupGridVM(userIdentity.Value, subject, identity?.Person?.FullName),
                viewDefinitionId);
        }

        [AuthorizePolice(PermissionCode.FullAccessToUserConditionalGroups)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, bool includeDataAccessLevels = false, Guid? userIdentity = null)
        {
            var client = apiContext.UserConditionalDataAccessGroupClient;

            // The client is built up step by step, and each With/For call returns the client used
            // by the next step, so the options combine.
            if (includeDataAccessLevels)
            {
                client = client.WithDataAccessLevels();
            }

            // Filtering by identity is requested from the API through the client, not applied to
            // the returned rows.
            if (userIdentity.HasValue)
            {
                client = client.ForUserIdentity(userIdentity.Value);
            }

            // The current HTTP request is passed so the client can read the grid's paging, sorting
            // and filtering parameters from it.
            var uncleanResult = await client
                  .WithUserConditionalGroup()
                  .GetAllAsync(this.Request);
            // The API result is converted into the DataSourceResult shape the Kendo grid expects,
            // with rows typed as UserConditionalDataAccessGroupVM.
            return Json(uncleanResult.ToDataSourceResult<UserConditionalDataAccessGroupVM>());
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddUserConditionalGroup)]
        public IActionResult Create(MHModule module)
        {
            return PartialView(new UserConditionalDataAccessGroupVM());
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddUserConditionalGroup)]
        public async Task<IActionResult> Create(UserConditionalDataAccessGroupVM model)
        {
            //validation here
            if (!ModelState.IsValid)
            {
                // Invalid input never reaches the API; the partial is returned with the validation
                // errors.
                return await JsonNotSucceedCreatePartial(model);
            }
            try
            {
                //send to server-side
                var command = mapper.Map<CreateUserConditionalDataAccessGroupCommand>(model);
                var result = await apiContext.UserConditionalDataAccessGroupClient.CreateAsync(command);

                // Only 201 Created counts as success. For any other code the server errors are
                // copied into ModelState, and if none are added the code continues to the success
                // notification.
                if (result.StatusCode != System.Net.HttpStatusCode.Created)
                {
                    ApplyModelErrors(result);
                    if (!ModelState.IsValid)
                    {
                        return await JsonNotSucceedCreatePartial(model);
                    }
                }
            }
            catch (Exception ex)
            {
                // Transport or mapping exceptions are shown as a form-level error under the empty
                // key instead of propagating.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedCreatePartial(model);
            }

            // The localized text holds a %name% placeholder, which is replaced with the group name
            // after the lookup.
            await Notify(localizer["Added new user conditional group '%name%'..."].Value.Replace("%name%", model.Name));

            return Json(new { IsSuccessful = true });
        }

        [AuthorizePolice(PermissionCode.PossibilityToEditUserConditionalGroup)]
        public async Task<IActionResult> Edit(Guid id)
        {
            var bc = await apiContext.UserConditionalDataAccessGroupClient.GetAsync(id);
            // Groups that carry a SystemTypeCode are refused with Forbid, so only groups without
            // one open in the edit form.
            if(bc.SystemTypeCode.HasValue)
            {
                return Forbid();
            }

            var uc = mapper.Map<UserConditionalDataAccessGroupVM>(bc);
            return PartialView(uc);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditUserConditionalGroup)]
        public async Task<IActionResult> Edit(UserConditionalDataAccessGroupVM model)
        {
            //validation here
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedEditPartial(model);
            }
            try
            {
                //send to server-side
                var command = mapper.Map<UpdateUserConditionalDataAccessGroupCommand>(model);
                var result = await apiContext.UserConditionalDataAccessGroupClient.UpdateAsync(command, model.Id);

                // Unlike Create, the status code is not checked here: success is decided only by
                // whether ApplyModelErrors added errors.
                ApplyModelErrors(result);
                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedEditPartial(model);
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedEditPartial(model);
            }
            await Notify(localizer["Updated user conditional data access group named '%name%'..."].Value.Replace("%name%", model.Name));

            return JsonSucced();
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewUserConditionalGroupsList)]
        public async Task<IActionResult> Details(Guid id)
        {
            var uc = await apiContext.UserConditionalDataAccessGroupClient.GetAsync(id);
            var model = mapper.Map<UserConditionalDataAccessGroupVM>(uc);
            // Details renders a full view rather than a partial, wrapping the mapped model in a
            // details view model.
            return View(new UserConditionalDataAccessGroupDetailsVM(model));
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveUserConditionalGroup)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var removalResult = await apiContext.UserConditionalDataAccessGroupClient.RemoveAsync(id);
            // 204 No Content is the only success, and any other status is passed back to the
            // caller.
            if (removalResult != System.Net.HttpStatusCode.NoContent)
            {
                // A Forbidden result also raises an error notification about the data access level
                // before the status is returned.
                if(removalResult == System.Net.HttpStatusCode.Forbidden)
                {
                    await Notify(sharedLocalizer["Insufficient data access level to perform the action"].Value, ResultMessageLevel.Error);
                }
                
                return StatusCode((int)removalResult.StatusCode);
            }

            return NoContent();
        }

        [HttpPost]
        [MarkedAsSecured("This action is secured internally.", PermissionCode.None, "PossibilityToCloneUserConditionalGroup")]
        public async Task<IActionResult> Clone(BusinessObjectType objectType, Guid id)
        {

            // Cloning is allowed to users who hold either the add or the edit permission, because
            // the attribute above leaves the check to this line.
            if (!User.HasPermission(PermissionCode.PossibilityToAddUserConditionalGroup) && !User.HasPermission(PermissionCode.PossibilityToEditUserConditionalGroup))
            {
                return Forbid();
            }

            // The clone form always targets the UserConditionalDataAccessGroup type and reuses the
            // shared form definition clone view through ClonePostAction.
            var cloneFormVm = new CloneBusinessObjectFormVM { ClonedObjectId = id, ClonedObjectType = BusinessObjectType.UserConditionalDataAccessGroup };
            return await ClonePostAction(cloneFormVm, apiContext.FormDefinition, "~/Views/FormDefinitions/Clone.cshtml");
        }

    }
}
