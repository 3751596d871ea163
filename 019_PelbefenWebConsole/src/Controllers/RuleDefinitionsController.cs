/*
 * Serves the rule definition screens of the web console. It covers a per-module rule grid, the
 * create, edit, clone and remove forms, and the node and edge data for the rule diagram. It also
 * handles assigning and reordering actions, and running rules by hand on issues, assets and
 * documents. Every action forwards to the API client in apiContext and returns Kendo
 * DataSourceResult JSON, partial views or bare status results. Most form and detail actions first
 * choose a permission by the rule's module and refuse any module outside the seven handled.
 * AllElements and AllConnections must agree on node ids, because each edge names its two ends by
 * those ids.
 */
namespace Pelbefen.Web.Console.Controllers;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.RuleCondition;
using Pelbefen.Web.Console.Models.HelpDesk.RuleDefinition;
using Pelbefen.Web.Console.Models.HelpDesk.RuleElement;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.EventDefinition;
using Pelbefen.Web.DTO.Core.EventDefinition.Queries;
using Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition.Queries;
using Pelbefen.Web.DTO.HelpDesk.RuleActionRelation.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Queries;

/// <summary>
/// Relies on the base controller for apiContext, mapper and the shared helpers it calls: Notify,
/// JsonSucced, ApplyModelErrors, GridResult, the JsonNotSucceed*Partial family and ClonePostAction.
/// </summary>
public class RuleDefinitionsController : BaseHorizonController
{
    /// <summary>
    /// Localizes this controller's own notification texts, such as the permission-denied and
    /// added/updated messages.
    /// </summary>
    private readonly IStringLocalizer<RuleDefinitionsController> localizer;
    /// <summary>
    /// Used only in AllElements, to turn a condition's numeric ConditionType into a display name
    /// through RuleConditionTypeVM.
    /// </summary>
    private readonly IStringLocalizer<RuleConditionsController> ruleConditionsLocalizer;
    /// <summary>
    /// Used to translate triggering-event names, for grid rows in All and for the start node in
    /// AllElements.
    /// </summary>
    private readonly IStringLocalizer<EventDefinitionsController> eventDefinitionLocalizer;

    public RuleDefinitionsController(ApiContext apiContext, IStringLocalizer<RuleDefinitionsController> localizer, IStringLocalizer<RuleConditionsController> ruleConditionsLocalizer, IStringLocalizer<EventDefinitionsController> eventDefinitionLocalizer, NotificationService notificationService, IMapper mapper) : base(apiContext, notificationService, mapper)
    {
        this.localizer = localizer;
        this.ruleConditionsLocalizer = ruleConditionsLocalizer;
        this.eventDefinitionLocalizer = eventDefinitionLocalizer;
    }

    /// <summary>
    /// Opens the rule grid for one module. The permission check runs first and returns Forbid
    /// without a notification. After that, a missing businessObject is filled with a per-module
    /// default. The module's event definitions are then loaded and handed to the grid model along
    /// with the module and the resolved businessObject.
    /// </summary>
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> Index(Guid? viewDefinitionId, MHModule module, int? businessObject)
    {
        // Each module has its own permission. HelpDesk and DocumentManagement use their
        // preview-list permissions, AssetManagement and UserManagement use module-wide rule
        // permissions, and the remaining three share FullAccessToRuleDefinitions. Any other module
        // value reaches the final else and is refused.
        if (module == MHModule.HelpDesk)
        {
            if (!User.HasPermission(PermissionCode.AccessToPreviewHelpdeskRuleDefinitionList))
            {
                return Forbid();
            }
        }
        else if (module == MHModule.AssetManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToAssetRules))
            {
                return Forbid();
            }
        }
        else if (module == MHModule.UserManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToManagementRuleDefinitions))
            {
                return Forbid();
            }
        }
        else if (module == MHModule.patchAndReleaseManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                return Forbid();
            }
        }
        else if (module == MHModule.DocumentManagement)
        {
            if (!User.HasPermission(PermissionCode.AccessToPreviewDocumentRuleDefinitionList))
            {
                return Forbid();
            }
        }
        else if (module == MHModule.financeAndBudgetManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                return Forbid();
            }
        }
        else if (module == MHModule.contractManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                return Forbid();
            }
        }
        else
        {
            return Forbid();
        }
        List<EventDefinitionDto> events;

        // The default applies only when the caller sent no businessObject, so an explicit value,
        // including 0, is kept. For example, AssetManagement with no value passes 1 to the event
        // query, while financeAndBudgetManagement stays null.
        if (!businessObject.HasValue)
        {
            businessObject = module switch
            {
                MHModule.HelpDesk => (int?)0,
                MHModule.AssetManagement => (int?)1,
                MHModule.UserManagement => (int?)19,
                MHModule.patchAndReleaseManagement => (int?)13,
                MHModule.contractManagement => (int?)49,
                MHModule.DocumentManagement => (int?)2,
                MHModule.financeAndBudgetManagement => null,
                _ => (int?)0
            };
        }

        // The module enum is cast to its integer value because the event query takes an int
        // module.
        events = await this.apiContext.EventDefinitions.GetAll((int)module, businessObject);

        // viewDefinitionId is forwarded unchanged to GridResult, which renders the grid with this
        // model.
        return await GridResult(new RuleDefinitionGridVM(module, businessObject, events), viewDefinitionId);
    }

    /// <summary>
    /// Grid data source for one module. The API client receives the current HTTP Request rather
    /// than the bound DataSourceRequest. The API response is converted to RuleDefinitionVM rows
    /// before the event names are localized.
    /// </summary>
    [MarkedAsNotSecured("This action is not secured.")]
    public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, MHModule module, int? businessObject)
    {
        var response = await this.apiContext.RuleDefinitions.GetAll(Request, module, businessObject);
        var dsResult = response.ToDataSourceResult<RuleDefinitionVM>();
        // Only rows that have a triggering event are visited. Translate changes the event object
        // held by each row, so the serialized JSON carries the localized names.
        foreach (var item in (dsResult.Data as List<RuleDefinitionVM>).Where(x => x.TriggeringEvent != null))
        {
            item.TriggeringEvent?.Translate(this.eventDefinitionLocalizer);
        }

        return this.Json(dsResult);
    }

    /// <summary>
    /// Returns the short rule list as RuleDefinitionListInlineVM items inside a DataSourceResult.
    /// ValueMapper below builds the same item type for a given set of ids.
    /// </summary>
    public async Task<IActionResult> AllForList()
    {
        var response = await this.apiContext.RuleDefinitions.GetAllForList(Request);
        return this.Json(response.ToDataSourceResult(dto => new RuleDefinitionListInlineVM(dto)));
    }


    /// <summary>
    /// Lists the action definitions already linked to the rule. Each item is projected to Id, Name,
    /// ActionCode and a constant Available = false, and returned as a plain JSON array rather than
    /// a DataSourceResult.
    /// </summary>
    [MarkedAsNotSecured("This action is not secured.")]
    public async Task<JsonResult> AllRelatedActions([DataSourceRequest] DataSourceRequest request, Guid ruleId)
    {
        var all = await this.apiContext.RuleActionDefinitions.GetAllRelatedToRule(ruleId);

        var result = all.Select(a => new { a.Id, a.Name, a.ActionCode, Available = false });

        return this.Json(result.ToList());
    }

    /// <summary>
    /// Returns the module's actions minus those already linked to the rule. For example, if the
    /// module offers A, B and C and the rule already uses B, the result is A and C.
    /// </summary>
    [MarkedAsNotSecured("This action is not secured.")]
    public async Task<List<RuleActionDefinitionDto>> GetAllActionsAvailableToAssign(Guid ruleId, MHModule module, int? businessObject)
    {
        var result = await this.apiContext.RuleActionDefinitions.GetAllForModule(module, businessObject);
        var all = await this.apiContext.RuleActionDefinitions.GetAllRelatedToRule(ruleId);
        // RemoveAll matches on Id, so every entry that shares the id of a linked action is removed
        // from the module list.
        all.ForEach(x => result.RemoveAll(y => y.Id == x.Id));
        return result;
    }

    /// <summary>
    /// Lists the rule's condition definitions as Id, Name and Available = false, returned as a
    /// plain JSON array.
    /// </summary>
    [MarkedAsNotSecured("This action is not secured.")]
    public async Task<JsonResult> AllRelatedConditions([DataSourceRequest] DataSourceRequest request, Guid ruleId)
    {
        var conditions = await this.apiContext.RuleConditionDefinitions.GetAll(ruleId);
        var result = conditions.Select(a => new { a.Id, a.Name, Available = false });
        return this.Json(result.ToList());
    }

    /// <summary>
    /// Builds the diagram nodes in a fixed order. First comes a start node keyed by ruleId, then
    /// one node per condition keyed by condition id. Next is one node per rule-level action
    /// relation, keyed by the action id. Last is one node per condition-action relation, keyed by
    /// the relation id, so an action used under two conditions becomes two separate nodes.
    /// </summary>
    [MarkedAsNotSecured("This action is not secured.")]
    public async Task<JsonResult> AllElements([DataSourceRequest] DataSourceRequest request, Guid ruleId)
    {
        // The rule's RuleActionRelation collection and each condition's
        // RuleConditionActionRelation collection are read below. Both are loaded through the
        // WithActions client.
        var rule = await this.apiContext.RuleDefinitions.WithActions().GetAsync(ruleId);
        var ruleConditions = await this.apiContext.RuleConditionDefinitions.WithActions().GetAll(ruleId);
        var conditions = await this.apiContext.RuleConditionDefinitions.WithActions().GetAll(ruleId);

        List<RuleElementVM> elements =
        [
            new RuleElementVM(ruleId, "Start", RuleElementType.Event)
            {
                // The start node gets a true branch only when the rule's StartingConditionId
                // matches one of its conditions. HasOnFalseCondition is always true for the start
                // node.
                HasOnTrueCondition = conditions.Any(c => c.Id == rule.StartingConditionId),
                HasOnFalseCondition = true
            }
        ];

        // The start node keeps the literal name "Start" unless the rule has a triggering event. In
        // that case the event is loaded and its translated name replaces it.
        if (rule.TriggeringEventId.HasValue)
        {
            var eventDefinition = await this.apiContext.EventDefinitions.GetAsync(rule.TriggeringEventId.Value);
            elements[0].Name = eventDefinition.GetNameTranslated(this.eventDefinitionLocalizer);
        }

        foreach (var cond in conditions)
        {
            // The condition type name stays empty when ConditionType is null. Otherwise the
            // integer is cast to RuleConditionType and localized.
            string conditionTypeName = string.Empty;
            if (cond.ConditionType.HasValue)
            {
                conditionTypeName = new RuleConditionTypeVM((RuleConditionType)cond.ConditionType.Value, this.ruleConditionsLocalizer).DisplayName;
            }

            // The true and false branch flags show only whether a follow-up condition id is set on
            // each side.
            elements.Add(new RuleElementVM(cond.Id, cond.Name, RuleElementType.Condition)
            {
                HasOnTrueCondition = cond.ContinueWithCheckIfTrue.HasValue,
                HasOnFalseCondition = cond.ContinueWithCheckIfFalse.HasValue,
                ConditionTypeId = cond.ConditionType,
                ConditionTypeName = conditionTypeName
            });
        }

        // Every action definition is loaded once and searched in memory. First throws
        // InvalidOperationException if a relation's ActionId is not in this list.
        var all = await this.apiContext.RuleActionDefinitions.GetAllAsync();

        // Rule-level actions use the action definition's id as the node id and carry no
        // ParentConditionId.
        foreach (var relation in rule.RuleActionRelation)
        {
            var action = all.First(r => r.Id == relation.ActionId);
            elements.Add(new RuleElementVM(action.Id, action.Name, RuleElementType.Action) { ActionId = action.Id, ActionTypeId = action.ActionCode });
        }

        // Flattens every condition's action relations into one list so that each relation becomes
        // its own node.
        var actionRelations = ruleConditions.SelectMany(c => c.RuleConditionActionRelation).ToList();

        foreach (var relation in actionRelations)
        {
            var action = all.First(r => r.Id == relation.ActionId);
            // The node id is the relation id, which AllConnections uses as the edge target.
            // ParentConditionId records the condition the action hangs from, while ActionId still
            // points to the shared definition.
            elements.Add(new RuleElementVM(relation.Id, action.Name, RuleElementType.Action) { ParentConditionId = relation.ConditionId, ActionId = action.Id, ActionTypeId = action.ActionCode });
        }


        // Paging, sorting and filtering from the Kendo request are applied to the finished node
        // list.
        return this.Json(elements.ToDataSourceResult(request));
    }

    /// <summary>
    /// Builds the diagram edges from the same ids that AllElements uses. There is an edge from
    /// ruleId to the starting condition, and condition-to-condition edges labelled "TrueShort" or
    /// "FalseShort". Each condition also gets edges to its action relations, labelled by
    /// ConditionResult. Finally, ruleId gets edges to rule-level actions that no condition also
    /// uses.
    /// </summary>
    [MarkedAsNotSecured("This action is not secured.")]
    public async Task<JsonResult> AllConnections([DataSourceRequest] DataSourceRequest request, Guid ruleId)
    {
        List<RuleElementConnectionVM> connections = [];
        var rule = await this.apiContext.RuleDefinitions.WithActions().GetAsync(ruleId);

        var conditions = await this.apiContext.RuleConditionDefinitions.WithActions().GetAll(ruleId);

        // If StartingConditionId is null or matches no condition, no start edge is added.
        var condition = conditions.FirstOrDefault(r => r.Id == rule.StartingConditionId);

        if (condition != null)
        {
            // The start edge carries an empty label, unlike the true and false branch edges.
            connections.Add(new RuleElementConnectionVM(ruleId, condition.Id, ""));
        }

        foreach (var cond in conditions)
        {
            if (cond.ContinueWithCheckIfTrue.HasValue)
            {
                connections.Add(new RuleElementConnectionVM(cond.Id, cond.ContinueWithCheckIfTrue.Value, "TrueShort"));

            }
            if (cond.ContinueWithCheckIfFalse.HasValue)
            {
                connections.Add(new RuleElementConnectionVM(cond.Id, cond.ContinueWithCheckIfFalse.Value, "FalseShort"));
            }
            // Relations are emitted in ascending OrderIndex, and that index is copied onto the
            // edge.
            foreach (var relation in cond.RuleConditionActionRelation.OrderBy(x => x.OrderIndex))
            {
                // The edge points to the relation id rather than the action id, matching the
                // per-relation nodes in AllElements. ConditionResult true gives "TrueShort", and
                // false gives "FalseShort".
                connections.Add(new RuleElementConnectionVM(cond.Id, relation.Id, relation.ConditionResult ? "TrueShort" : "FalseShort")
                {
                    OrderIndex = relation.OrderIndex
                });
            }
        }

        var linkedActions = await this.apiContext.RuleActionDefinitions.GetAllRelatedToRule(ruleId);

        foreach (var act in rule.RuleActionRelation.OrderBy(x => x.OrderIndex))
        {
            // A rule-level action gets no direct edge from the start node if any condition
            // relation uses the same ActionId. For example, if action X is linked to the rule and
            // also sits under condition C, only C's edge to that relation node is produced for X.
            var hasLinkWithCondition = conditions.Any(c => c.RuleConditionActionRelation.Any(a => a.ActionId == act.ActionId));
            if (!hasLinkWithCondition)
            {
                connections.Add(new RuleElementConnectionVM(ruleId, act.ActionId, "")
                {
                    OrderIndex = act.OrderIndex
                });
            }
        }


        // As with the nodes, Kendo paging, sorting and filtering are applied to the edge list.
        return this.Json(connections.ToDataSourceResult(request));
    }

    /// <summary>
    /// Returns the rules bound to the given event type, mapped to view models through AutoMapper.
    /// </summary>
    [MarkedAsNotSecured("This action is not secured.")]
    public async Task<List<RuleDefinitionVM>> GetAllWithEventType(EventType type)
    {
        var rules = await this.apiContext.RuleDefinitions.GetAllWithEventType(type);
        return this.mapper.Map<List<RuleDefinitionVM>>(rules);
    }

    /// <summary>
    /// Opens the empty create form for a module. It uses the same permission ladder as Index,
    /// except that HelpDesk and DocumentManagement need their add-rule permissions. Every refusal
    /// also queues an alert notification before Forbid.
    /// </summary>
    [MarkedAsSecured("This action is secured internally.")]
    public IActionResult Create(MHModule module, int? businessObject)
    {
        if (module == MHModule.HelpDesk)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToAddHelpdeskRuleDefinition))
            {
                // The action is synchronous, so Notify's task is discarded rather than awaited.
                _ = Notify(this.localizer["You don't have permission to create rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (module == MHModule.AssetManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToAssetRules))
            {
                _ = Notify(this.localizer["You don't have permission to create rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (module == MHModule.UserManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToManagementRuleDefinitions))
            {
                _ = Notify(this.localizer["You don't have permission to create rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (module == MHModule.patchAndReleaseManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                _ = Notify(this.localizer["You don't have permission to create rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (module == MHModule.DocumentManagement)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToAddDocumentRuleDefinition))
            {
                _ = Notify(this.localizer["You don't have permission to create rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (module == MHModule.financeAndBudgetManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                _ = Notify(this.localizer["You don't have permission to create rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (module == MHModule.contractManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                _ = Notify(this.localizer["You don't have permission to create rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else
        {
            _ = Notify(this.localizer["You don't have permission to create rule"].Value, ResultMessageLevel.Alert);
            return Forbid();
        }

        // The form model starts with only the module as an int and the businessObject filled in.
        return PartialView(new RuleDefinitionVM((int)module, businessObject));
    }

    /// <summary>
    /// Handles the create form post. The module checked is the one carried by the posted model.
    /// Next comes model validation, then AutoMapper maps the model to CreateRuleDefinitionCommand
    /// and it is sent to the API. On success the response is JSON with Succeed and the new rule's
    /// Id.
    /// </summary>
    [HttpPost]
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> Create(RuleDefinitionVM model)
    {
        if (model.Module == (int)MHModule.HelpDesk)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToAddHelpdeskRuleDefinition))
            {
                await Notify(this.localizer["You don't have permission to create rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (model.Module == (int)MHModule.AssetManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToAssetRules))
            {
                await Notify(this.localizer["You don't have permission to create rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (model.Module == (int)MHModule.UserManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToManagementRuleDefinitions))
            {
                await Notify(this.localizer["You don't have permission to create rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (model.Module == (int)MHModule.patchAndReleaseManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                await Notify(this.localizer["You don't have permission to create rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (model.Module == (int)MHModule.DocumentManagement)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToAddDocumentRuleDefinition))
            {
                await Notify(this.localizer["You don't have permission to create rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (model.Module == (int)MHModule.financeAndBudgetManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                await Notify(this.localizer["You don't have permission to create rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (model.Module == (int)MHModule.contractManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                await Notify(this.localizer["You don't have permission to create rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else
        {
            await Notify(this.localizer["You don't have permission to create rule"].Value, ResultMessageLevel.Alert);
            return Forbid();
        }

        if (!ModelState.IsValid)
        {
            return await JsonNotSucceedCreatePartial(model);
        }

            try
            {
                var createCommand = mapper.Map<CreateRuleDefinitionCommand>(model);
                var response = await apiContext.RuleDefinitions.CreateAsync(createCommand);

                // Only 201 Created counts as a clean result. Other statuses copy the API's errors
                // into ModelState, and the form partial is returned again when that leaves the
                // state invalid.
                if (response.StatusCode != HttpStatusCode.Created)
                {
                    ApplyModelErrors(response);
                    if (!ModelState.IsValid)
                    {
                        return await JsonNotSucceedCreatePartial(model);
                    }
                }

                // The localized message holds a %name% placeholder. Saving a rule named "Escalate"
                // therefore notifies "Added new rule named 'Escalate'...", or its translation.
                await Notify(localizer["Added new rule named '%name%'..."].Value.Replace("%name%", model.Name), ResultMessageLevel.Information);
                return Json(new { Succeed = true, response.Content.Id });
            }
            catch (Exception ex)
            {
                // Any exception becomes a model-level error under the empty key, and the form
                // partial is re-rendered with the exception message.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedCreatePartial(model);
            }
        }

    /// <summary>
    /// Opens the edit form. The rule is loaded first because the permission depends on its stored
    /// module. HelpDesk and DocumentManagement require their edit-rule permissions.
    /// </summary>
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> Edit(Guid id)
    {
        var viewModel = await apiContext.RuleDefinitions.GetAsync(id);
        if (viewModel.Module == (int)MHModule.HelpDesk)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToEditHelpdeskRuleDefinition))
            {
                await Notify(localizer["You don't have permission to edit rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (viewModel.Module == (int)MHModule.AssetManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToAssetRules))
            {
                await Notify(localizer["You don't have permission to edit rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (viewModel.Module == (int)MHModule.UserManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToManagementRuleDefinitions))
            {
                await Notify(localizer["You don't have permission to edit rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (viewModel.Module == (int)MHModule.patchAndReleaseManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                await Notify(localizer["You don't have permission to edit rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (viewModel.Module == (int)MHModule.DocumentManagement)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToEditDocumentRuleDefinition))
            {
                await Notify(localizer["You don't have permission to edit rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (viewModel.Module == (int)MHModule.financeAndBudgetManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                await Notify(localizer["You don't have permission to edit rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (viewModel.Module == (int)MHModule.contractManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                await Notify(localizer["You don't have permission to edit rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else
        {
            await Notify(localizer["You don't have permission to edit rule"].Value, ResultMessageLevel.Alert);
            return Forbid();
        }

        // The edit partial is built from the DTO through the RuleDefinitionVM constructor, not
        // through AutoMapper.
        var viewModelVM = new RuleDefinitionVM(viewModel);
        return PartialView(viewModelVM);
    }

    /// <summary>
    /// Sets IsActive to model.Flag on every selected rule. Each rule is read and written back in
    /// turn.
    /// </summary>
    [HttpPost]
    [MarkedAsNotSecured("This action is not secured.")]
    public async Task<IActionResult> Toggle([FromBody] RuleDefinitionGroupToggleVM model)
    {
        if (!ModelState.IsValid)
        {
            return BadRequest(ModelState.ValidationState);
        }

            try
            {
                // Rules are updated one by one, so an exception partway through leaves the earlier
                // rules already changed. The catch then reports a 400 with the error.
                foreach (var ruleDefinitionId in model.Selected)
                {
                    var ruleDefinition = await apiContext.RuleDefinitions.GetAsync(ruleDefinitionId);

                    // Ids for which the API returns null are skipped quietly.
                    if (ruleDefinition != null)
                    {
                        ruleDefinition.IsActive = model.Flag;

                        // Every other field is copied from the fetched rule, so only IsActive
                        // takes the new value and the rest are sent back as stored.
                        var updateCommand = new UpdateRuleDefinitionCommand
                        {
                            Id = ruleDefinitionId,
                            IsActive = model.Flag,
                            Description = ruleDefinition.Description,
                            IsAgent = ruleDefinition.IsAgent,
                            Name = ruleDefinition.Name,
                            OrderIndex = ruleDefinition.OrderIndex,
                            ScheduleId = ruleDefinition.ScheduleId,
                            SecondSorting = ruleDefinition.SecondSorting,
                            Sorting = ruleDefinition.Sorting,
                            StartingConditionId = ruleDefinition.StartingConditionId,
                            TriggeringEventId = ruleDefinition.TriggeringEventId,
                        };

                        await apiContext.RuleDefinitions.UpdateAsync(updateCommand, ruleDefinitionId);
                    }
                }

                return JsonSucced();
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return BadRequest(ModelState.ValidationState);
            }
        }

    /// <summary>
    /// Handles the edit form post. The module checked comes from the posted model. Sorting and
    /// SecondSorting are rebuilt here from the form's attribute and order fields instead of the
    /// mapped values. A null model.Id throws inside the try and comes back as a form error.
    /// </summary>
    [HttpPost]
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> Edit(RuleDefinitionVM model)
    {
        if (model.Module == (int)MHModule.HelpDesk)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToEditHelpdeskRuleDefinition))
            {
                await Notify(localizer["You don't have permission to edit rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (model.Module == (int)MHModule.AssetManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToAssetRules))
            {
                await Notify(localizer["You don't have permission to edit rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (model.Module == (int)MHModule.UserManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToManagementRuleDefinitions))
            {
                await Notify(localizer["You don't have permission to edit rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (model.Module == (int)MHModule.patchAndReleaseManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                await Notify(localizer["You don't have permission to edit rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (model.Module == (int)MHModule.DocumentManagement)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToEditDocumentRuleDefinition))
            {
                await Notify(localizer["You don't have permission to edit rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (model.Module == (int)MHModule.financeAndBudgetManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                await Notify(localizer["You don't have permission to edit rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (model.Module == (int)MHModule.contractManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                await Notify(localizer["You don't have permission to edit rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else
        {
            await Notify(localizer["You don't have permission to edit rule"].Value, ResultMessageLevel.Alert);
            return Forbid();
        }

        if (!ModelState.IsValid)
        {
            return await JsonNotSucceedEditPartial(model);
        }

        try
        {
            var updateCommand = mapper.Map<UpdateRuleDefinitionCommand>(model);
            // Each sort field is reset to null first, so an empty attribute clears any stored
            // sorting. Otherwise it holds the JSON of SortingSerialized built from the attribute
            // and its order.
            updateCommand.Sorting = null;
            if (!string.IsNullOrEmpty(model.SortAttrribute))
            {
                updateCommand.Sorting = JsonConvert.SerializeObject(new RuleDefinitionVM.SortingSerialized(model.SortAttrribute, model.SortOrder));
            }

            updateCommand.SecondSorting = null;
            if (!string.IsNullOrEmpty(model.SecondSortAttrribute))
            {
                updateCommand.SecondSorting = JsonConvert.SerializeObject(new RuleDefinitionVM.SortingSerialized(model.SecondSortAttrribute, model.SecondSortOrder));
            }

            var response = await apiContext.RuleDefinitions.UpdateAsync(updateCommand, model.Id.Value);
            // Unlike Create, the response is passed to ApplyModelErrors whatever its status. Only
            // an invalid ModelState afterwards sends the form back.
            ApplyModelErrors(response);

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

        // The placeholder is replaced the same way as in Create, with model.Name.
        await Notify(localizer["Updated rule named '%name%'..."].Value.Replace("%name%", model.Name), ResultMessageLevel.Information);
        return JsonSucced();
    }

    /// <summary>
    /// Opens the dialog for linking an action to a rule, or to one of its conditions when
    /// conditionId is set. runOnTrue defaults to true and businessObject to null. HelpDesk and
    /// DocumentManagement need their assign-action permissions.
    /// </summary>
    [MarkedAsSecured("This action is secured internally.")]
    public IActionResult AssignAction(Guid ruleId, Guid? conditionId, MHModule module, int? businessObject = default, bool runOnTrue = true)
    {
        if (module == MHModule.HelpDesk)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToAssignHelpdeskRuleAction))
            {
                // The method is synchronous, and Notify's returned task is neither awaited nor
                // stored.
                Notify(localizer["You don't have permission to assign action"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (module == MHModule.AssetManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToAssetRules))
            {
                Notify(localizer["You don't have permission to assign action"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (module == MHModule.UserManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToManagementRuleDefinitions))
            {
                Notify(localizer["You don't have permission to assign action"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (module == MHModule.patchAndReleaseManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                Notify(localizer["You don't have permission to assign action"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (module == MHModule.DocumentManagement)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToAssignDocumentRuleAction))
            {
                Notify(localizer["You don't have permission to assign action"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (module == MHModule.financeAndBudgetManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                Notify(localizer["You don't have permission to assign action"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (module == MHModule.contractManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                Notify(localizer["You don't have permission to assign action"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else
        {
            Notify(localizer["You don't have permission to assign action"].Value, ResultMessageLevel.Alert);
            return Forbid();
        }

        // The view name is given explicitly because the POST overload re-renders the same
        // "AssignAction" partial on failure.
        return PartialView("AssignAction", new SelectRuleChildActionVM()
        {
            RuleId = ruleId,
            ConditionId = conditionId,
            RunOnTrue = runOnTrue,
            Module = (int)module,
            BusinessObject = businessObject
        });
    }

    /// <summary>
    /// Links the one chosen action to the rule, under a condition when ConditionId is set. The
    /// module checked comes from the posted model.
    /// </summary>
    [HttpPost]
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> AssignAction(SelectRuleChildActionVM model)
    {
        if (model.Module == (int)MHModule.HelpDesk)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToAssignHelpdeskRuleAction))
            {
                await Notify(localizer["You don't have permission to assign action"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (model.Module == (int)MHModule.AssetManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToAssetRules))
            {
                await Notify(localizer["You don't have permission to assign action"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (model.Module == (int)MHModule.UserManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToManagementRuleDefinitions))
            {
                await Notify(localizer["You don't have permission to assign action"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (model.Module == (int)MHModule.patchAndReleaseManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                await Notify(localizer["You don't have permission to assign action"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (model.Module == (int)MHModule.DocumentManagement)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToAssignDocumentRuleAction))
            {
                await Notify(localizer["You don't have permission to assign action"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (model.Module == (int)MHModule.financeAndBudgetManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                await Notify(localizer["You don't have permission to assign action"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (model.Module == (int)MHModule.contractManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                await Notify(localizer["You don't have permission to assign action"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else
        {
            await Notify(localizer["You don't have permission to assign action"].Value, ResultMessageLevel.Alert);
            return Forbid();
        }

        if (!ModelState.IsValid)
        {
            return await JsonNotSucceedPartial("AssignAction", model);
        }

        try
        {
            // The API command takes a list of action ids, so the single ActionId is wrapped in
            // one. Missing RuleId or ActionId makes .Value throw, and the catch turns that into a
            // form error.
            var command = new AssignActionsToRuleCommand
            {
                RuleId = model.RuleId.Value,
                ActionIds = new List<Guid> { model.ActionId.Value },
                ConditionId = model.ConditionId,
                RunOnTrue = model.RunOnTrue
            };

            var response = await this.apiContext.RuleDefinitions.AssignActions(command);

            // Here 200 OK counts as success. Other statuses copy API errors into ModelState, and
            // the partial is returned when that leaves the state invalid.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                ApplyModelErrors(response);
                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedPartial("AssignAction", model);
                }
            }
        }
        catch (Exception ex)
        {
            ModelState.AddModelError("", ex.Message);
            return await JsonNotSucceedPartial("AssignAction", model);
        }

        return JsonSucced();
    }

    /// <summary>
    /// Shows the full details view, not a partial. The rule is loaded first so its module can
    /// decide the permission. HelpDesk and DocumentManagement use their details permissions.
    /// </summary>
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> Details(Guid id)
    {
        var dto = await apiContext.RuleDefinitions.GetAsync(id);

        // A rule whose returned Id is null is treated as missing and gives 404 before any
        // permission check.
        if (dto.Id == null)
        {
            return NotFound();
        }

        if (dto.Module == (int)MHModule.HelpDesk)
        {
            if (!User.HasPermission(PermissionCode.AccessToHelpdeskRuleDefinitionDetails))
            {
                return Forbid();
            }
        }
        else if (dto.Module == (int)MHModule.AssetManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToAssetRules))
            {
                return Forbid();
            }
        }
        else if (dto.Module == (int)MHModule.UserManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToManagementRuleDefinitions))
            {
                return Forbid();
            }
        }
        else if (dto.Module == (int)MHModule.patchAndReleaseManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                return Forbid();
            }
        }
        else if (dto.Module == (int)MHModule.DocumentManagement)
        {
            if (!User.HasPermission(PermissionCode.AccessToDocumentRuleDefinitionDetails))
            {
                return Forbid();
            }
        }
        else if (dto.Module == (int)MHModule.financeAndBudgetManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                return Forbid();
            }
        }
        else if (dto.Module == (int)MHModule.contractManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                return Forbid();
            }
        }
        else
        {
            return Forbid();
        }

        var model = mapper.Map<RuleDefinitionVM>(dto);
        return View(model);
    }

    /// <summary>
    /// Deletes a rule after checking the remove permission for its stored module. Any API status
    /// other than 204 No Content becomes a bodiless 400, and success returns 204.
    /// </summary>
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> Remove(Guid id)
    {
        var dto = await apiContext.RuleDefinitions.GetAsync(id);

        if (dto.Module == (int)MHModule.HelpDesk)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToRemoveHelpdeskRuleDefinition))
            {
                await Notify(this.localizer["You don't have permission to remove rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (dto.Module == (int)MHModule.AssetManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToAssetRules))
            {
                await Notify(this.localizer["You don't have permission to remove rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (dto.Module == (int)MHModule.UserManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToManagementRuleDefinitions))
            {
                await Notify(this.localizer["You don't have permission to remove rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (dto.Module == (int)MHModule.patchAndReleaseManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                await Notify(this.localizer["You don't have permission to remove rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (dto.Module == (int)MHModule.DocumentManagement)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToRemoveDocumentRuleDefinition))
            {
                await Notify(this.localizer["You don't have permission to remove rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (dto.Module == (int)MHModule.financeAndBudgetManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                await Notify(this.localizer["You don't have permission to remove rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else if (dto.Module == (int)MHModule.contractManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                await Notify(this.localizer["You don't have permission to remove rule"].Value, ResultMessageLevel.Alert);
                return Forbid();
            }
        }
        else
        {
            await Notify(this.localizer["You don't have permission to remove rule"].Value, ResultMessageLevel.Alert);
            return Forbid();
        }

        var result = await apiContext.RuleDefinitions.RemoveAsync(id);
        if (result != HttpStatusCode.NoContent)
        {
            return BadRequest();
        }

            return NoContent();
        }

    /// <summary>
    /// Runs a rule on one issue. Any status other than 200 gives a bodiless 400.
    /// </summary>
    [MarkedAsNotSecured("This action is not secured.")]
    public async Task<IActionResult> InvokeRule(Guid ruleId, Guid issueId)
    {
        var response = await apiContext.RuleDefinitions.InvokeRule(ruleId, issueId);
        if (response != HttpStatusCode.OK)
        {
            return BadRequest();
        }

        return JsonSucced();
    }

    /// <summary>
    /// Same as InvokeRule, but for an asset.
    /// </summary>
    [MarkedAsNotSecured("This action is not secured.")]
    public async Task<IActionResult> InvokeAssetRule(Guid ruleId, Guid assetId)
    {
        var response = await apiContext.RuleDefinitions.InvokeAssetRule(ruleId, assetId);
        if (response != HttpStatusCode.OK)
        {
            return BadRequest();
        }

        return JsonSucced();
    }

    /// <summary>
    /// Runs the rule on each posted issue in turn. It keeps going after a failure, so the issues
    /// that succeeded stay processed even when the overall answer is 400. An issue without an Id
    /// throws when .Value is read.
    /// </summary>
    [MarkedAsNotSecured("This action is not secured.")]
    public async Task<IActionResult> InvokeRuleCollectively([FromBody] IssueVM[] issues, Guid ruleId)
    {
        var failed = false;
        foreach (var issue in issues)
        {
            var response = await apiContext.RuleDefinitions.InvokeRule(ruleId, issue.Id.Value);
            if (response != HttpStatusCode.OK)
            {
                failed = true;
            }
        }

        if (failed)
        {
            return BadRequest();
        }

        return JsonSucced();
    }

    /// <summary>
    /// Runs a rule on one document. A failure comes back as JSON rather than an HTTP error: success
    /// is false, and result holds a single string of all errors joined by "&lt;br/&gt;". For
    /// example, errors "A" and "B\r\nC" become "A&lt;br/&gt;B&lt;br/&gt;C".
    /// </summary>
    [MarkedAsNotSecured("This action is not secured.")]
    public async Task<IActionResult> InvokeDocumentRule(Guid ruleId, Guid documentId)
    {
        var response = await apiContext.RuleDefinitions.InvokeDocumentRule(ruleId, documentId);
        if (response != HttpStatusCode.OK)
        {
            var errorList = response.GetErrorList();
            string errorNotification = string.Join("<br/>", errorList ?? new List<string>());
            return this.Json(new { success = false, result = new List<string> { errorNotification.Replace("\r\n", "<br/>") } });
        }

            // On success, any info messages are joined the same way and shown as one Information
            // notification. When there are none, nothing is shown.
            var infoList = response.GetInfoList();
            string infoNotification = string.Join("<br/>", infoList ?? new List<string>());
        if (!string.IsNullOrEmpty(infoNotification))
        {
            await Notify(infoNotification.Replace("\r\n", "<br/>"), ResultMessageLevel.Information);
        }

            return JsonSucced();
        }

    /// <summary>
    /// Runs the rule on each posted document and collects one joined string of errors or infos per
    /// document. Any error makes the whole reply a failure JSON, and the infos gathered are then
    /// dropped without notification. A failing document that reports no errors adds nothing, so it
    /// does not make the reply fail.
    /// </summary>
    [MarkedAsNotSecured("This action is not secured.")]
    public async Task<IActionResult> InvokeDocumentRuleCollectively([FromBody] Guid[] documentIds, Guid ruleId)
    {
        List<string> infoList = [];
        List<string> errorList = [];

        foreach (var document in documentIds)
        {
            var response = await apiContext.RuleDefinitions.InvokeDocumentRule(ruleId, document);
            if (response != HttpStatusCode.OK)
            {
                var errors = response.GetErrorList();
                if (errors != null && errors.Count > 0)
                {
                    errorList.Add(string.Join("<br/>", errors));
                }
            }
            else
            {
                var info = response.GetInfoList();
                if (info != null && info.Count > 0)
                {
                    infoList.Add(string.Join("<br/>", info));
                }
            }
        }

        if (errorList.Any())
        {

            var errorNotification = string.Join("<br/>", errorList);
            return this.Json(new { success = false, result = new List<string> { errorNotification.Replace("\r\n", "<br/>") } });
        }

        if (infoList.Any())
        {
            // Each document's info becomes a separate Information notification instead of one
            // combined message.
            foreach (var info in infoList)
            {
                await Notify(info.Replace("\r\n", "<br/>"), ResultMessageLevel.Information);
            }
        }

        return JsonSucced();

    }

    /// <summary>
    /// Moves an action one step within a rule or within a condition. The flag sent to the API is
    /// true only for the exact string "foward"; any other value, including null, sends false. Any
    /// status other than 200 gives a bodiless 400.
    /// </summary>
    [MarkedAsNotSecured("This action is not secured.")]
    public async Task<IActionResult> MoveAction(Guid ruleId, Guid? conditionId, Guid actionId, string direction)
    {
        var response = await apiContext.RuleDefinitions.MoveAction(ruleId, conditionId, actionId, direction == "foward");
        if (response.StatusCode != HttpStatusCode.OK)
        {
            return BadRequest();
        }

        return JsonSucced();
    }

    /// <summary>
    /// Asks the API to schedule the rule. Any status other than 200 gives a bodiless 400, and
    /// success adds an Information notification.
    /// </summary>
    [MarkedAsNotSecured("This action is not secured.")]
    public async Task<IActionResult> ScheduleRule(Guid id)
    {
        var response = await apiContext.RuleDefinitions.ScheduleRule(id);
        if (response != HttpStatusCode.OK)
        {
            return BadRequest();
        }

            await Notify(localizer["Rule was scheduled to execution."].Value, ResultMessageLevel.Information);
            return JsonSucced();
        }

    /// <summary>
    /// Clones a rule after checking the add permission for the source rule's module. The copy goes
    /// through the shared ClonePostAction helper, which receives the form-definition API client and
    /// the form-definitions clone view path. The object type is taken from the request.
    /// </summary>
    [HttpPost]
    [MarkedAsNotSecured("This action is not secured.")]
    public async Task<IActionResult> Clone(BusinessObjectType objectType, Guid id)
    {
        var dto = await apiContext.RuleDefinitions.GetAsync(id);

        if (dto.Module == (int)MHModule.HelpDesk)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToAddHelpdeskRuleDefinition))
            {
                return Forbid();
            }
        }
        else if (dto.Module == (int)MHModule.AssetManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToAssetRules))
            {
                return Forbid();
            }
        }
        else if (dto.Module == (int)MHModule.UserManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToManagementRuleDefinitions))
            {
                return Forbid();
            }
        }
        else if (dto.Module == (int)MHModule.patchAndReleaseManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                return Forbid();
            }
        }
        else if (dto.Module == (int)MHModule.DocumentManagement)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToAddDocumentRuleDefinition))
            {
                return Forbid();
            }
        }
        else if (dto.Module == (int)MHModule.financeAndBudgetManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                return Forbid();
            }
        }
        else if (dto.Module == (int)MHModule.contractManagement)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
            {
                return Forbid();
            }
        }
        else
        {
            return Forbid();
        }

        var response = await this.ClonePostAction(new CloneBusinessObjectFormVM()
        {
            ClonedObjectId = id,
            ClonedObjectType = objectType
        }, this.apiContext.FormDefinition, "~/Views/FormDefinitions/Clone.cshtml");
        return response;
    }

    /// <summary>
    /// Resolves selected rule ids into list items for a picker. A null or empty array returns an
    /// empty JSON array without calling the API. Otherwise the list is limited to the given ids and
    /// each entry is wrapped like in AllForList.
    /// </summary>
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<JsonResult> ValueMapper(Guid[] values)
    {
        if (values == null || !values.Any())
        {
            return Json(new List<object>());
        }

        var response = await this.apiContext.RuleDefinitions.GetAllForList(this.HttpContext.Request, values?.ToList());
        return Json(response.Content.ConvertAll(x => new RuleDefinitionListInlineVM(x)));
    }
}
