/*
 * Serves the console pages that list, pick, create, edit and remove the conditional data access
 * levels of a user conditional data access group, passing each request through to the API client
 * in the shared context. Grid reads map DTOs to view models and wrap them as Kendo data source
 * results. Adding a level takes two steps: Select picks a category and level type, then Create
 * builds a parameter view model for that type. Create and Edit serialize the chosen subject into
 * AccessGranted. For knowledge base levels they split one posted id list into knowledge base ids
 * and category ids, and Edit on GET merges the two back into one list.
 */
using AutoMapper;
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.HelpDesk;
using Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup.Queries;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessLevel;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessLevel.Commands;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessLevel.Queries;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBase;

namespace Pelbefen.Web.Console.Controllers
{
    public class UserConditionalDataAccessLevelsController : BaseHorizonController
    {
        /// <summary>
        /// Used to build the selection view model and to localize the success notifications.
        /// </summary>
        private IStringLocalizer<UserConditionalDataAccessLevelsController> localizer;
        readonly IStringLocalizer<HelpDeskSharedResource> helpDeskSharedLocalizer;
        public UserConditionalDataAccessLevelsController(ApiContext apiContext, IStringLocalizer<UserConditionalDataAccessLevelsController> localizer, IStringLocalizer<HelpDeskSharedResource> helpDeskSharedLocalizer, NotificationService notificationService, IMapper mapper) : base(apiContext, notificationService, mapper)
        {
            this.localizer = localizer;
            this.helpDeskSharedLocalizer = helpDeskSharedLocalizer;
        }

        /// <summary>
        /// Permission checks for this action are done in the method body rather than by an
        /// attribute.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request, Guid? conditionalDataAccessGroupId)
        {
            // The request is forbidden unless the user holds either the edit-group permission or
            // the access-to-details permission.
            if (!User.HasPermission(PermissionCode.PossibilityToEditUserConditionalGroup) && !User.HasPermission(PermissionCode.PossibilityToEditUserConditionalGroup) && !User.HasPermission(PermissionCode.AccessToUserConditionalDetails))
            {
                return Forbid();
            }

            // A group id is a precondition here, because reading Value on a null id throws.
            var dtos = await apiContext.UserConditionalDataAccessLevelClient.GetAllRelatedToGroup(conditionalDataAccessGroupId!.Value);
            var vms = mapper.Map<List<UserConditionalDataAccessLevelVM>>(dtos);
            return Json(vms.ToDataSourceResult(request));
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> AllSubObjects([DataSourceRequest] DataSourceRequest request, BusinessObjectType parentObjectType, Guid conditionalDataAccessGroupId)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToEditUserConditionalGroup) && !User.HasPermission(PermissionCode.PossibilityToEditUserConditionalGroup) && !User.HasPermission(PermissionCode.AccessToUserConditionalDetails))
            {
                return Forbid();
            }

            UserConditionalDataAccessGroupDto group = await apiContext.UserConditionalDataAccessGroupClient.WithDataAccessLevels().GetAsync(conditionalDataAccessGroupId);

            // The same view model that backs the Select dialog also produces the list of
            // selectable access levels for the given parent object type.
            var vm = new SelectDataAccessLevelVM(localizer, group);
            var retVal = vm.GetAccessLevels(parentObjectType, group, localizer);
            // The DisplayName filter is pulled out by hand because the rows are filtered in memory
            // below.
            var nameFilter = GetDisplayNameFilter(request.Filters);
            if (!string.IsNullOrEmpty(nameFilter))
            {
                // Both sides are upper-cased, so the match ignores case. For example, a filter of
                // "tick" matches "Ticket".
                retVal = retVal.Where(x => x.DisplayName.ToUpper().Contains(nameFilter.ToUpper()));
            }

            // An empty DataSourceRequest is used so the grid's own filters, paging and sorting are
            // not applied again. The whole filtered list goes back, ordered by display name.
            return Json(retVal.OrderBy(x => x.DisplayName).ToList().ToDataSourceResult(new DataSourceRequest()));
        }

        /// <summary>
        /// Searches filter descriptors depth-first, descending into composite filters, and returns
        /// the value of the first DisplayName descriptor it finds. It returns an empty string when
        /// there is none.
        /// </summary>
        private string GetDisplayNameFilter(IList<IFilterDescriptor> filters)
        {
            foreach (var filter in filters)
            {
                if (filter is FilterDescriptor descriptor && descriptor.Member == "DisplayName")
                {
                    // A DisplayName descriptor with a null value ends the search at once with an
                    // empty string, so later descriptors are not checked.
                    return descriptor.Value?.ToString() ?? "";
                }
                if (filter is CompositeFilterDescriptor composite)
                {
                    var nested = GetDisplayNameFilter(composite.FilterDescriptors);
                    if (!string.IsNullOrEmpty(nested)) return nested;
                }
            }
            return "";
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Select(Guid conditionalDataAccessGroupId)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToEditUserConditionalGroup) && !User.HasPermission(PermissionCode.PossibilityToEditUserConditionalGroup) && !User.HasPermission(PermissionCode.AccessToUserConditionalDetails))
            {
                return Forbid();
            }

            UserConditionalDataAccessGroupDto group = await apiContext.UserConditionalDataAccessGroupClient.WithDataAccessLevels().GetAsync(conditionalDataAccessGroupId);

            var vm = new SelectDataAccessLevelVM(localizer, group);
            return PartialView(vm);
        }

        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Select(SelectDataAccessLevelVM model)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToEditUserConditionalGroup) && !User.HasPermission(PermissionCode.PossibilityToEditUserConditionalGroup) && !User.HasPermission(PermissionCode.AccessToUserConditionalDetails))
            {
                return Forbid();
            }

            // When the model is invalid, the group is fetched again because the dialog's view
            // model is built from it.
            if (!ModelState.IsValid)
            {
                UserConditionalDataAccessGroupDto group = await apiContext.UserConditionalDataAccessGroupClient.WithDataAccessLevels().GetAsync(model.ConditionalDataAccessGroupId);

                var res = await JsonNotSucceedPartial("Select", new SelectDataAccessLevelVM(localizer, group));
                return res;
            }
            // On success, no data is saved. Only the chosen category and access level type are
            // returned as JSON.
            return Json(new { success = true, selectedCategory = model.SelectedCategory, selectedLevelType = model.SelectedAccessLevelType });

        }

        [AuthorizePolice(PermissionCode.PossibilityToEditUserConditionalGroup)]
        public async Task<IActionResult> Create(Guid conditionalDataAccessGroupId, DataAccessLevelType accessLevelType)
        {
            // FromType returns the concrete parameter view model for the requested access level
            // type. That model is stamped with its owning group.
            var model = BaseDataAccessLevelParamsVM.FromType(accessLevelType);
            model.UserConditionalDataAccessGroupId = conditionalDataAccessGroupId;
            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditUserConditionalGroup)]
        [DisableRequestSizeLimit]
        [RequestFormLimits(MultipartBodyLengthLimit = 40000000, ValueLengthLimit = 40000000, ValueCountLimit = 10000)]
        public async Task<IActionResult> Create(BaseDataAccessLevelParamsVM model)
        {
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedCreatePartial(model);
            }

            // For knowledge base levels, the posted AllowedKnowledgeBaseIds holds both knowledge
            // base ids and category ids. Any id that is not an existing knowledge base is treated
            // as a category id.
            if (model is KnowledgeBaseDataAccessLevelParamsVM kbaccessLevel)
            {
                var selectedIds = kbaccessLevel.Params.AllowedKnowledgeBaseIds;

                var knowledgeBases = await apiContext.KnowledgeBaseClient.GetAllAsync();

                var knowlegeBaseIds = knowledgeBases.Select(x => x.Id).ToList();

                // This must run before the RemoveAll below, because selectedIds is the same list
                // object. Example: posted {A, B, C} with knowledge bases {A} gives category ids
                // {B, C}, and the knowledge base ids become {A}.
                kbaccessLevel.Params.AllowedKnowledgeBaseCategoryIds = selectedIds
                .Where(x => !knowlegeBaseIds.Any(y => y == x)).ToList();

                kbaccessLevel.Params.AllowedKnowledgeBaseIds.RemoveAll(x => !knowlegeBaseIds.Any(y => y == x));
            }

            try
            {
                var command = mapper.Map<CreateUserConditionalDataAccessLevelCommand>(model);
                // The access subject is not carried by the mapping. It is serialized from the
                // model into AccessGranted.
                command.AccessGranted = model.SubjectToJson();

                ApiResponse<UserConditionalDataAccessLevelDto> res = await apiContext.UserConditionalDataAccessLevelClient.CreateAsync(command);

                // Only 201 Created counts as success. If ApplyModelErrors leaves ModelState valid,
                // execution carries on to the success notification.
                if (res.StatusCode != System.Net.HttpStatusCode.Created)
                {
                    ApplyModelErrors(res);
                    if (!ModelState.IsValid)
                    {
                        return await JsonNotSucceedCreatePartial(model);
                    }
                }
            }

            catch (Exception ex)
            {
                // The exception message is shown in the form as a model-level error.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedCreatePartial(model);
            }

            // The localized template's %name% placeholder is replaced with the level's name.
            await Notify(localizer["Added new action named '%name%'..."].Value.Replace("%name%", model.Name));
            return Json(new { success = true });
        }

        [AuthorizePolice(PermissionCode.PossibilityToEditUserConditionalGroup)]
        public async Task<IActionResult> Edit(Guid id)
        {

            UserConditionalDataAccessLevelDto dto = await apiContext.UserConditionalDataAccessLevelClient.GetAsync(id);

            // FromDto picks the concrete parameter view model for the stored level. The serialized
            // AccessGranted is then loaded back into it.
            var model = BaseDataAccessLevelParamsVM.FromDto(dto, mapper);

            model.AssignSubjectFromJson(dto.AccessGranted);

            // Category ids are merged back into the knowledge base id list so a single list holds
            // both. This reverses the split done on POST.
            if (model is KnowledgeBaseDataAccessLevelParamsVM kbaccessLevel)
            {
                kbaccessLevel.Params.AllowedKnowledgeBaseIds
                .AddRange(kbaccessLevel.Params.AllowedKnowledgeBaseCategoryIds);
            }

            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditUserConditionalGroup)]
        [DisableRequestSizeLimit]
        [RequestFormLimits(MultipartBodyLengthLimit = 40000000, ValueLengthLimit = 40000000, ValueCountLimit = 10000)]
        public async Task<IActionResult> Edit(BaseDataAccessLevelParamsVM model)
        {
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedEditPartial(model);
            }

            // Splits knowledge base ids from category ids in the same way as Create, and for the
            // same reason.
            if (model is KnowledgeBaseDataAccessLevelParamsVM kbaccessLevel)
            {
                var selectedIds = kbaccessLevel.Params.AllowedKnowledgeBaseIds;

                var knowledgeBases = await apiContext.KnowledgeBaseClient.GetAllAsync();

                var knowlegeBaseIds = knowledgeBases.Select(x => x.Id).ToList();

                kbaccessLevel.Params.AllowedKnowledgeBaseCategoryIds = selectedIds
                .Where(x => !knowlegeBaseIds.Any(y => y == x)).ToList();

                kbaccessLevel.Params.AllowedKnowledgeBaseIds.RemoveAll(x => !knowlegeBaseIds.Any(y => y == x));
            }

            try
            {
                var command = mapper.Map<UpdateUserConditionalDataAccessLevelCommand>(model);
                command.AccessGranted = model.SubjectToJson();

                // An Id is required on edit. Only 200 OK counts as success.
                ApiResponse res = await apiContext.UserConditionalDataAccessLevelClient.UpdateAsync(command, model.Id!.Value);
                if (res.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    ApplyModelErrors(res);
                    if (!ModelState.IsValid)
                    {
                        return await JsonNotSucceedEditPartial(model);
                    }
                }
            }

            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedEditPartial(model);
            }

            await Notify(localizer["Updated action named '%name%'..."].Value.Replace("%name%", model.Name));
            return Json(new { success = true });
        }

        [AuthorizePolice(PermissionCode.PossibilityToEditUserConditionalGroup)]
        public async Task<IActionResult> Remove(Guid id)
        {
            // Any status other than 204 No Content becomes a bare BadRequest.
            var res = await apiContext.UserConditionalDataAccessLevelClient.RemoveAsync(id);
            if (res != System.Net.HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }
    }
}
