/*
 * Serves the SLA condition editor: it feeds a Kendo grid with conditions, runs a two-step picker
 * for action type and condition type, then renders, creates, edits and removes a single condition
 * through the API client. The GET Create and Edit actions pick a concrete parameter view model by
 * condition type and render it with the shared content partial
 * "SLAConditions/EditableSLACondition". The POST actions cast the bound base model back to that
 * concrete type by its ConditionType, so it can build the matching create or update command. The
 * picker steps store nothing on the server and only echo the chosen id as JSON. Category
 * conditions reload the issue category tree every time their form is rendered or rerendered.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.Console.Models.HelpDesk.SLACondition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Queries;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// The API client, the mapper and the JsonNotSucceed*Partial and ApplyModelErrors helpers used
    /// below come from BaseHorizonController. Each action is guarded by AuthorizePolice with its
    /// own permission code, so listing, adding, editing and removing can be granted separately.
    /// </summary>
    public class SLAConditionsController : BaseHorizonController
    {
        /// <summary>
        /// Only the two picker view models use this; their constructors take the localizer to build
        /// their option lists.
        /// </summary>
        IStringLocalizer<SharedResource> sharedLocalizer; 
        #region Constructor
        /// <summary>
        /// The API context, notification service and mapper go straight to the base class, and only
        /// the localizer is kept on this class.
        /// </summary>
        public SLAConditionsController(
            ApiContext apiContext,
            IStringLocalizer<SharedResource> sharedLocalizer,
            NotificationService notificationService,
            IMapper mapper
        ) : base(apiContext, notificationService, mapper)
        {
            this.sharedLocalizer = sharedLocalizer;
        }
        #endregion

        #region All
        /// <summary>
        /// Data source for the conditions grid. Given an SLA definition id, it asks the API only
        /// for conditions tied to that definition and action type; otherwise it fetches every
        /// condition. The incoming HTTP Request is handed to the API client in both cases.
        /// </summary>
        [AuthorizePolice(PermissionCode.AccessToPreviewSLAConditionList)]
        public async Task<JsonResult> All(
            [DataSourceRequest] DataSourceRequest request,
            Guid? slaDefinitionId,
            SLAConditionActionType actionType
        )
        {
            List<SLAConditionDto> _conditions = null;
            List<SLAConditionVM> _conditionVM = null;
            // A null slaDefinitionId means actionType is ignored entirely, because GetAllAsync
            // takes no action type.
            if (slaDefinitionId.HasValue)
            {
                _conditions = await apiContext.SLAConditions.GetAllRelatedToSLADefinition(
                    slaDefinitionId!.Value,
                    actionType,
                    Request
                );
            }
            else
            {
                _conditions = await apiContext.SLAConditions.GetAllAsync(Request);
            }
            // The whole fetched list is mapped before any paging, so every row is converted even
            // when the grid shows one page.
            _conditionVM = mapper.Map<List<SLAConditionVM>>(_conditions);
            // ToDataSourceResult applies the Kendo request's paging, sorting, filtering and
            // grouping to the in-memory list, so the API is not asked to page.
            return Json(_conditionVM.ToDataSourceResult(request));
        }
        #endregion

        #region SelectSLAConditionActionType
        /// <summary>
        /// First picker step: renders the partial with the localized list of action types to choose
        /// from.
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToAddSLACondition)]
        public IActionResult SelectSLAConditionActionType()
        {
            return PartialView(new SelectSLAConditionActionTypeVM(sharedLocalizer));
        }

        /// <summary>
        /// On an invalid post, the partial is rerendered from a brand new view model. The option
        /// list is rebuilt, but the user's selection is not carried back.
        /// </summary>
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddSLACondition)]
        public async Task<IActionResult> SelectSLAConditionActionType(SelectSLAConditionActionTypeVM model)
        {
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial(
                    nameof(SelectSLAConditionActionType),
                    new SelectSLAConditionActionTypeVM(sharedLocalizer)
                );
            }
            // Nothing is kept server side. The chosen id only travels back in this JSON, so the
            // next step must receive it again from the client.
            return Json(new
            {
                IsSucceed = true,
                ActionType = model.SelectedSLAConditionActionTypeId,
            });
        }
        #endregion

        #region SelectSLAConditionType
        /// <summary>
        /// Second picker step, same pattern as the action type step, but listing the condition
        /// types.
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToAddSLACondition)]
        public IActionResult SelectSLAConditionType()
        {
            return PartialView(new SelectSLAConditionTypeVM(sharedLocalizer));
        }

        /// <summary>
        /// Validation failure returns a fresh picker without the posted choice, as in
        /// SelectSLAConditionActionType.
        /// </summary>
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddSLACondition)]
        public async Task<IActionResult> SelectSLAConditionType(SelectSLAConditionTypeVM model)
        {
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial(
                    nameof(SelectSLAConditionType),
                    new SelectSLAConditionTypeVM(sharedLocalizer)
                );
            }
            // Only the selected condition type id is returned. It matches the conditionTypeId that
            // Create's switch dispatches on.
            return Json(new
            {
                IsSucceed = true,
                ConditionType = model.SelectedSLAConditionTypeId,
            });
        }
        #endregion

        #region Create
        /// <summary>
        /// Builds an empty editor for the chosen condition type. actionTypeId and slaDefinitionId
        /// are only stamped onto the model; they do not affect which view model is chosen.
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToAddSLACondition)]
        public async Task<IActionResult> Create(int actionTypeId, int conditionTypeId, Guid? slaDefinitionId)
        {
            // Precondition: conditionTypeId must match one of the cases below. vm is set only
            // there, and the lines after the switch dereference it.
            BaseConditionParamsVM vm = null;

            switch (conditionTypeId)
            {
                // Only the category type loads data up front, the category tree for its dropdown.
                // Every other type starts from a parameterless, empty view model.
                case (int)SLAConditionType.IssueCategory:
                    vm = new IssueCategoryConditionParamsVM()
                    {
                        Categories = await GetIssueCategories(),
                    };
                    break;
                case (int)SLAConditionType.IssueStatus:
                    vm = new IssueStatusConditionParamsVM();
                    break;
                case (int)SLAConditionType.IssuePriority:
                    vm = new IssuePriorityConditionParamsVM();
                    break;
                case (int)SLAConditionType.IssueServiceCompany:
                    vm = new IssueServiceCompanyConditionParamsVM();
                    break;
                case (int)SLAConditionType.IssueReporterOrganization:
                    vm = new IssueReporterOrganizationConditionParamsVM();
                    break;
                case (int)SLAConditionType.IssueReporterOrganizationBit:
                    vm = new IssueReporterOrganizationBitConditionParamsVM();
                    break;
                case (int)SLAConditionType.IssueReporterOrganizationNumeric:
                    vm = new IssueReporterOrganizationNumericConditionParamsVM();
                    break;
                case (int)SLAConditionType.IssueReporterOrganizationDictionary:
                    vm = new IssueReporterOrganizationDictionaryConditionParamsVM();
                    break;
                case (int)SLAConditionType.IssueType:
                    vm = new IssueTypeConditionParamsVM();
                    break;
                case (int)SLAConditionType.CommunicationChannel:
                    vm = new CommunicationChannelConditionParamsVM();
                    break;
                case (int)SLAConditionType.LastComment:
                    vm = new IssueLastCommentParamsVM();
                    break;
                case (int)SLAConditionType.FormAttributeBool:
                    // Both form attribute types use view models from the Core form attribute
                    // condition namespace rather than the help desk ones, so they are written
                    // fully qualified.
                    vm = new Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions.BooleanConditionParamsVM();
                    break;
                case (int)SLAConditionType.FormAttributeDictionary:
                    vm = new Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions.DictionaryConditionParamsVM();
                    break;
                case (int)SLAConditionType.IssueDateDifference:
                    vm = new IssueDateDifferenceParamsVM();
                    break;
                case (int)SLAConditionType.IssueCostCenter:
                    vm = new IssueCostCenterConditionParamsVM();
                    break;
                case (int)SLAConditionType.IssueLastCommentIsInternalEntry:
                    vm = new IssueLastCommentIsInternalEntryConditionParamsVM();
                    break;
                case (int)SLAConditionType.IssueReporterParams:
                    vm = new IssueReporterParamsParamsVM();
                    break;
                case (int)SLAConditionType.IssueWorkflowStage:
                    vm = new IssueWorkflowStageConditionParamsVM();
                    break;
                case (int)SLAConditionType.IssueAsset:
                    vm = new IssueAssetConditionParamsVM();
                    break;
                case (int)SLAConditionType.IssueRelatedConfigurationItems:
                    vm = new IssueRelatedConfigurationItemsParamsVM();
                    break;
                case (int)SLAConditionType.IssueAssigneeGroup:
                    vm = new IssueAssigneeGroupConditionParamsVM();
                    break;
            }

            // The definition id may be null, which matches All listing every condition when no
            // definition is given.
            vm.SLADefinitionId = slaDefinitionId;
            vm.SLAConditionActionTypeId = actionTypeId;
            // PartialView(vm) with no view name renders the view named after this action, Create.
            // ContentPartialViewName travels in the model to name the inner partial that holds the
            // editable fields.
            vm.ContentPartialViewName = "SLAConditions/EditableSLACondition";

            return PartialView(vm);
        }

        /// <summary>
        /// The form limits allow multipart bodies and single values up to 40,000,000 bytes and up
        /// to 10,000 form values, and DisableRequestSizeLimit lifts the server's own body cap. The
        /// casts below require model to actually be the concrete view model for its ConditionType.
        /// </summary>
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddSLACondition)]
        [DisableRequestSizeLimit]
        [RequestFormLimits(
            MultipartBodyLengthLimit = 40_000_000,
            ValueLengthLimit = 40_000_000,
            ValueCountLimit = 10_000
        )]
        public async Task<IActionResult> Create(BaseConditionParamsVM model)
        {
            if (!ModelState.IsValid)
            {
                // The category tree is fetched again so the rerendered form has its dropdown
                // options. This cast runs outside the try block, so a model of another type would
                // throw unhandled here.
                if (model.ConditionType == (int)SLAConditionType.IssueCategory)
                    ((IssueCategoryConditionParamsVM)model).Categories = await GetIssueCategories();
                // Set again before rerendering, just as the GET action sets it, so the failed form
                // shows the same content partial.
                model.ContentPartialViewName = "SLAConditions/EditableSLACondition";
                return await JsonNotSucceedCreatePartial(model);
            }

            try
            {
                // When ConditionType matches none of the branches, command stays null. The
                // assignment after the chain then throws, and the catch below turns that into a
                // form error.
                CreateConditionCommand command = null;
                if (model.ConditionType == (int)SLAConditionType.IssueCategory)
                {
                    command = ((IssueCategoryConditionParamsVM)model).GetCreateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueStatus)
                {
                    command = ((IssueStatusConditionParamsVM)model).GetCreateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssuePriority)
                {
                    command = ((IssuePriorityConditionParamsVM)model).GetCreateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueServiceCompany)
                {
                    command = ((IssueServiceCompanyConditionParamsVM)model).GetCreateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueReporterOrganization)
                {
                    command = ((IssueReporterOrganizationConditionParamsVM)model).GetCreateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueReporterOrganizationBit)
                {
                    command = ((IssueReporterOrganizationBitConditionParamsVM)model).GetCreateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueReporterOrganizationNumeric)
                {
                    command = ((IssueReporterOrganizationNumericConditionParamsVM)model).GetCreateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueReporterOrganizationDictionary)
                {
                    command = ((IssueReporterOrganizationDictionaryConditionParamsVM)model).GetCreateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueType)
                {
                    command = ((IssueTypeConditionParamsVM)model).GetCreateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.CommunicationChannel)
                {
                    command = ((CommunicationChannelConditionParamsVM)model).GetCreateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.LastComment)
                {
                    command = ((IssueLastCommentParamsVM)model).GetCreateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.FormAttributeBool)
                {
                    command = ((Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions.BooleanConditionParamsVM)model).GetCreateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.FormAttributeDictionary)
                {
                    command = ((Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions.DictionaryConditionParamsVM)model).GetCreateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueDateDifference)
                {
                    command = ((IssueDateDifferenceParamsVM)model).GetCreateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueCostCenter)
                {
                    command = ((IssueCostCenterConditionParamsVM)model).GetCreateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueLastCommentIsInternalEntry)
                {
                    command = ((IssueLastCommentIsInternalEntryConditionParamsVM)model).GetCreateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueReporterParams)
                {
                    command = ((IssueReporterParamsParamsVM)model).GetCreateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueWorkflowStage)
                {
                    command = ((IssueWorkflowStageConditionParamsVM)model).GetCreateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueAsset)
                {
                    command = ((IssueAssetConditionParamsVM)model).GetCreateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueRelatedConfigurationItems)
                {
                    command = ((IssueRelatedConfigurationItemsParamsVM)model).GetCreateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueAssigneeGroup)
                {
                    command = ((IssueAssigneeGroupConditionParamsVM)model).GetCreateSLAConditionCommand();
                }
                // These shared fields are copied from the base model after the type-specific
                // builder has run, so they replace whatever the builder set for them.
                command.Name = model.Name;
                command.Operator = model.Operator;
                command.ConditionKind = model.ConditionKind;

                // Only 201 Created counts as success. Any other status is handed to
                // ApplyModelErrors.
                var response = await apiContext.SLAConditions.Create(command);
                if (response.StatusCode != System.Net.HttpStatusCode.Created)
                {
                    // The form is returned only if ApplyModelErrors leaves ModelState invalid. If
                    // it adds no error, execution falls through to the success JSON even though
                    // the status was not 201.
                    ApplyModelErrors(response);
                    if (!ModelState.IsValid)
                        return await JsonNotSucceedCreatePartial(model);
                }
            }
            catch (Exception ex)
            {
                // Any failure in building or sending the command is shown as a form-level error:
                // the empty key attaches it to the whole model rather than a field. This covers
                // invalid casts, a null command and API client exceptions.
                ModelState.AddModelError("", ex.Message);
                model.ContentPartialViewName = "SLAConditions/EditableSLACondition";
                return await JsonNotSucceedCreatePartial(model);
            }

            return Json(new
            {
                IsSucceed = true,
            });
        }
        #endregion

        #region Edit
        /// <summary>
        /// Loads the stored condition and wraps it in the concrete view model for its type,
        /// mirroring the switch in the GET Create. An unknown ConditionType leaves vm null, and the
        /// line that sets ContentPartialViewName then dereferences it.
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToEditSLACondition)]
        public async Task<IActionResult> Edit(Guid id)
        {
            SLAConditionDto condition = await apiContext.SLAConditions.GetAsync(id);
            BaseConditionParamsVM vm = null;

            if (condition.ConditionType == (int)SLAConditionType.IssueCategory)
            {
                // As in Create, only the category type preloads the category tree, here alongside
                // the values taken from the stored condition.
                vm = new IssueCategoryConditionParamsVM(condition)
                {
                    Categories = await GetIssueCategories(),
                };
            }
            else if (condition.ConditionType == (int)SLAConditionType.IssueStatus)
            {
                vm = new IssueStatusConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)SLAConditionType.IssuePriority)
            {
                vm = new IssuePriorityConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)SLAConditionType.IssueServiceCompany)
            {
                vm = new IssueServiceCompanyConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)SLAConditionType.IssueReporterOrganization)
            {
                vm = new IssueReporterOrganizationConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)SLAConditionType.IssueReporterOrganizationBit)
            {
                vm = new IssueReporterOrganizationBitConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)SLAConditionType.IssueReporterOrganizationNumeric)
            {
                vm = new IssueReporterOrganizationNumericConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)SLAConditionType.IssueReporterOrganizationDictionary)
            {
                vm = new IssueReporterOrganizationDictionaryConditionParamsVM(condition);

                // The stored condition keeps dictionary values as text, but the editor works with
                // dictionary entry ids, so they are translated here. The left operand attribute is
                // looked up among the Structures module form attributes. It must be among them,
                // since FirstOrDefault's null result is dereferenced straight away.
                var formAttributes = await apiContext.FormAttributeClient.WithAttributes().GetAllAsync(MHModule.Structures);
                var attribute = formAttributes.FirstOrDefault(c => c.Attribute.Id == condition.LeftOperandAttributeId).Attribute;
                // Attributes of any other data type keep DictionaryValues exactly as the view
                // model constructor set them.
                if (attribute.DataType == AttributeDataType.DictionaryValue)
                {
                    // For a dictionary attribute, DictionaryDefinitionId must have a value, or
                    // .Value throws. The definition is read through the cached dictionary client.
                    var dictionary = await apiContext.CachedDictionaryDefinitions.GetAsync(attribute.DictionaryDefinitionId.Value);
                    var converted = (IssueReporterOrganizationDictionaryConditionParamsVM)vm;
                    // Keeps every dictionary entry whose Value appears among the stored values and
                    // replaces the list with those entries' ids as strings. For example, stored
                    // ["A","B"] against entries (X,"A"), (Y,"B"), (Z,"C") gives ["X","Y"]. Stored
                    // values with no matching entry are dropped, and the result follows dictionary
                    // order.
                    converted.DictionaryValues = dictionary.Values.Where(v => converted.DictionaryValues.Any(d => d == v.Value)).Select(c => c.Id.ToString()).ToList();
                }
            }

            else if (condition.ConditionType == (int)SLAConditionType.IssueType)
            {
                vm = new IssueTypeConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)SLAConditionType.CommunicationChannel)
            {
                vm = new CommunicationChannelConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)SLAConditionType.LastComment)
            {
                vm = new IssueLastCommentParamsVM(condition);
            }
            else if (condition.ConditionType == (int)SLAConditionType.FormAttributeBool)
            {
                vm = new Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions.BooleanConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)SLAConditionType.FormAttributeDictionary)
            {
                vm = new Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions.DictionaryConditionParamsVM(condition);

                // The dialog offers every issue dictionary attribute, on a form or not.
                var attribute = await apiContext.AttributeDefinitions.GetAsync(condition.LeftOperandAttributeId.Value);
                // The same value-to-id translation as the reporter organization case, but the
                // attribute definition is fetched directly by LeftOperandAttributeId instead of
                // being searched among form attributes. LeftOperandAttributeId must therefore be
                // set for this type.
                if (attribute.DataType == AttributeDataType.DictionaryValue)
                {
                    var dictionary = await apiContext.CachedDictionaryDefinitions.GetAsync(attribute.DictionaryDefinitionId.Value);
                    var converted = (Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions.DictionaryConditionParamsVM)vm;
                    // Because the filter runs over dictionary entries, a stored value repeated
                    // twice still yields one id. Two entries that share one Value would both be
                    // selected.
                    converted.DictionaryValues = dictionary.Values.Where(v => converted.DictionaryValues.Any(d => d == v.Value)).Select(c => c.Id.ToString()).ToList();
                }
            }
            else if (condition.ConditionType == (int)SLAConditionType.IssueDateDifference)
            {
                vm = new IssueDateDifferenceParamsVM(condition);
            }
            else if (condition.ConditionType == (int)SLAConditionType.IssueCostCenter)
            {
                vm = new IssueCostCenterConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)SLAConditionType.IssueLastCommentIsInternalEntry)
            {
                vm = new IssueLastCommentIsInternalEntryConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)SLAConditionType.IssueReporterParams)
            {
                vm = new IssueReporterParamsParamsVM(condition);
            }
            else if (condition.ConditionType == (int)SLAConditionType.IssueWorkflowStage)
            {
                vm = new IssueWorkflowStageConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)SLAConditionType.IssueAsset)
            {
                vm = new IssueAssetConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)SLAConditionType.IssueRelatedConfigurationItems)
            {
                vm = new IssueRelatedConfigurationItemsParamsVM(condition);
            }
            else if (condition.ConditionType == (int)SLAConditionType.IssueAssigneeGroup)
            {
                vm = new IssueAssigneeGroupConditionParamsVM(condition);
            }

            // Every type renders through the same content partial, and the outer view is the one
            // named Edit.
            vm.ContentPartialViewName = "SLAConditions/EditableSLACondition";

            return PartialView(vm);
        }

        /// <summary>
        /// Same form limits as the POST Create. The model must again be the concrete view model for
        /// its ConditionType, since each branch below casts to it.
        /// </summary>
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditSLACondition)]
        [DisableRequestSizeLimit]
        [RequestFormLimits(
            MultipartBodyLengthLimit = 40_000_000,
            ValueLengthLimit = 40_000_000,
            ValueCountLimit = 10_000
        )]
        public async Task<IActionResult> Edit(BaseConditionParamsVM model)
        {
            if (!ModelState.IsValid)
            {
                // As in Create, the category tree is refetched so the rerendered form has its
                // options. The cast sits outside the try block.
                if (model.ConditionType == (int)SLAConditionType.IssueCategory)
                {
                    ((IssueCategoryConditionParamsVM)model).Categories = await GetIssueCategories();
                }
                model.ContentPartialViewName = "SLAConditions/EditableSLACondition";
                return await JsonNotSucceedEditPartial(model);
            }

            try
            {
                // Same dispatch as in Create, but each view model builds an update command. An
                // unmatched ConditionType leaves command null, and the next line throws into the
                // catch.
                UpdateConditionCommand command = null;
                if (model.ConditionType == (int)SLAConditionType.IssueCategory)
                {
                    command = ((IssueCategoryConditionParamsVM)model).GetUpdateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueStatus)
                {
                    command = ((IssueStatusConditionParamsVM)model).GetUpdateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssuePriority)
                {
                    command = ((IssuePriorityConditionParamsVM)model).GetUpdateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueServiceCompany)
                {
                    command = ((IssueServiceCompanyConditionParamsVM)model).GetUpdateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueReporterOrganization)
                {
                    command = ((IssueReporterOrganizationConditionParamsVM)model).GetUpdateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueReporterOrganizationBit)
                {
                    command = ((IssueReporterOrganizationBitConditionParamsVM)model).GetUpdateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueReporterOrganizationNumeric)
                {
                    command = ((IssueReporterOrganizationNumericConditionParamsVM)model).GetUpdateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueReporterOrganizationDictionary)
                {
                    command = ((IssueReporterOrganizationDictionaryConditionParamsVM)model).GetUpdateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueType)
                {
                    command = ((IssueTypeConditionParamsVM)model).GetUpdateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.CommunicationChannel)
                {
                    command = ((CommunicationChannelConditionParamsVM)model).GetUpdateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.LastComment)
                {
                    command = ((IssueLastCommentParamsVM)model).GetUpdateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.FormAttributeBool)
                {
                    command = ((Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions.BooleanConditionParamsVM)model).GetUpdateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.FormAttributeDictionary)
                {
                    command = ((Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions.DictionaryConditionParamsVM)model).GetUpdateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueDateDifference)
                {
                    command = ((IssueDateDifferenceParamsVM)model).GetUpdateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueCostCenter)
                {
                    command = ((IssueCostCenterConditionParamsVM)model).GetUpdateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueLastCommentIsInternalEntry)
                {
                    command = ((IssueLastCommentIsInternalEntryConditionParamsVM)model).GetUpdateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueReporterParams)
                {
                    command = ((IssueReporterParamsParamsVM)model).GetUpdateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueWorkflowStage)
                {
                    command = ((IssueWorkflowStageConditionParamsVM)model).GetUpdateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueAsset)
                {
                    command = ((IssueAssetConditionParamsVM)model).GetUpdateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueRelatedConfigurationItems)
                {
                    command = ((IssueRelatedConfigurationItemsParamsVM)model).GetUpdateSLAConditionCommand();
                }
                else if (model.ConditionType == (int)SLAConditionType.IssueAssigneeGroup)
                {
                    command = ((IssueAssigneeGroupConditionParamsVM)model).GetUpdateSLAConditionCommand();
                }
                // model.Id must be set. A null Id throws on .Value, and the catch reports that as
                // a form error.
                command.Id = model.Id.Value;
                command.Name = model.Name;
                command.Operator = model.Operator;
                // The id is sent both inside the command and as a separate argument to Update.
                // Only 200 OK counts as success.
                var response = await apiContext.SLAConditions.Update(command, model.Id.Value);
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    // As in Create, the form is returned only when ApplyModelErrors actually adds
                    // errors; otherwise the success JSON follows.
                    ApplyModelErrors(response);
                    if (!ModelState.IsValid)
                        return await JsonNotSucceedEditPartial(model);
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including failed casts, a null command and a missing Id, become a
                // form-level error on the rerendered edit form.
                ModelState.AddModelError("", ex.Message);
                model.ContentPartialViewName = "SLAConditions/EditableSLACondition";
                return await JsonNotSucceedEditPartial(model);
            }

            return Json(new
            {
                IsSucceed = true,
            });
        }
        #endregion

        #region Remove
        /// <summary>
        /// Deletes by id and maps the API result to a bare status for the caller.
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToRemoveSLACondition)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var response = await apiContext.SLAConditions.RemoveAsync(id);
            // Only 204 No Content from the API is success. Any other status is returned to the
            // client as a plain 400 with no details.
            if (response != System.Net.HttpStatusCode.NoContent)
            {
                return BadRequest();
            }

            return NoContent();
        }
        #endregion

        /// <summary>
        /// Builds the option list for category conditions: it loads all issue categories, maps them
        /// to category view models, then converts them into Kendo dropdown tree items. Create and
        /// Edit call it both on first render and when a failed post is rerendered.
        /// </summary>
        private async Task<List<Kendo.Mvc.UI.DropDownTreeItemModel>> GetIssueCategories()
        {
            List<Pelbefen.Web.DTO.HelpDesk.IssueCategory.IssueCategoryDto>? availableIssueCategories
                = await apiContext.IssueCategories.GetAllAsync();

            var vm = mapper.Map<List<Pelbefen.Web.Console.Models.HelpDesk.IssueCategory.IssueCategoryVM>>(availableIssueCategories);
            
            // Cast<IDropDownTreeItemModel> is checked only at run time, so every mapped category
            // view model must implement that interface, or enumeration throws
            // InvalidCastException.
            return new DropDownTreeItemModelConverter().Convert(vm.Cast<IDropDownTreeItemModel>().ToList());
        }
    }
}
