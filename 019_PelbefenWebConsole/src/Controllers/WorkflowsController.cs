using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Shared.Workflow;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCategory;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.Console.Models.HelpDesk.RuleCondition;
using Pelbefen.Web.Console.Models.HelpDesk.RuleDefinition;
using Pelbefen.Web.Console.Models.HelpDesk.Workflow;
using Pelbefen.Web.Console.Models.UserManagement.UserGroupCondition;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Dictionary;
using Pelbefen.Web.DTO.Settings.Dictionary.Commands;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// The class-level AuthorizePolice attribute attaches the full-workflow-access permission code
    /// to the whole controller; individual actions below add their own attributes on top of it.
    /// </summary>
    [AuthorizePolice(PermissionCode.FullAccessToWorkflows)]
    public class WorkflowsController : BaseHorizonController
    {
        /// <summary>
        /// Resolves workflow-specific texts: the success notifications after create and edit, and
        /// the localizer handed to the condition type selector view model.
        /// </summary>
        private IStringLocalizer<WorkflowsController> localizer;
        /// <summary>
        /// Uses the RuleConditionsController resources so condition type display names match the
        /// ones shown on the rule condition screens; both SelectConditionType and
        /// GetConditionTypeTranslatedNameByConditionId pass it to RuleConditionTypeVM.
        /// </summary>
        private IStringLocalizer<RuleConditionsController> ruleConditionLocalizer;

        /// <summary>
        /// Supplies localization settings whose UserAvalaibleLanguages list is passed to every
        /// WorkflowNodeVM factory call, so node editors get one translation slot per available
        /// language.
        /// </summary>
        private readonly Services.TranslationService translationService;

        /// <summary>
        /// apiContext, the notification service and the mapper go to the base controller, which
        /// exposes apiContext and mapper to the actions here; the two localizers and the
        /// translation service stay in this class.
        /// </summary>
        public WorkflowsController(ApiContext _apiContext, IStringLocalizer<WorkflowsController> localizer, IStringLocalizer<RuleConditionsController> ruleConditionLocalizer, Services.NotificationService notificationService, Services.TranslationService translationService, IMapper mapper) : base(_apiContext, notificationService, mapper)
        {
            this.localizer = localizer;
            this.ruleConditionLocalizer = ruleConditionLocalizer;
            this.translationService = translationService;
        }

        /// <summary>
        /// Renders the workflow grid page. InitializedGridReport must run first, because it fills
        /// the grid model, using the saved view definition when viewDefinitionId is given, before
        /// GridResult renders that same instance.
        /// </summary>
        public async Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            var model = new WorkflowGridVM();


            await InitializedGridReport(model, viewDefinitionId);

            return await GridResult(model, viewDefinitionId);
        }

        /// <summary>
        /// Data source for the grid's remote reads. The current HttpRequest, not the bound
        /// DataSourceRequest, is what gets passed to GetAllAsync, so the query string the grid
        /// sends is what travels to the API.
        /// </summary>
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            var items = await apiContext.WorkflowClient.GetAllAsync(Request);

            // Wraps each returned DTO in a WorkflowVM and keeps the server's order, so sorting
            // applied by the API is preserved in the grid.
            var result = new List<Models.HelpDesk.Workflow.WorkflowVM>(); items.Content.ForEach(x => { result.Add(new Models.HelpDesk.Workflow.WorkflowVM(x)); });


            // Total comes from the server's paging metadata, not from the page size: a page of 20
            // rows out of 135 workflows reports Total 135, which lets the pager show every page.
            return Json(new DataSourceResult
            {
                Data = result,
                Total = items.Metadata.Paging.Total
            });
        }

        /// <summary>
        /// Returns every workflow node with its related objects, converted through
        /// WorkflowNodeVM.CreateFromDto with the user-available languages. The list is returned
        /// directly and serialized by MVC rather than wrapped in a DataSourceResult.
        /// </summary>
        public async Task<List<WorkflowNodeVM>> GetAllWithWorkflowNods()
        {
            var workflowNodeDTOs = await apiContext.WorkflowClient.AllNodesWithObjects();
            var localizationDto = await translationService.GetLocalizationSettings();

            List<WorkflowNodeVM> result = new List<WorkflowNodeVM>();
            foreach (var workflowNodeDto in workflowNodeDTOs.Content)
            {
                // CreateFromDto chooses the concrete node view model from the DTO, so the list can
                // mix node kinds.
                result.Add(WorkflowNodeVM.CreateFromDto(workflowNodeDto, localizationDto.UserAvalaibleLanguages));
            }

            return result;
        }

        /// <summary>
        /// Same conversion as GetAllWithWorkflowNods; only the AllNodesWithObjects call differs,
        /// passing a null first argument and two true flags. The name of the method ties that
        /// variant to stages.
        /// </summary>
        public async Task<List<WorkflowNodeVM>> GetAllStagesWithWorkflowNods()
        {
            var workflowNodeDTOs = await apiContext.WorkflowClient.AllNodesWithObjects(null, true, true);
            var localizationDto = await translationService.GetLocalizationSettings();

            List<WorkflowNodeVM> result = new List<WorkflowNodeVM>();
            foreach (var workflowNodeDto in workflowNodeDTOs.Content)
            {
                result.Add(WorkflowNodeVM.CreateFromDto(workflowNodeDto, localizationDto.UserAvalaibleLanguages));
            }

            return result;
        }

        /// <summary>
        /// Grid data source for workflow conditions. As with All, the raw HttpRequest carries the
        /// grid's paging and filter query, and Total is the server-side count rather than the
        /// number of rows returned.
        /// </summary>
        public async Task<JsonResult> AllConditions([DataSourceRequest] DataSourceRequest request)
        {
            var items = await apiContext.WorkflowClient.AllConditions(this.Request);

            var result = new List<Models.HelpDesk.Workflow.WorkflowConditionVM>(); items.Content.ForEach(x => { result.Add(new Models.HelpDesk.Workflow.WorkflowConditionVM(x)); });


            return Json(new DataSourceResult
            {
                Data = result,
                Total = items.Metadata.Paging.Total
            });
        }

        /// <summary>
        /// Dropdown feed for conditions. It loads every condition with no server filter and, when
        /// conditionKind is given, filters in memory by comparing the stored integer with the enum
        /// cast to int. With conditionKind null the full list is returned; with StartingCondition
        /// only rows whose ConditionKind equals that enum's integer value remain.
        /// </summary>
        public async Task<IActionResult> AllConditionsJson(Guid? id, ConditionKind? conditionKind)
        {
            var items = (await apiContext.WorkflowClient.AllConditions());

            var result = items.Content;
            if (conditionKind != null)
            {
                result = result.Where(x => x.ConditionKind == (int)conditionKind).ToList();
            }
            // Projects to Id, Name and a constant Disabled false, the shape the dropdown widget
            // binds to; no condition is ever marked disabled here.
            var r = result.Select(c => new { Id = c.Id, Name = c.Name, Disabled = false });

            return Json(r.ToList());
        }

        /// <summary>
        /// Unlike AllConditionsJson, filtering happens in the API call itself: the workflow id and
        /// the starting-condition kind are both sent as query arguments. A null id is passed
        /// through as a null workflowId.
        /// </summary>
        public async Task<IActionResult> AllStartConditionsJson(Guid? id)
        {
            var items = (await apiContext.WorkflowClient.AllConditions(workflowId: id, conditionKind: (int)ConditionKind.StartingCondition));

            var result = items.Content;
            var r = result.Select(c => new { Id = c.Id, Name = c.Name, Disabled = false });

            return Json(r.ToList());
        }

        /// <summary>
        /// Returns the actions of one stage of one workflow for a grid. Besides the controller-wide
        /// permission, this action carries AllowAnonymous and the permission code for editing stage
        /// actions.
        /// </summary>
        [AllowAnonymous]
        [AuthorizePolice(PermissionCode.PossibilityToEditIssueWorkflowStageAction)]
        public async Task<JsonResult> GetAllActionsForStage(Guid workflowId, Guid stageId)
        {
            var items = await apiContext.WorkflowClient.AllStageActions(workflowId, stageId, true);
            var actions = items.Content.Select(x => new WorkflowStageActionVM(x));
            // The API does no paging here, so Total is simply the number of actions returned.
            // Count() enumerates the Select projection once, and JSON serialization enumerates it
            // again.
            var dataSource = new DataSourceResult { Data = actions, Total = actions.Count() };

            return Json(dataSource);
        }

        /// <summary>
        /// Returns every stage action across workflows, sorted by Name for display; Total counts
        /// the same unsorted sequence, so it matches the number of sorted rows.
        /// </summary>
        public async Task<JsonResult> GetAllActions()
        {
            var items = await apiContext.WorkflowClient.AllStageActions();
            var actions = items.Content.Select(x => new WorkflowStageActionVM(x));
            var dataSource = new DataSourceResult { Data = actions.OrderBy(x=>x.Name) , Total = actions.Count() };

            return Json(dataSource);
        }

        /// <summary>
        /// Same shape as GetAllActions but sourced from AllNotAutomaticStageActions, so the list
        /// holds only what that endpoint returns, again sorted by Name.
        /// </summary>
        public async Task<JsonResult> GetAllNotAutomaticActions()
        {
            var items = await apiContext.WorkflowClient.AllNotAutomaticStageActions();
            var actions = items.Content.Select(x => new WorkflowStageActionVM(x));
            var dataSource = new DataSourceResult { Data = actions.OrderBy(x=>x.Name), Total = actions.Count() };

            return Json(dataSource);
        }

        /// <summary>
        /// Opens the create dialog with an empty WorkflowVM; the view model's own defaults decide
        /// the initial form values.
        /// </summary>
        public IActionResult Create()
        {
            return PartialView(new WorkflowVM());
        }

        /// <summary>
        /// Handles the create dialog post. It copies the form fields into a CreateWorkflowCommand,
        /// sends it, and reports success or re-renders the partial with errors.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> Create(WorkflowVM model)
        {
            if (!ModelState.IsValid)
                return await JsonNotSucceedCreatePartial(model);

            try
            {
                var createCommand = new CreateWorkflowCommand();
                createCommand.Name = model.Name;
                createCommand.Description = model.Description;
                createCommand.IsActive = model.IsActive;
                createCommand.IsIssueServiceByWorkflowStageActions = model.IsIssueServiceByWorkflowStageActions;
                // Parameters are converted from their view model into the DTO the command expects,
                // the same conversion Edit and ToggleActive use.
                createCommand.Parameters = model.Parameters.GetDto();
                // The widget exclusion list is only kept when stage actions drive issue service.
                // With that option off it is replaced by an empty list, so exclusions chosen in
                // the form and then left behind by unticking the option are not saved.
                if(!createCommand.IsIssueServiceByWorkflowStageActions)
                {
                    createCommand.Parameters.WidgetsExcludedFromStageActionDisabling = new List<IssuePanelType>();
                }
                var response = await apiContext.WorkflowClient.CreateAsync(createCommand);
                // Only 201 Created counts as success. Any other status is converted into
                // ModelState errors; if ApplyModelErrors adds none, execution continues to the
                // success notification below.
                if (response.StatusCode != System.Net.HttpStatusCode.Created)
                {
                    ApplyModelErrors(response);
                    if (!ModelState.IsValid)
                        return await JsonNotSucceedCreatePartial(model);
                }
            }
            catch (Exception ex)
            {
                // The exception message is added under the empty key, making it a form-level error
                // rather than one attached to a field.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedCreatePartial(model);
            }
            // The resource text keeps a literal {0} that is filled with string.Replace rather than
            // string.Format, so braces in the workflow name cannot break formatting. For example,
            // a workflow named Triage turns "Added new workflow named {0}..." into "Added new
            // workflow named Triage...".
            await Notify(localizer["Added new workflow named {0}..."].Value.Replace("{0}", model.Name));
            return Json(new { success = true });
        }

        /// <summary>
        /// Loads the workflow by id and wraps it in WorkflowVM for the edit dialog.
        /// </summary>
        public async Task<IActionResult> Edit(Guid id)
        {
            var item = await apiContext.WorkflowClient.GetAsync(id);
            var itemVM = new WorkflowVM(item);
            return PartialView(itemVM);
        }

        /// <summary>
        /// Handles the edit dialog post. Compared with Create it also sends Layout, leaves the
        /// widget exclusion list as posted even when stage actions are off, and counts 200 OK as
        /// success.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> Edit(WorkflowVM model)
        {
            if (!ModelState.IsValid)
                return await JsonNotSucceedEditPartial(model);

            try
            {
                var command = new UpdateWorkflowCommand();
                command.Name = model.Name;
                command.Description = model.Description;
                command.Layout = model.Layout;
                command.IsActive = model.IsActive;
                command.IsIssueServiceByWorkflowStageActions = model.IsIssueServiceByWorkflowStageActions;
                command.Parameters = model.Parameters.GetDto();



                // model.Id.Value throws InvalidOperationException when the form carries no id; the
                // catch below turns that into a form-level error.
                var response = await apiContext.WorkflowClient.UpdateAsync(command, model.Id.Value);
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    ApplyModelErrors(response);
                    if (!ModelState.IsValid)
                        return await JsonNotSucceedEditPartial(model);
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedEditPartial(model);
            }
            await Notify(localizer["Updated workflow named {0}..."].Value.Replace("{0}", model.Name));
            return Json(new { success = true });
        }

        /// <summary>
        /// Bulk activate or deactivate from a JSON body. RuleDefinitionGroupToggleVM is reused:
        /// Selected holds the workflow ids and Flag is the new IsActive value.
        /// </summary>
        [HttpPost]
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<IActionResult> ToggleActive([FromBody]RuleDefinitionGroupToggleVM model)
        {
            if (!ModelState.IsValid)
                return BadRequest(ModelState.ValidationState);

            try
            {
                // Each workflow is read again and a full update command is rebuilt from the stored
                // values, so only IsActive changes; the update endpoint takes the whole record,
                // and sending only the flag would overwrite the other fields.
                foreach (var workflowId in model.Selected)
                {
                    var item = await apiContext.WorkflowClient.GetAsync(workflowId);
                    // Ids whose lookup returns null are skipped without any error.
                    if (item != null)
                    {
                        var command = new UpdateWorkflowCommand();
                        command.Name = item.Name;
                        command.Description = item.Description;
                        command.Layout = item.Layout;
                        command.IsActive = model.Flag;
                        command.IsIssueServiceByWorkflowStageActions = item.IsIssueServiceByWorkflowStageActions;
                        // Parameters are stored as a JSON string. A null string is replaced with
                        // an empty one, Newtonsoft returns null for empty input, and the ?? then
                        // falls back to default WorkflowParameters, so a workflow without
                        // parameters is saved with defaults.
                        var d = JsonConvert.DeserializeObject<WorkflowParameters>(item.Parameters ?? "") ?? new WorkflowParameters();
                        // Going through WorkflowParametersVM reuses the same GetDto conversion as
                        // the edit form, so the command receives parameters in the same form
                        // either way.
                        command.Parameters = new WorkflowParametersVM(d).GetDto();

                        // Updates are sent one by one and not as a batch. When one fails with
                        // model errors the loop stops and BadRequest is returned, while workflows
                        // updated earlier in the loop keep their new state.
                        var response = await apiContext.WorkflowClient.UpdateAsync(command, workflowId);
                        if (response.StatusCode != System.Net.HttpStatusCode.OK)
                        {
                            ApplyModelErrors(response);
                            if (!ModelState.IsValid)
                                return BadRequest();
                        }
                    }
                }
                // Reached once every selected id has been processed or skipped.
                return JsonSucced();
            }
            catch (Exception ex)
            {
                // Errors are returned as the ModelState validation state in the 400 body, whereas
                // the in-loop failure above returns an empty BadRequest.
                ModelState.AddModelError("", ex.Message);
                return BadRequest(ModelState.ValidationState);
            }
        }

        /// <summary>
        /// Opens the condition type picker, passing the module, the optional business object, the
        /// picker's view path and the workflow localizer into the selector view model.
        /// </summary>
        public IActionResult SelectConditionType(MHModule module, int? businessObject)
        {
            return PartialView(new SelectRuleConditionTypeVM(localizer, module, businessObject, "RuleConditions/SelectConditionType", true));
        }

        /// <summary>
        /// Returns the chosen type id together with its localized display name. The id is a
        /// RuleConditionType value, the same numbering that CreateCondition's conditionTypeId
        /// switches on.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> SelectConditionType(SelectRuleConditionTypeVM model)
        {
            // A fresh selector view model is built from the posted Module and BusinessObject
            // instead of re-rendering the posted model itself.
            if (!ModelState.IsValid)
                return await JsonNotSucceedPartial("SelectConditionType", new SelectRuleConditionTypeVM(localizer, model.Module, model.BusinessObject, "RuleConditions/SelectConditionType", true));

            // The display name comes from the rule condition resources, so it matches the names
            // used on the rule condition screens.
            var ct = new RuleConditionTypeVM((RuleConditionType)model.SelectedConditionTypeId, ruleConditionLocalizer);
            return Json(new { success = true, selectedConditionTypeId = model.SelectedConditionTypeId, selectedConditionTypeDisplayName = ct.DisplayName });
        }

        /// <summary>
        /// Opens the editor for a new condition of the given type. The switch maps each
        /// RuleConditionType value to its parameter view model; the kind defaults to a starting
        /// condition when the caller does not give one.
        /// </summary>
        public async Task<IActionResult> CreateCondition(int conditionTypeId, Guid workflowId, ConditionKind conditionKind = ConditionKind.StartingCondition)
        {
            BaseConditionParamsVM vm = null;

            switch (conditionTypeId)
            {
                // The category condition is the only type that needs server data before rendering:
                // the issue category tree for its dropdown.
                case (int)RuleConditionType.IssueCategory:
                    vm = new IssueCategoryConditionParamsVM();
                    ((IssueCategoryConditionParamsVM)vm).Categories = await GetIssueCategories();
                    break;
                case (int)RuleConditionType.IssueStatus:
                    vm = new IssueStatusConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueStatusOfRelatedIssues:
                    vm = new IssueStatusOfRelatedIssuesConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueStatusLastChangeDateDifference:
                    vm = new IssueStatusLastChangedDateDifferenceParamsVM();
                    break;
                case (int)RuleConditionType.IssueImpact:
                    vm = new IssueImpactConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssuePriority:
                    vm = new IssuePriorityConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueUrgency:
                    vm = new IssueUrgencyConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueSubject:
                    vm = new IssueSubjectConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueDescription:
                    vm = new IssueDescriptionConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueAuthor:
                    vm = new IssueAuthorConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueReporter:
                    vm = new IssueReporterConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueReporterOrganization:
                    vm = new IssueReporterOrganizationConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueReporterParams:
                    vm = new IssueReporterParamsParamsVM();
                    break;
                case (int)RuleConditionType.IssueAuthorParams:
                    vm = new IssueAuthorParamsParamsVM();
                    break;
                case (int)RuleConditionType.IssueAssignee:
                    vm = new IssueAssigneeConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueSLARemainingTime:
                    vm = new SLARemainingTimeConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueSLARemainingTimePercentage:
                    vm = new SLARemainingTimePercentageConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueServiceCompany:
                    vm = new IssueServiceCompanyConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueType:
                    vm = new IssueTypeConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueCommunicationChannel:
                    vm = new CommunicationChannelConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueMailBoxConfiguration:
                    vm = new IssueMailBoxConfigurationConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueLastComment:
                    vm = new IssueLastCommentParamsVM();
                    break;
                case (int)RuleConditionType.IssueCustomBitAttribute:
                    vm = new BooleanConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueCustomDictionaryAttribute:
                    vm = new DictionaryConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueRelationCustomDictionaryAttribute:
                    vm = new IssueRelationCustomDictionaryAttributeParamsVM();
                    break;
                case (int)RuleConditionType.IssueDateDifference:
                    vm = new IssueDateDifferenceParamsVM();
                    break;
                case (int)RuleConditionType.IssueAssigneeGroup:
                    vm = new IssueAssigneeGroupConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueCreateType:
                    vm = new IssueCreateTypeConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueCostCenter:
                    vm = new IssueCostCenterConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueAssigneeIsLoggedUser:
                    vm = new IssueAssigneeIsLoggedUserConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueLastCommentIsInternalEntry:
                    vm = new IssueLastCommentIsInternalEntryConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueAssetType:
                    vm = new IssueAssetTypeConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueCIType:
                    vm = new IssueCITypeConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueAsset:
                    vm = new IssueAssetConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueRelatedConfigurationItems:
                    vm = new IssueRelatedConfigurationItemsParamsVM();
                    break;
                case (int)RuleConditionType.IssueCustomNumericAttribute:
                    vm = new NumericConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueExistsDocumentToPersonRelation:
                    vm = new ExistsDocumentToPersonRelationParamsVM();
                    break;
                case (int)RuleConditionType.IssueHasRelatedIssue:
                    vm = new IssueHasRelatedIssueConditionParamsVM();
                    break;
                case (int)RuleConditionType.JiraIssuePriority:
                    vm = new JiraIssuePriorityConditionParamsVM();
                    break;
                case (int)RuleConditionType.JiraIssueStatus:
                    vm = new JiraIssueStatusConditionParamsVM();
                    break;
                case (int)RuleConditionType.JiraIssueProject:
                    vm = new JiraIssueProjectConditionParamsVM();
                    break;
                case (int)RuleConditionType.UserGroupExistsWithMembers:
                    vm = new UserGroupExistsWithMembersConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueCreatedDate:
                    vm = new IssueCreatedDateParamsVM();
                    break;
                case (int)RuleConditionType.IssuePersonHasAnySubordinates:
                    vm = new IssuePersonHasAnySubordinatesParamsVM();
                    break;
                case (int)RuleConditionType.IssueAttributeValueExistsInContext:
                    vm = new IssueAttributeValueExistsInContextConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueHttpRequestHistoryStatusCode:
                    vm = new IssueHttpRequestHistoryStatusCodeConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueAllTaskTemplatesDone:
                    vm = new IssueAllTaskTemplatesDoneConditionParamsVM();
                    break;
            }

            // The fields every condition type shares are set after the switch, whatever concrete
            // type was created.
            vm.ConditionKind = conditionKind;
            vm.WorkflowId = workflowId;
            // Points the shared condition layout at the workflow-specific content partial; the
            // POST and edit actions set the same name again before any re-render, because this
            // value is not expected back from the form.
            vm.ContentPartialViewName = "Workflows/EditableWorkflowCondition";

            return PartialView(vm);
        }

        /// <summary>
        /// Large form limits because some condition parameters can be big: up to 40,000,000 bytes
        /// for the multipart body and for any single value, and up to 10,000 form values.
        /// DisableRequestSizeLimit lifts the server's overall body size cap for this action.
        /// </summary>
        [HttpPost]
        [DisableRequestSizeLimit]
        [RequestFormLimits(MultipartBodyLengthLimit = 40000000, ValueLengthLimit = 40000000, ValueCountLimit = 10000)]
        public async Task<IActionResult> CreateCondition(BaseConditionParamsVM model)
        {
            // On validation failure the category tree is reloaded, because only the selection is
            // posted back and not the list of options, and the content partial name is restored
            // before re-rendering.
            if (!ModelState.IsValid)
            {
                if (model.ConditionType == (int)RuleConditionType.IssueCategory)
                {
                    ((IssueCategoryConditionParamsVM)model).Categories = await GetIssueCategories();
                }
                model.ContentPartialViewName = "Workflows/EditableWorkflowCondition";
                return await JsonNotSucceedPartial("CreateCondition", model);
            }

            try
            {
                // Each branch casts the posted model to the parameter view model that matches
                // ConditionType and asks it for a create command. If the runtime type does not
                // match ConditionType the cast throws InvalidCastException, which the catch below
                // reports as a form error.
                CreateConditionCommand cmd = null;
                if (model.ConditionType == (int)RuleConditionType.IssueCategory)
                {
                    cmd = ((IssueCategoryConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueStatus)
                {
                    cmd = ((IssueStatusConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueStatusOfRelatedIssues)
                {
                    cmd = ((IssueStatusOfRelatedIssuesConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueStatusLastChangeDateDifference)
                {
                    cmd = ((IssueStatusLastChangedDateDifferenceParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueImpact)
                {
                    cmd = ((IssueImpactConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssuePriority)
                {
                    cmd = ((IssuePriorityConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueUrgency)
                {
                    cmd = ((IssueUrgencyConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueSubject)
                {
                    cmd = ((IssueSubjectConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueDescription)
                {
                    cmd = ((IssueDescriptionConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAuthor)
                {
                    cmd = ((IssueAuthorConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueReporter)
                {
                    cmd = ((IssueReporterConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueReporterOrganization)
                {
                    cmd = ((IssueReporterOrganizationConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueReporterParams)
                {
                    cmd = ((IssueReporterParamsParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAuthorParams)
                {
                    cmd = ((IssueAuthorParamsParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAssignee)
                {
                    cmd = ((IssueAssigneeConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueSLARemainingTime)
                {
                    cmd = ((SLARemainingTimeConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                } 
                else if (model.ConditionType == (int)RuleConditionType.IssueSLARemainingTimePercentage)
                {
                    cmd = ((SLARemainingTimePercentageConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueServiceCompany)
                {
                    cmd = ((IssueServiceCompanyConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueType)
                {
                    cmd = ((IssueTypeConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCommunicationChannel)
                {
                    cmd = ((CommunicationChannelConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueMailBoxConfiguration)
                {
                    cmd = ((IssueMailBoxConfigurationConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueLastComment)
                {
                    cmd = ((IssueLastCommentParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCustomBitAttribute)
                {
                    cmd = ((BooleanConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCustomDictionaryAttribute)
                {
                    cmd = ((DictionaryConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueRelationCustomDictionaryAttribute)
                {
                    cmd = ((IssueRelationCustomDictionaryAttributeParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueDateDifference)
                {
                    cmd = ((IssueDateDifferenceParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAssigneeGroup)
                {
                    cmd = ((IssueAssigneeGroupConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCreateType)
                {
                    cmd = ((IssueCreateTypeConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCostCenter)
                {
                    cmd = ((IssueCostCenterConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAssigneeIsLoggedUser)
                {
                    cmd = ((IssueAssigneeIsLoggedUserConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueLastCommentIsInternalEntry)
                {
                    cmd = ((IssueLastCommentIsInternalEntryConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAssetType)
                {
                    cmd = ((IssueAssetTypeConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCIType)
                {
                    cmd = ((IssueCITypeConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAsset)
                {
                    cmd = ((IssueAssetConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueRelatedConfigurationItems)
                {
                    cmd = ((IssueRelatedConfigurationItemsParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCustomNumericAttribute)
                {
                    cmd = ((NumericConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueExistsDocumentToPersonRelation)
                {
                    cmd = ((ExistsDocumentToPersonRelationParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueHasRelatedIssue)
                {
                    cmd = ((IssueHasRelatedIssueConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.JiraIssuePriority)
                {
                    cmd = ((JiraIssuePriorityConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.JiraIssueStatus)
                {
                    cmd = ((JiraIssueStatusConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.JiraIssueProject)
                {
                    cmd = ((JiraIssueProjectConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.UserGroupExistsWithMembers)
                {
                    cmd = ((UserGroupExistsWithMembersConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCreatedDate)
                {
                    cmd = ((IssueCreatedDateParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssuePersonHasAnySubordinates)
                {
                    cmd = ((IssuePersonHasAnySubordinatesParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAttributeValueExistsInContext)
                {
                    cmd = ((IssueAttributeValueExistsInContextConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueHttpRequestHistoryStatusCode)
                {
                    cmd = ((IssueHttpRequestHistoryStatusCodeConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAllTaskTemplatesDone)
                {
                    cmd = ((IssueAllTaskTemplatesDoneConditionParamsVM)model).GetCreateWorkflowConditionCommand();
                }

                // The shared fields are copied after the type-specific command is built, so these
                // values from the base model take precedence over anything the type-specific
                // builder set for the same properties.
                cmd.Name = model.Name;
                cmd.Operator = model.Operator;
                cmd.ConditionKind = model.ConditionKind;
                cmd.PendingForExpectedResult = model.PendingForExpectedResult;
                cmd.ExpectedResult = model.ExpectedResult;
                cmd.PeriodicCheckEnabled = model.PeriodicCheckEnabled;

                // Creation counts as successful only with 201 Created; the new id is returned so
                // the calling page can reference the condition it just made.
                var response = await apiContext.WorkflowClient.CreateCondition(cmd);
                if (response.StatusCode != System.Net.HttpStatusCode.Created)
                {
                    // A non-Created status that yields no model errors falls out of the try block
                    // and ends at the plain success response at the end, without a createdId.
                    ApplyModelErrors(response);
                    if (!ModelState.IsValid)
                        return await JsonNotSucceedPartial("CreateCondition", model);
                }
                else
                {
                    return Json(new { success = true, createdId = response.Content.Id });
                }

            }
            catch (Exception ex)
            {
                // Every re-render path refills the category tree, because the view needs it and
                // the post does not carry it.
                if (model.ConditionType == (int)RuleConditionType.IssueCategory)
                {
                    ((IssueCategoryConditionParamsVM)model).Categories = await GetIssueCategories();
                }

                ModelState.AddModelError("", ex.Message);
                model.ContentPartialViewName = "Workflows/EditableWorkflowCondition";
                return await JsonNotSucceedPartial("CreateCondition", model);
            }

            // Only reached when the API returned a status other than Created but ApplyModelErrors
            // added nothing; the response then reports success without createdId.
            return Json(new { success = true });
        }

        /// <summary>
        /// Opens the editor for an existing condition. The stored DTO is passed to the constructor
        /// of the matching parameter view model; the category and the two dictionary types also
        /// need extra lookups.
        /// </summary>
        public async Task<IActionResult> EditCondition(Guid id)
        {
            var response = await apiContext.WorkflowClient.GetCondition(id);

            var condition = response.Content;
            BaseConditionParamsVM vm = null;
            if (condition.ConditionType == (int)RuleConditionType.IssueCategory)
            {
                vm = new IssueCategoryConditionParamsVM(condition);
                ((IssueCategoryConditionParamsVM)vm).Categories = await GetIssueCategories();
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueStatus)
            {
                vm = new IssueStatusConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueStatusOfRelatedIssues)
            {
                vm = new IssueStatusOfRelatedIssuesConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueStatusLastChangeDateDifference)
            {
                vm = new IssueStatusLastChangedDateDifferenceParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueImpact)
            {
                vm = new IssueImpactConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssuePriority)
            {
                vm = new IssuePriorityConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueUrgency)
            {
                vm = new IssueUrgencyConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueSubject)
            {
                vm = new IssueSubjectConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueDescription)
            {
                vm = new IssueDescriptionConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueAuthor)
            {
                vm = new IssueAuthorConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueReporter)
            {
                vm = new IssueReporterConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueReporterOrganization)
            {
                vm = new IssueReporterOrganizationConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueReporterParams)
            {
                vm = new IssueReporterParamsParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueAssignee)
            {
                vm = new IssueAssigneeConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueSLARemainingTime)
            {
                vm = new SLARemainingTimeConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueSLARemainingTimePercentage)
            {
                vm = new SLARemainingTimePercentageConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueServiceCompany)
            {
                vm = new IssueServiceCompanyConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueType)
            {
                vm = new IssueTypeConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueCommunicationChannel)
            {
                vm = new CommunicationChannelConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueMailBoxConfiguration)
            {
                vm = new IssueMailBoxConfigurationConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueLastComment)
            {
                vm = new IssueLastCommentParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueCustomBitAttribute)
            {
                vm = new BooleanConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueCustomDictionaryAttribute)
            {
                // The stored condition keeps dictionary entries by their Value text, while the
                // editor's dropdown works with entry ids. The code finds the left-operand
                // attribute among all form attributes and, when it is a dictionary attribute,
                // turns each stored value into the matching entry Id string.
                vm = new DictionaryConditionParamsVM(condition);
                var attributes = (await apiContext.FormAttributeClient.WithAttributes().GetAllAsync());
                var attribute = attributes.FirstOrDefault(c => c.Attribute.Id == condition.LeftOperandAttributeId)?.Attribute;
                if (attribute != null && attribute.DataType == AttributeDataType.DictionaryValue)
                {
                    var dictionaryDefinition = await apiContext.CachedDictionaryDefinitions.GetAsync(attribute.DictionaryDefinitionId.Value);

                    ((DictionaryConditionParamsVM)vm).DictionaryValues = dictionaryDefinition.Values.Where(v => ((DictionaryConditionParamsVM)vm).DictionaryValues.Any(d => d == v.Value)).Select(c => c.Id.ToString()).ToList();
                }
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueRelationCustomDictionaryAttribute)
            {
                // Same value-to-id translation as the dictionary case above, but the attribute is
                // fetched directly by LeftOperandAttributeId from AttributeDefinitions; .Value
                // requires that id to be present on the stored condition.
                vm = new IssueRelationCustomDictionaryAttributeParamsVM(condition);
                var attribute = (await apiContext.AttributeDefinitions.GetAsync(condition.LeftOperandAttributeId.Value));
                if (attribute.DataType == AttributeDataType.DictionaryValue)
                {
                    // Definitions come through the cached dictionary client, so repeated edits of
                    // the same condition reuse the loaded definition.
                    var dictionaryDefinition = await apiContext.CachedDictionaryDefinitions.GetAsync(attribute.DictionaryDefinitionId.Value);

                    ((IssueRelationCustomDictionaryAttributeParamsVM)vm).DictionaryValues = dictionaryDefinition.Values.Where(v => ((IssueRelationCustomDictionaryAttributeParamsVM)vm).DictionaryValues.Any(d => d == v.Value)).Select(c => c.Id.ToString()).ToList();
                }
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueDateDifference)
            {
                vm = new IssueDateDifferenceParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueAssigneeGroup)
            {
                vm = new IssueAssigneeGroupConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueCreateType)
            {
                vm = new IssueCreateTypeConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueCostCenter)
            {
                vm = new IssueCostCenterConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueAssigneeIsLoggedUser)
            {
                vm = new IssueAssigneeIsLoggedUserConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueLastCommentIsInternalEntry)
            {
                vm = new IssueLastCommentIsInternalEntryConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueAssetType)
            {
                vm = new IssueAssetTypeConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueCIType)
            {
                vm = new IssueCITypeConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueAsset)
            {
                vm = new IssueAssetConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueRelatedConfigurationItems)
            {
                vm = new IssueRelatedConfigurationItemsParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueCustomNumericAttribute)
            {
                vm = new NumericConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueExistsDocumentToPersonRelation)
            {
                vm = new ExistsDocumentToPersonRelationParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueHasRelatedIssue)
            {
                vm = new IssueHasRelatedIssueConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.JiraIssuePriority)
            {
                vm = new JiraIssuePriorityConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.JiraIssueStatus)
            {
                vm = new JiraIssueStatusConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssuePersonHasAnySubordinates)
            {
                vm = new IssuePersonHasAnySubordinatesParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueAuthorParams)
            {
                vm = new IssueAuthorParamsParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.JiraIssueProject)
            {
                vm = new JiraIssueProjectConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.UserGroupExistsWithMembers)
            {
                vm = new UserGroupExistsWithMembersConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueCreatedDate)
            {
                vm = new IssueCreatedDateParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueAttributeValueExistsInContext)
            {
                vm = new IssueAttributeValueExistsInContextConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueHttpRequestHistoryStatusCode)
            {
                vm = new IssueHttpRequestHistoryStatusCodeConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueAllTaskTemplatesDone)
            {
                vm = new IssueAllTaskTemplatesDoneConditionParamsVM(condition);
            }
            
            // Content partial name is set after the chain so every branch renders inside the
            // workflow condition layout.
            vm.ContentPartialViewName = "Workflows/EditableWorkflowCondition";
            

            return PartialView(vm);
        }

        /// <summary>
        /// Handles the edit post with the same size limits and the same type dispatch as
        /// CreateCondition, but asks each parameter view model for an update command and counts 200
        /// OK as success.
        /// </summary>
        [HttpPost]
        [DisableRequestSizeLimit]
        [RequestFormLimits(MultipartBodyLengthLimit = 40000000, ValueLengthLimit = 40000000, ValueCountLimit = 10000)]
        public async Task<IActionResult> EditCondition(BaseConditionParamsVM model)
        {
            if (!ModelState.IsValid)
            {
                if (model.ConditionType == (int)RuleConditionType.IssueCategory)
                {
                    ((IssueCategoryConditionParamsVM)model).Categories = await GetIssueCategories();
                }
                model.ContentPartialViewName = "Workflows/EditableWorkflowCondition";
                return await JsonNotSucceedPartial("EditCondition", model);
            }

            try
            {
                // Each branch needs the posted model's runtime type to match ConditionType; a
                // mismatch throws inside the try and is reported as a form error.
                UpdateConditionCommand cmd = null;
                if (model.ConditionType == (int)RuleConditionType.IssueCategory)
                {
                    cmd = ((IssueCategoryConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueStatus)
                {
                    cmd = ((IssueStatusConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueStatusOfRelatedIssues)
                {
                    cmd = ((IssueStatusOfRelatedIssuesConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueStatusLastChangeDateDifference)
                {
                    cmd = ((IssueStatusLastChangedDateDifferenceParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueImpact)
                {
                    cmd = ((IssueImpactConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssuePriority)
                {
                    cmd = ((IssuePriorityConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueUrgency)
                {
                    cmd = ((IssueUrgencyConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueSubject)
                {
                    cmd = ((IssueSubjectConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueDescription)
                {
                    cmd = ((IssueDescriptionConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAuthor)
                {
                    cmd = ((IssueAuthorConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueReporter)
                {
                    cmd = ((IssueReporterConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueReporterOrganization)
                {
                    cmd = ((IssueReporterOrganizationConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueReporterParams)
                {
                    cmd = ((IssueReporterParamsParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAuthorParams)
                {
                    cmd = ((IssueAuthorParamsParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAssignee)
                {
                    cmd = ((IssueAssigneeConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueSLARemainingTime)
                {
                    cmd = ((SLARemainingTimeConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueSLARemainingTimePercentage)
                {
                    cmd = ((SLARemainingTimePercentageConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueServiceCompany)
                {
                    cmd = ((IssueServiceCompanyConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueType)
                {
                    cmd = ((IssueTypeConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCommunicationChannel)
                {
                    cmd = ((CommunicationChannelConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueMailBoxConfiguration)
                {
                    cmd = ((IssueMailBoxConfigurationConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueLastComment)
                {
                    cmd = ((IssueLastCommentParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCustomDictionaryAttribute)
                {
                    cmd = ((DictionaryConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueRelationCustomDictionaryAttribute)
                {
                    cmd = ((IssueRelationCustomDictionaryAttributeParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCustomBitAttribute)
                {
                    cmd = ((BooleanConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueDateDifference)
                {
                    cmd = ((IssueDateDifferenceParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAssigneeGroup)
                {
                    cmd = ((IssueAssigneeGroupConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCreateType)
                {
                    cmd = ((IssueCreateTypeConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCostCenter)
                {
                    cmd = ((IssueCostCenterConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAssigneeIsLoggedUser)
                {
                    cmd = ((IssueAssigneeIsLoggedUserConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueLastCommentIsInternalEntry)
                {
                    cmd = ((IssueLastCommentIsInternalEntryConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAssetType)
                {
                    cmd = ((IssueAssetTypeConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCIType)
                {
                    cmd = ((IssueCITypeConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAsset)
                {
                    cmd = ((IssueAssetConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueRelatedConfigurationItems)
                {
                    cmd = ((IssueRelatedConfigurationItemsParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCustomNumericAttribute)
                {
                    cmd = ((NumericConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueExistsDocumentToPersonRelation)
                {
                    cmd = ((ExistsDocumentToPersonRelationParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueHasRelatedIssue)
                {
                    cmd = ((IssueHasRelatedIssueConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.JiraIssuePriority)
                {
                    cmd = ((JiraIssuePriorityConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.JiraIssueStatus)
                {
                    cmd = ((JiraIssueStatusConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.JiraIssueProject)
                {
                    cmd = ((JiraIssueProjectConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.UserGroupExistsWithMembers)
                {
                    cmd = ((UserGroupExistsWithMembersConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCreatedDate)
                {
                    cmd = ((IssueCreatedDateParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssuePersonHasAnySubordinates)
                {
                    cmd = ((IssuePersonHasAnySubordinatesParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAttributeValueExistsInContext)
                {
                    cmd = ((IssueAttributeValueExistsInContextConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueHttpRequestHistoryStatusCode)
                {
                    cmd = ((IssueHttpRequestHistoryStatusCodeConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAllTaskTemplatesDone)
                {
                    cmd = ((IssueAllTaskTemplatesDoneConditionParamsVM)model).GetUpdateWorkflowConditionCommand();
                }


                // Unlike create, ConditionKind is not copied, so the kind is whatever the
                // type-specific update command carries. The id is set both on the command and in
                // the route argument; a missing id makes .Value throw, and the catch below handles
                // that.
                cmd.Id = model.Id.Value;
                cmd.Name = model.Name;
                cmd.Operator = model.Operator;
                cmd.PendingForExpectedResult = model.PendingForExpectedResult;
                cmd.ExpectedResult = model.ExpectedResult;
                cmd.PeriodicCheckEnabled = model.PeriodicCheckEnabled;
                var response = await apiContext.WorkflowClient.UpdateCondition(cmd, model.Id.Value);
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    ApplyModelErrors(response);
                    if (!ModelState.IsValid)
                    {
                        // The category tree is reloaded before re-rendering so the dropdown is not
                        // empty after a rejected update.
                        if (model.ConditionType == (int)RuleConditionType.IssueCategory)
                        {
                            ((IssueCategoryConditionParamsVM)model).Categories = await GetIssueCategories();
                        }
                        return await JsonNotSucceedPartial("EditCondition", model);
                    }
                }

            }
            catch (Exception ex)
            {
                if(model.ConditionType == (int)RuleConditionType.IssueCategory)
                {
                    ((IssueCategoryConditionParamsVM)model).Categories = await GetIssueCategories();
                }

                ModelState.AddModelError("", ex.Message);
                model.ContentPartialViewName = "Workflows/EditableWorkflowCondition";
                return await JsonNotSucceedPartial("EditCondition", model);
            }

            return Json(new { success = true });
        }

        /// <summary>
        /// Opens the diagram page for one workflow with its name and saved layout, plus an empty
        /// grid model for the start-conditions panel that the page fills through its own requests.
        /// </summary>
        public async Task<IActionResult> Path(Guid id)
        {
            var item = await apiContext.WorkflowClient.GetAsync(id);
            return View(new WorkflowPathVM {  WorkflowId = id,  WorkflowName=item.Name, WorkflowLayout = item.Layout, StartConditionsGrid = new WorkflowConditionGridVM() });
        }

        /// <summary>
        /// Builds the same view model as Path and renders the PathV2 view instead.
        /// </summary>
        public async Task<IActionResult> PathV2(Guid id)
        {
            var item = await apiContext.WorkflowClient.GetAsync(id);
            return View(new WorkflowPathVM { WorkflowId = id, WorkflowName = item.Name, WorkflowLayout = item.Layout, StartConditionsGrid = new WorkflowConditionGridVM() });
        }

        /// <summary>
        /// RemoveAsync returns only a status code; 204 No Content is the sole success, and any
        /// other status becomes a 400 with no body.
        /// </summary>
        public async Task<IActionResult> Remove(Guid id)
        {
            var response = await apiContext.WorkflowClient.RemoveAsync(id);

            if (response != System.Net.HttpStatusCode.NoContent)
                return BadRequest();

            return NoContent();
        }

        /// <summary>
        /// Same status contract as Remove, applied to a single condition.
        /// </summary>
        public async Task<IActionResult> RemoveCondition(Guid id)
        {
            var response = await apiContext.WorkflowClient.RemoveCondition(id);

            if (response != System.Net.HttpStatusCode.NoContent)
                return BadRequest();

            return NoContent();
        }

        /// <summary>
        /// Opens the dialog for a new diagram node. The concrete node view model is chosen from
        /// nodeType, and the optional x and y place the node where the user dropped it on the
        /// canvas.
        /// </summary>
        public async Task<IActionResult> CreateNode(Guid workflowId, WorkflowNodeType nodeType, Guid? parentNodeId = null, double? x = null, double? y = null)
        {
            var model = WorkflowNodeVM.CreateFromType(nodeType, (await translationService.GetLocalizationSettings()).UserAvalaibleLanguages);

            model.WorkflowId = workflowId;
            model.ParentNodeId = parentNodeId;
            model.X = x;
            model.Y = y;


            // Create default order index
            WorkflowNodeDto? parentNode = parentNodeId.HasValue ? (await apiContext.WorkflowClient.GetNodeWithObjects(parentNodeId.Value)).Content : null;

            // A new stage is appended after the existing ones: with order indexes 1, 2 and 5 it
            // gets 6. When the workflow has no stages, the view model's own default index is kept.
            if (model is WorkflowNodeStageVM modelStage)
            {
                var stages = (await apiContext.WorkflowClient.AllStages(workflowId)).Content;
                if (stages.Any())
                    modelStage.OrderIndex = stages.Max(x => x.OrderIndex) + 1;
            }
            else if(model is WorkflowNodeStageActionVM modelAction && parentNode is not null && parentNode?.StageId is Guid stageId)
            {
                // A new action gets the next index within its parent's stage, computed the same
                // way as for stages. This only happens when the parent node exists and carries a
                // StageId; otherwise the default index is kept.
                var actions = (await apiContext.WorkflowClient.AllStageActions(workflowId, stageId, true)).Content;
                if (actions.Any())
                    modelAction.OrderIndex = actions.Max(x => x.OrderIndex) + 1;
            }


            // Under a condition node the new node runs on the condition's switch and defaults to
            // the true branch.
            if (parentNode?.ConditionId != null)
            {
                model.RunOnSwitch = true;
                model.RunOnTrue = true;
            }

            // Under an approval node the new node runs on the approval check, again defaulting to
            // the true branch. If a parent had both ids, both pairs of flags would be set.
            if (parentNode?.ApprovalId != null)
            {
                model.RunOnCheck = true;
                model.RunOnTrue = true;
            }

            return PartialView(model);
        }

        [HttpPost]
        public async Task<IActionResult> CreateNode(WorkflowNodeVM model)
        {
            // RunOnTrue is dropped from validation so that a missing or unbound value, as for
            // nodes whose parent is neither a condition nor an approval, does not block the save.
            ModelState.Remove("RunOnTrue");

            if (!ModelState.IsValid)
                return await JsonNotSucceedPartial("CreateNode", model);

            try
            {
                // The node view model builds its own create command; 201 Created is the success
                // status here.
                var createCommand = model.GetCreateCommand();

                var response = await apiContext.WorkflowClient.CreateNode(createCommand);

                if (response.StatusCode != System.Net.HttpStatusCode.Created)
                {
                    ApplyModelErrors(response);

                    if (!ModelState.IsValid)
                        return await JsonNotSucceedPartial("CreateNode", model);
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedPartial("CreateNode", model);
            }
            return Json(new { success = true });
        }

        /// <summary>
        /// Loads the node with its related objects and rebuilds the typed node view model with the
        /// available translation languages.
        /// </summary>
        public async Task<IActionResult> EditNode(Guid id)
        {
            var node = (await apiContext.WorkflowClient.GetNodeWithObjects(id)).Content;
            var localizationDto = (await translationService.GetLocalizationSettings());
            var model = WorkflowNodeVM.CreateFromDto(node, localizationDto.UserAvalaibleLanguages);

            return PartialView(model);
        }

        [HttpPost]
        public async Task<IActionResult> EditNode(WorkflowNodeVM model)
        {
            if (!ModelState.IsValid)
                return await JsonNotSucceedPartial("EditNode", model);

            try
            {
                // The node view model builds the update command itself; 200 OK counts as success.
                var updateCommand = model.GetUpdateCommand();

                var response = await apiContext.WorkflowClient.UpdateNode(updateCommand);

                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    ApplyModelErrors(response);

                    if (!ModelState.IsValid)
                        return await JsonNotSucceedPartial("EditNode", model);
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedPartial("EditNode", model);
            }
            return Json(new { success = true });
        }

        /// <summary>
        /// Removing a node follows the same status contract as Remove: 204 means success and
        /// anything else becomes 400.
        /// </summary>
        public async Task<IActionResult> RemoveNode(Guid id)
        {
            var response = await apiContext.WorkflowClient.RemoveNodeAsync(id);

            if (response != System.Net.HttpStatusCode.NoContent)
                return BadRequest();

            return NoContent();
        }


        /// <summary>
        /// Opens the connection dialog. Both ends are required, so a missing id returns the JSON
        /// failure result and loads nothing; otherwise both nodes are loaded to show their
        /// translated names.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> CreateConnection(Guid? fromId, Guid? toId)
        {
            if (!fromId.HasValue || !toId.HasValue)
                return JsonNotSucced();

            var fromNode = (await apiContext.WorkflowClient.GetNodeWithObjects(fromId.Value)).Content;
            var toNode = (await apiContext.WorkflowClient.GetNodeWithObjects(toId.Value)).Content;

            var model = new WorkflowCreateConnectionVM
            {
                FromId = fromNode.Id,
                FromName = fromNode.NameTranslated,
                ToId = toNode.Id,
                ToName = toNode.NameTranslated,
                RunOnSwitch = Models.HelpDesk.Workflow.WorkflowDiagramNodeVM.GetNodeType(fromNode) == WorkflowNodeType.Condition,
                RunOnCheck = Models.HelpDesk.Workflow.WorkflowDiagramNodeVM.GetNodeType(fromNode) == WorkflowNodeType.Approval
            };

            // A connection leaving a condition or an approval node defaults to the true branch;
            // any other source leaves RunOnTrue unset.
            if (model.RunOnSwitch || model.RunOnCheck)
            {
                model.RunOnTrue = true;
            }

            return PartialView(model);
        }

        [HttpPost]
        public async Task<IActionResult> CreateConnection(WorkflowCreateConnectionVM model)
        {
            // As in CreateNode, RunOnTrue is excluded from validation because the form only shows
            // it for branching sources.
            ModelState.Remove("RunOnTrue");

            if (!ModelState.IsValid)
                return await JsonNotSucceedPartial("CreateConnection", model);

            try
            {
                var p = new CreateWorkflowConnectionCommand
                {
                    FromId = model.FromId,
                    ToId = model.ToId,
                };
                // Branch flags derived from the nullable choice: null gives RunOnTrue true and
                // RunOnFalse true (the connection fires on both outcomes), true gives true/false,
                // and false gives false/true.
                p.RunOnTrue = model.RunOnTrue ?? true;
                p.RunOnFalse = !(model.RunOnTrue ?? false);

                var response = await apiContext.WorkflowClient.CreateNodeConnection(p);

                // Connection creation counts 200 OK as success, unlike node creation, which
                // expects 201 Created.
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    ApplyModelErrors(response);

                    if (!ModelState.IsValid)
                        return await JsonNotSucceedPartial("CreateConnection", model);
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedPartial("CreateConnection", model);
            }
            return Json(new { success = true });
        }

        /// <summary>
        /// Removes the connection between two nodes identified by their ids; same 204-or-400 status
        /// contract as the other removals.
        /// </summary>
        public async Task<IActionResult> RemoveConnection(Guid from, Guid to)
        {
            var response = await apiContext.WorkflowClient.RemoveNodeConnectionAsync(from, to);

            if (response != System.Net.HttpStatusCode.NoContent)
                return BadRequest();

            return NoContent();
        }

        #region Private Methods

        /// <summary>
        /// Builds the issue category tree for the category condition dropdown: AutoMapper maps the
        /// DTOs to IssueCategoryVM, each one is treated as a tree item through
        /// IDropDownTreeItemModel, and the converter arranges them into DropDownTreeItemModel
        /// nodes.
        /// </summary>
        private async Task<List<DropDownTreeItemModel>> GetIssueCategories()
        {
            var result = new List<DropDownTreeItemModel>();

            var items = await apiContext.IssueCategories.GetAllAsync();
            var vmList = mapper.Map<List<IssueCategoryVM>>(items);
            var converter = new DropDownTreeItemModelConverter();
            return converter.Convert(vmList.Cast<IDropDownTreeItemModel>().ToList());
        }

        #endregion

        /// <summary>
        /// Clone posts go to the base controller's shared ClonePostAction with the object type and
        /// id, the FormDefinition client and the clone view from the FormDefinitions folder.
        /// </summary>
        [HttpPost]
        public Task<IActionResult> Clone(BusinessObjectType objectType, Guid id)
        {
            return base.ClonePostAction(new () { ClonedObjectId = id, ClonedObjectType = objectType }, apiContext.FormDefinition, "~/Views/FormDefinitions/Clone.cshtml");
        }

        /// <summary>
        /// Returns the localized name of a condition's type, looked up by condition id. An empty
        /// Guid returns the JSON failure result without an API call, and so does a blank display
        /// name.
        /// </summary>
        [HttpGet]
        public async Task<JsonResult> GetConditionTypeTranslatedNameByConditionId(Guid id)
        {
            if(id == Guid.Empty) return JsonNotSucced();

            var condition = (await apiContext.WorkflowClient.GetCondition(id)).Content;

            // The stored integer type is cast to RuleConditionType and resolved with the rule
            // condition resources, the same way SelectConditionType produces its display name.
            var ruleConditionTypeVM = new RuleConditionTypeVM((RuleConditionType)condition.ConditionType, ruleConditionLocalizer);

            if (!string.IsNullOrWhiteSpace(ruleConditionTypeVM.DisplayName))
                return Json(new { text = ruleConditionTypeVM.DisplayName });

            return JsonNotSucced();

        }
    }
}
