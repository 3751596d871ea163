/*
 * Serves the console's user-group screens: the grid and its data, dropdown lists, create and edit
 * dialogs, deletion, and adding or removing members. Each action forwards to a client on
 * apiContext, maps the returned DTOs to view models with AutoMapper or a view-model constructor,
 * and answers in one of three ways: Kendo DataSourceResult JSON for grids, a partial view for
 * dialogs, or a JSON object with succeed and re-rendered html for form posts. Form posts check
 * ModelState, call the API, copy API-reported errors back into ModelState with ApplyModelErrors,
 * and check again. That way, binding errors and server rejections re-render the same form.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.Core.UserGroup;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.Role;
using Pelbefen.Web.DTO.CMDB.Role.Queries;
using Pelbefen.Web.DTO.Core.UserGroup;
using Pelbefen.Web.DTO.Core.UserGroup.Commands;
using Pelbefen.Web.DTO.Core.UserGroup.Queries;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier.Queries;
using System.Net;

namespace Pelbefen.Web.Console.Controllers
{
    public class UserGroupsController : BaseHorizonController
    {
        /// <summary>
        /// Set only by the constructor. It is attached to every UserGroupVM that is rendered and
        /// supplies the text of the duplicate-membership warning.
        /// </summary>
        private IStringLocalizer<UserGroupVM> _userGroupLocalizer;

        #region Standard - do not remove

        public UserGroupsController(ApiContext apiContext, NotificationService notifficationService, IStringLocalizer<UserGroupVM> userGroupLocalizer, IMapper mapper) : base(apiContext, notifficationService, mapper)
        {
            _userGroupLocalizer = userGroupLocalizer;
        }

        #endregion

        [AuthorizePolice(PermissionCode.FullAccessToUserGroups)]
        public async Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            // Both lists are loaded before the grid model is built because UserGroupGridVM takes
            // them as constructor arguments.
            var roles = await apiContext.Roles.GetAllAsync();
            var orgContractMultipliers = await apiContext.OrganizationContractBillingRateUnitMultiplier.GetAllAsync();
            var model = new UserGroupGridVM(_userGroupLocalizer, roles, orgContractMultipliers);

            return await GridResult(model, viewDefinitionId);
        }

        [MarkedAsNotSecured("Partially secured", SecurityRisk.Medium)]
        public async Task<JsonResult> All(
            [DataSourceRequest] DataSourceRequest request,
            [FromQuery] int? type = null,
            bool includeMembers = false,
            bool includeManagers = false,
            Guid? excludeAssignedToPersonId = null,
            Guid? userGroupForPersonId = null)
        {
            // A person id short-circuits every other filter, including type. That person's groups
            // are fetched whole, and paging and sorting are applied in memory by
            // ToDataSourceResult rather than by the API.
            if (userGroupForPersonId != null)
            {
                var models2 = await apiContext.UserGroupClient.GetAllForUserAsync(userGroupForPersonId.Value);
                var models3 = mapper.Map<List<UserGroupVM>>(models2);
                return Json(models3.ToDataSourceResult(request));
            }

            // Each With/Exclude call returns a query that replaces the variable, so flags combine.
            // For example, includeMembers and includeManagers both true gives
            // WithDefaultRole().WithMembers().WithManagers().
            var query = apiContext.UserGroupClient.WithDefaultRole();

            if (includeMembers)
                query = query.WithMembers();
            if (includeManagers)
                query = query.WithManagers();
            if (excludeAssignedToPersonId.HasValue)
                query = query.ExcludeAssignedToMember(excludeAssignedToPersonId);

            // The incoming Request is handed to the client in both branches. A null type asks for
            // all groups, and any value asks for groups of that type only.
            ApiResponse<List<UserGroupDto>> apiResp = (type == null)
                ? await query.GetAllAsync(this.Request)
                : await query.GetAllForTypeAsync(this.Request, type.Value);

            var kendo = apiResp.ToDataSourceResult(dto => mapper.Map<UserGroupVM>(dto));
            return Json(kendo);
        }

        [MarkedAsNotSecured("Partially secured", SecurityRisk.Medium)]
        public async Task<JsonResult> AllForList(int? type = null, Guid? userGroupForPersonId = null, Guid? excludeAssignedToPersonId = null)
        {
            // Flat list for dropdowns. All three filters are forwarded to the API unchanged, with
            // null meaning not filtered, and each DTO is wrapped in UserGroupListInLineVM instead
            // of going through AutoMapper.
            var apiResp = await apiContext.UserGroupClient.GetAllForList(this.HttpContext.Request, type, userGroupForPersonId, excludeAssignedToPersonId: excludeAssignedToPersonId);

            var kendo = apiResp.ToDataSourceResult(dto => new UserGroupListInLineVM(dto));
            return Json(kendo);
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<JsonResult> ValueMapper(Guid[] values)
        {
            // Maps selected ids back to display items. A null or empty id array returns an empty
            // JSON array without any API call.
            if (values is null || !values.Any()) return Json(new List<object>());

            // Only the given ids are requested, with the type and person filters turned off. The
            // response Content is converted item by item, keeping the order the API returned.
            var apiResp = await apiContext.UserGroupClient.GetAllForList(this.HttpContext.Request, type: null, personId: null, userGroupIds: values?.ToList());
            return Json(apiResp.Content.ConvertAll(x => new UserGroupListInLineVM(x)));
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddUserGroup)]
        public IActionResult Create()
        {
            // The Localizer must be attached by hand on every path that renders this form; the
            // posted model arrives without it.
            return PartialView(new UserGroupVM { Localizer = _userGroupLocalizer });
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddUserGroup)]
        [HttpPost]
        public async Task<IActionResult> Create(UserGroupVM model)
        {
            // When the multiplier option is off, any multiplier still selected in the form is
            // cleared before validation and mapping, so it is never sent to the API.
            if (!model.UseWorkTimeToBillingMultiplier)
            {
                model.OrganizationContractBillingRateUnitMultiplierId = null;
            }
            if (!ModelState.IsValid)
            {
                // The Localizer is restored here because the bound model does not carry it back
                // from the form.
                model.Localizer = _userGroupLocalizer;
                return await JsonNotSucceedCreatePartial(model);
            }

            try
            {
                var create = mapper.Map<CreateUserGroupCommand>(model);
                var apiResp = await apiContext.UserGroupClient.CreateAsync(create);
                // Copies errors reported by the API into ModelState, so the following IsValid
                // check turns a server-side rejection into a re-rendered form.
                ApplyModelErrors(apiResp);

                if (!ModelState.IsValid)
                    return await JsonNotSucceedCreatePartial(model);
            }
            catch (Exception ex)
            {
                // Exceptions from mapping or the API become a form-level error under the empty
                // key. The Create view is then rendered directly into the JSON reply.
                ModelState.AddModelError("", ex.Message);
                return Json(new { succeed = false, html = await this.RenderViewAsync("Create", model, true) });
            }

            return JsonSucced();
        }

        [AuthorizePolice(PermissionCode.PossibilityToEditUserGroup)]
        public async Task<IActionResult> Edit(Guid id)
        {
            // Loads the current group, maps it to the form model and attaches the Localizer before
            // showing the dialog.
            var dto = await apiContext.UserGroupClient.GetAsync(id);
            var model = mapper.Map<UserGroupVM>(dto);
            model.Localizer = _userGroupLocalizer;
            return PartialView(model);
        }

        [AuthorizePolice(PermissionCode.PossibilityToEditUserGroup)]
        [HttpPost]
        public async Task<IActionResult> Edit(UserGroupVM model)
        {
            // Same rule as Create: without the multiplier option, the multiplier id is dropped
            // before anything else.
            if (!model.UseWorkTimeToBillingMultiplier)
            {
                model.OrganizationContractBillingRateUnitMultiplierId = null;
            }
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedEditPartial(model);
            }

            try
            {
                var command = mapper.Map<UpdateUserGroupCommand>(model);
                // The group id is passed separately from the command, taken from the posted model.
                var apiResp = await apiContext.UserGroupClient.UpdateAsync(command, model.Id);
                ApplyModelErrors(apiResp);

                if (!ModelState.IsValid)
                    return await JsonNotSucceedEditPartial(model);
            }
            catch (Exception ex)
            {
                // Unlike Create, an exception here goes through the same failure helper as
                // validation errors.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedEditPartial(model);
            }

            return JsonSucced();
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveUserGroup)]
        public async Task<IActionResult> Remove(Guid id)
        {
            // The client's result is cast to HttpStatusCode. Only 204 counts as success, and any
            // other code becomes a bare 400 with no detail from the API.
            var apiResp = await apiContext.UserGroupClient.RemoveAsync(id);
            if ((HttpStatusCode)apiResp != HttpStatusCode.NoContent)
                return BadRequest();
            return NoContent();
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveUserGroupMember)]
        public async Task<IActionResult> RemoveMember(Guid personId, Guid userGroupId)
        {
            // Same convention as Remove: anything other than 204 from the API is reported as 400.
            HttpStatusCode result = await apiContext.UserGroupClient.RemoveMemberAsync(personId, userGroupId);
            if (result != HttpStatusCode.NoContent)
                return BadRequest();
            return NoContent();
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewUserGroupsList)]
        public Task<IActionResult> Details(Guid id)
        {
            // Only the group id goes into the grid model; no member data is fetched here.
            return GridResult(new UserGroupMembersGridVM(id));
        }


        [HttpPost]
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> AllMemebers([DataSourceRequest] DataSourceRequest request, Guid? userGroupId)
        {
            // With a group id, the members of that group are listed. Without one, the list is
            // every person holding the PossibilityToAddUserGroup permission.
            List<PersonDto> dtos = new List<PersonDto>();
            if (userGroupId.HasValue)
            {
                dtos = await apiContext.Persons.WithDomainController().GetAllUserGroupMembers(userGroupId.Value);
            } 
            else
            {
                dtos = await apiContext.Persons.GetAllWithPermissionCode(PermissionCode.PossibilityToAddUserGroup);
            }
            var models = mapper.Map<List<PersonVM>>(dtos);

            // Default ordering applies when no sort is requested or any requested sort is on Id.
            // The list is then ordered by FullName, and the request's sorts are cleared so
            // ToDataSourceResult does not re-sort it. For example, a sort on Id descending is
            // replaced by FullName ascending, while a sort on FullName alone is left to
            // ToDataSourceResult. A null Sorts short-circuits before the Any call.
            if (!(request.Sorts?.Any() ?? false) || request.Sorts.Any(x => x.Member == "Id"))
            {
                models = models.OrderBy(x => x.FullName).ToList();
                request.Sorts?.Clear();
            }
            var kendo = models.ToDataSourceResult(request);
            return Json(kendo);
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<ActionResult> AllMemebersTooltip(Guid? userGroupId)
        {
            // Without a group id, the tooltip renders an empty list.
            List<PersonListDto> dtos = new List<PersonListDto>();
            if (userGroupId.HasValue)
            {
                // The cast requires the client to return a List<PersonListDto> object; any other
                // collection type throws.
                dtos = (List<PersonListDto>)await apiContext.Persons.GetAllForTooltip(this.Request, userGroupId.Value);
            }
            
            List<PersonListVM> models = dtos
                .Select(x => new PersonListVM(x)).ToList();

            return PartialView("~/Views/Partial/UserGroups/_GroupMembersTooltip.cshtml", models);
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddUserGroupMember)]
        public IActionResult AssignMembers()
        {
            List<Guid>? userGroupsIds = null;
            try
            {
                // Reads the "userGroupsIds[]" query key, splits its value on commas and keeps only
                // parts that parse as Guid. For example, "x,<guid>,,y" yields a list with that one
                // guid. StringValues.ToString joins repeated keys with commas, so repeated keys
                // are handled too. A missing key gives an empty list; only an exception leaves the
                // list null.
                userGroupsIds = this.HttpContext.Request.Query["userGroupsIds[]"].ToString().Split(',').Where(x => Guid.TryParse(x, out _)).Select(x => Guid.Parse(x)).ToList();
            }
            catch { }

            return PartialView("AssignMembers", new SelectUsersToGroupMembersVM
            {
                UserGroupIds = userGroupsIds
            });
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddUserGroupMember)]
        [HttpPost]
        public async Task<IActionResult> AssignMembers(SelectUsersToGroupMembersVM model)
        {
            if (!ModelState.IsValid)
            {
                // A failed bind or validation returns the re-rendered dialog inside JSON, not a
                // plain view.
                return Json(new { succeed = false, html = await this.RenderViewAsync("AssignMembers", model, true) });
            }

            try
            {
                // One command per selected group, each carrying every selected person.
                foreach (var groupId in model.UserGroupIds)
                {

                    AssignMemeberToUserGroupCommand cmd = new AssignMemeberToUserGroupCommand
                    {
                        UserGroupId = groupId,
                        PersonIds = model.PersonIds
                    };

                    var apiResp = await apiContext.UserGroupClient.AssignMembers(cmd);
                    // Each metadata message is read as a person already in the group, with the
                    // person id in message.Field. A warning notification is sent instead of
                    // failing the form. Persons and the group are fetched again for every message.
                    // If no person matches the id, First throws, and the catch below re-renders
                    // the form.
                    foreach (var message in apiResp.Metadata.Messages)
                    {
                        var persons = await apiContext.Persons.GetAllAsync();
                        var person = persons.First(x => x.Id == Guid.Parse(message.Field));
                        var group = await apiContext.UserGroupClient.GetAsync(groupId);
                        // The localized template is filled by replacing {0} and {1} literally, not
                        // by string.Format.
                        var resultMessage = _userGroupLocalizer["Person {0} is already in group '{1}'."].Value;
                        resultMessage = resultMessage.Replace("{0}", person.FullName).Replace("{1}", group.Name);
                        await Notify(resultMessage, ResultMessageLevel.Warning);
                    }
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return Json(new { succeed = false, html = await this.RenderViewAsync("AssignMembers", model, true) });
            }
            // Reports success even when duplicate-member warnings were sent.
            return Json(new { succeed = true });
        }




        [AuthorizePolice(PermissionCode.PossibilityToAddUserGroupMember)]
        public IActionResult AssignMember(Guid userGroupId)
        {
            // Dialog for adding persons to a single known group.
            return PartialView("AssignMember", new SelectUserGroupMemberVM
            {
                UserGroupId = userGroupId
            });
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddUserGroupMember)]
        [HttpPost]
        public async Task<IActionResult> AssignMember(SelectUserGroupMemberVM model)
        {
            if (!ModelState.IsValid)
            {
                return Json(new { succeed = false, html = await this.RenderViewAsync("AssignMember", model, true) });
            }

            try
            {
                // Single-group variant. Here, API errors go through ApplyModelErrors and fail the
                // form instead of producing warnings.
                AssignMemeberToUserGroupCommand cmd = new AssignMemeberToUserGroupCommand()
                {
                    UserGroupId = model.UserGroupId,
                    PersonIds = model.PersonIds
                };
                var apiResp = await apiContext.UserGroupClient.AssignMembers(cmd);
                ApplyModelErrors(apiResp);

                if (!ModelState.IsValid)
                    return Json(new { succeed = false, html = await this.RenderViewAsync("AssignMember", model, true) });
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return Json(new { succeed = false, html = await this.RenderViewAsync("AssignMember", model, true) });
            }
            return Json(new { succeed = true });
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddUserGroupMember)]
        public IActionResult Assign(Guid personId)
        {
            return PartialView("Assign", new AssignUserGroupsVM()
            {
                AssigneePersonId = personId
            });
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddUserGroupMember)]
        [HttpPost]
        public async Task<IActionResult> Assign(AssignUserGroupsVM model)
        {
            if (!ModelState.IsValid)
            {
                return Json(new { succeed = false, html = await this.RenderViewAsync("Assign", model, true) });
            }

            try
            {
                // One API call per selected group, each adding the single assignee. The loop stops
                // at the first group whose response adds errors to ModelState, so groups processed
                // before it stay assigned.
                foreach (var group in model.UserGroups)
                {
                    AssignMemeberToUserGroupCommand cmd = new AssignMemeberToUserGroupCommand()
                    {
                        UserGroupId = group,
                        PersonIds = new List<Guid>() { model.AssigneePersonId }
                    };
                    var apiResp = await apiContext.UserGroupClient.AssignMembers(cmd);
                    ApplyModelErrors(apiResp);

                    if (!ModelState.IsValid)
                        return Json(new { succeed = false, html = await this.RenderViewAsync("Assign", model, true) });
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return Json(new { succeed = false, html = await this.RenderViewAsync("Assign", model, true) });
            }
            return Json(new { succeed = true });
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<List<PersonListVM>> GetAllPersonsAvailableToAssign(Guid userGroupId)
        {
            // Persons who are not yet members of the group. The list is returned as a plain object
            // and serialized by the framework rather than wrapped in a Kendo result.
            var dtos = await apiContext.Persons.WithDomainController().GetAllUserGroupNoMembers(userGroupId);
            var models = dtos
                .Select(x => new PersonListVM(x)).ToList();

            return models;
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<ActionResult> GetIssueReporterDistinctParams(
            [DataSourceRequest] DataSourceRequest request)
        {
            // Distinct groups under the default role; filtering and paging from the Kendo request
            // are applied to them in memory.
            var ctx = apiContext.UserGroupClient.WithDefaultRole();
            var dtos = await ctx.GetDistinctUserGroupsAsync();
            return Json(dtos.ToDataSourceResult(request));
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<ActionResult> GetIssueAuthorDistinctParams(
            [DataSourceRequest] DataSourceRequest request)
        {
            // Same data and processing as GetIssueReporterDistinctParams, under a separate action
            // name.
            var ctx = apiContext.UserGroupClient.WithDefaultRole();
            var dtos = await ctx.GetDistinctUserGroupsAsync();
            return Json(dtos.ToDataSourceResult(request));
        }
    }
}
