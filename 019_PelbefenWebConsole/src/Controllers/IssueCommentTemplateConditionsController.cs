/*
 * Manages the conditions attached to one issue comment template: a Kendo grid of them, a two-step
 * create flow (pick a condition type, then fill its form), editing and removal. The numeric
 * condition type decides which parameter view model is built and which command it produces, and
 * three types are handled. The IssueCategory type also needs a category tree from
 * GetIssueCategories, which the GET actions and most failure paths load before rendering. The
 * template id travels into the view models through their FormAttributeId field. Every form view
 * model gets the same EditableRuleCondition content partial name before it is rendered.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.FormAttributeCondition;
using Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCategory;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCommentTemplateCondition;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.Console.Models.HelpDesk.IssueStatus;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormAttribute.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus.Queries;
using System.Net;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Condition controller for issue comment templates
    /// </summary>
    public class IssueCommentTemplateConditionsController : BaseHorizonController
    {
        /// <summary>
        /// Used only to build SelectFormAttributeConditionTypeVM instances.
        /// </summary>
        private IStringLocalizer<RuleConditionsController> localizer { get; }

        public IssueCommentTemplateConditionsController(ApiClient.ApiContext apiContext, IStringLocalizer<RuleConditionsController> localizer, NotificationService notificationService, IMapper mapper)
        : base(apiContext, notificationService, mapper)
        {
            this.localizer = localizer;
        }

        /// <summary>
        /// Gets the view in which all IssueCommentTemplateConditions are listed and managed.
        /// </summary>
        /// <returns></returns>
        public async Task<IActionResult> Details(Guid id)
        {
            // The template id is handed to the grid model, and GridResult renders the view from
            // it.
            var result = await GridResult(new IssueCommentTemplateConditionGridVM(id));
            return result;
        }

        /// <summary>
        /// Gets all queried Conditions in order to use it in Kendo UI and it's filtering, paging, sorting
        /// </summary>
        /// <param name="request">Kendo Request</param>
        /// <returns></returns>
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, Guid? issueCommentTemplateId)
        {
            // issueCommentTemplateId is required, and a null value throws
            // InvalidOperationException. The client call takes no Kendo parameters. AsQueryable
            // lets ToDataSourceResult apply the request's filtering, sorting and paging in memory,
            // and AutoMapper maps each DTO.
            var res = await apiContext.IssueCommentTemplateConditionClient.GetAllRelatedToIssueCommentTemplate(issueCommentTemplateId!.Value);
            return Json(res.AsQueryable().ToDataSourceResult(request, attr =>
            {
                return mapper.Map<IssueCommentTemplateConditionVM>(attr);
            }));
        }

        public async Task<IActionResult> SelectType(Guid? issueCommentTemplateId)
        {
            // The type choices are built from the localizer.
            return PartialView(new SelectFormAttributeConditionTypeVM(localizer));
        }

        [HttpPost]
        public async Task<IActionResult> SelectType(SelectFormAttributeConditionTypeVM model)
        {
            if (!ModelState.IsValid)
            {
                // A fresh selection model is rendered, so the previously posted choice is not
                // kept.
                return await JsonNotSucceedPartial("SelectType", new SelectFormAttributeConditionTypeVM(localizer));
            }
            // The chosen type id is returned as JSON rather than as a redirect. Create's GET
            // overload accepts it as conditionTypeId.
            return Json(new { success = true, conditionTypeId = model.SelectedConditionTypeId });
        }

        public async Task<IActionResult> Create(int conditionTypeId, Guid? issueCommentTemplateId)
        {
            BaseConditionParamsVM vm = null;
            // conditionTypeId must match one of these three cases. Otherwise vm stays null and the
            // assignment after the switch throws NullReferenceException.
            switch (conditionTypeId)
            {
                case (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCategory:
                    vm = new IssueCategoryConditionParamsVM();
                    ((IssueCategoryConditionParamsVM)vm).Categories = await GetIssueCategories();
                    break;
                case (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueStatus:
                    vm = new IssueStatusConditionParamsVM();
                    break;
                case (int)Pelbefen.Shared.Helpdesk.RuleConditionType.UserFromConditionalGroup:
                    vm = new UserFromConditionalGroupConditionParamsVM();
                    break;
            }

            // The template id is stored in the view model's FormAttributeId field. A null
            // issueCommentTemplateId throws InvalidOperationException.
            vm.FormAttributeId = issueCommentTemplateId.Value;
            // The POST actions reassign this partial name before each re-render of the form.
            vm.ContentPartialViewName = "FormAttributeConditions/EditableRuleCondition";

            return PartialView(vm);
        }

        [HttpPost]
        public async Task<IActionResult> Create(BaseConditionParamsVM model)
        {
            // The casts in this action assume the binder produced the derived view model that
            // matches ConditionType. A mismatch throws InvalidCastException.
            if (!ModelState.IsValid)
            {
                // Mandatory for posting the form if there are errors.
                if (model.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCategory)
                {
                    ((IssueCategoryConditionParamsVM)model).Categories = await GetIssueCategories();
                }
                model.ContentPartialViewName = "FormAttributeConditions/EditableRuleCondition";
                return await JsonNotSucceedCreatePartial(model);
            }
            try
            {
                // If ConditionType matches none of the branches below, command is still null when
                // it is passed to CreateAsync.
                CreateIssueCommentTemplateConditionCommand command = null;
                ApiResponse<IssueCommentTemplateConditionDto> createResult = null;

                if (model.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCategory)
                {
                    command = ((IssueCategoryConditionParamsVM)model).GetCreateIssueCommentTemplateConditionCommand();
                }
                else if (model.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueStatus)
                {
                    command = ((IssueStatusConditionParamsVM)model).GetCreateIssueCommentTemplateConditionCommand();
                }
                else if (model.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.UserFromConditionalGroup)
                {
                    command = ((UserFromConditionalGroupConditionParamsVM)model).GetCreateIssueCommentTemplateConditionCommand();
                }

                createResult = await apiContext.IssueCommentTemplateConditionClient.CreateAsync(command);

                // 201 Created marks success. Other statuses fill ModelState through
                // ApplyModelErrors. When no error is added, execution continues to the success
                // JSON.
                if (createResult.StatusCode != System.Net.HttpStatusCode.Created)
                {
                    ApplyModelErrors(createResult);

                    if (!ModelState.IsValid)
                    {
                        // Categories are reloaded on this failure path, just as on the validation
                        // path above.
                        if (model.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCategory)
                        {
                            ((IssueCategoryConditionParamsVM)model).Categories = await GetIssueCategories();
                        }
                        model.ContentPartialViewName = "FormAttributeConditions/EditableRuleCondition";
                        return await JsonNotSucceedCreatePartial(model);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including an InvalidCastException from the casts in the try block,
                // become a form-level error, and the form is re-rendered.
                ModelState.AddModelError("", ex.Message);
                model.ContentPartialViewName = "FormAttributeConditions/EditableRuleCondition";
                return await JsonNotSucceedCreatePartial(model);
            }

            return Json(new { success = true });
        }

        /// <summary>
        /// Gets the Edit Condition page
        /// </summary>
        /// <param name="id">Id of Condition to edit</param>
        /// <returns></returns>
        public async Task<IActionResult> Edit(Guid id)
        {
            // The stored ConditionType picks the view model, and each view model is built from the
            // loaded DTO.
            var item = await apiContext.IssueCommentTemplateConditionClient.GetAsync(id);

            BaseConditionParamsVM vm = null;
            // An unknown ConditionType leaves vm null, so the assignment after the switch throws
            // NullReferenceException.
            switch (item.ConditionType)
            {
                case (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCategory:
                    vm = new IssueCategoryConditionParamsVM(item);
                    ((IssueCategoryConditionParamsVM)vm).Categories = await GetIssueCategories();
                    break;
                case (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueStatus:
                    vm = new IssueStatusConditionParamsVM(item);
                    break;
                case (int)Pelbefen.Shared.Helpdesk.RuleConditionType.UserFromConditionalGroup:
                    vm = new UserFromConditionalGroupConditionParamsVM(item);
                    break;
            }

            vm.ContentPartialViewName = "FormAttributeConditions/EditableRuleCondition";

            return PartialView(vm);
        }

        /// <summary>
        /// Updates a Condition
        /// </summary>
        /// <param name="model">Condition to update</param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> Edit(BaseConditionParamsVM model)
        {
            if (!ModelState.IsValid)
            {
                if (model.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCategory)
                {
                    ((IssueCategoryConditionParamsVM)model).Categories = await GetIssueCategories();
                }
                model.ContentPartialViewName = "FormAttributeConditions/EditableRuleCondition";
                return await JsonNotSucceedEditPartial(model);
            }
            try
            {
                // The three branches produce different update commands, held through their common
                // UpdateCommand type.
                UpdateCommand command = null;
                ApiResponse<IssueCommentTemplateConditionDto> updateResult = null;
                if (model.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCategory)
                {
                    command = ((IssueCategoryConditionParamsVM)model).GetUpdateIssueCommentTemplateConditionCommand();
                }
                else if (model.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueStatus)
                {
                    command = ((IssueStatusConditionParamsVM)model).GetUpdateIssueCommentTemplateConditionCommand();
                }
                else if (model.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.UserFromConditionalGroup)
                {
                    command = ((UserFromConditionalGroupConditionParamsVM)model).GetUpdateIssueCommentTemplateConditionCommand();
                }

                // A null model.Id throws InvalidOperationException here, which the catch block
                // reports as a form error.
                updateResult = await apiContext.IssueCommentTemplateConditionClient.UpdateAsync(command, model.Id!.Value);

                // Updates expect 200 OK. Any other status is handled through ApplyModelErrors, as
                // in Create.
                if (updateResult.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    ApplyModelErrors(updateResult);
                    if (!ModelState.IsValid)
                    {
                        model.ContentPartialViewName = "FormAttributeConditions/EditableRuleCondition";
                        return await JsonNotSucceedEditPartial(model);
                    }
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                model.ContentPartialViewName = "FormAttributeConditions/EditableRuleCondition";
                return await JsonNotSucceedEditPartial(model);
            }
            return Json(new { success = true });
        }

        /// <summary>
        /// Removes an Condition
        /// </summary>
        /// <param name="id">Id of Condition</param>
        /// <returns></returns>
        public async Task<IActionResult> Remove(Guid id)
        {
            var res = await apiContext.IssueCommentTemplateConditionClient.RemoveAsync(id);
            // Any status other than 204 NoContent becomes a bare 400 with no detail.
            if (res != System.Net.HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }

        /// <summary>
        /// Fetches every issue category, maps them to IssueCategoryVM with AutoMapper and converts
        /// them into Kendo dropdown-tree items. Cast throws InvalidCastException if any mapped item
        /// does not implement IDropDownTreeItemModel.
        /// </summary>
        private async Task<List<Kendo.Mvc.UI.DropDownTreeItemModel>> GetIssueCategories()
        {
            var categoriesResult = await apiContext.IssueCategories.GetAllAsync();
            var mappedCategories = mapper.Map<List<IssueCategoryVM>>(categoriesResult);

            var converter = new DropDownTreeItemModelConverter();
            return converter.Convert(mappedCategories.Cast<IDropDownTreeItemModel>().ToList());
        }
    }
}
