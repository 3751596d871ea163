/*
 * Serves the console's rule-condition dialogs. It returns a rule's stored conditions as JSON,
 * offers either a new condition type or an unattached existing condition, renders a type-specific
 * parameter form, and turns posted forms into create, update, link or remove calls on apiContext.
 * Every write path first checks a module-specific permission. Posts take the module from the
 * stored rule, while form requests take it from the query. The integer condition type is
 * dispatched in four parallel chains (create form, create command, edit form, update command), so
 * a new type needs a branch in each.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.AgentInventory.RuleConditions;
using Pelbefen.Web.Console.Models.CMDB.AssetCondition;
using Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;
using Pelbefen.Web.Console.Models.CMDB.RuleConditions;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.DocumentCondition;
using Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCategory;
using Pelbefen.Web.Console.Models.HelpDesk.RuleCondition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Queries;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Flurl;
using Kendo.Mvc;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Localization;
using System.Xml.Linq;
using System.Xml.XPath;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Pelbefen.Web.Console.Models.UserManagement.UserGroupCondition;
using Pelbefen.Web.Console.Models.UserManagement.UserCondition;
using Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBaseCondition;
using Dates.Recurring;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using Pelbefen.Web.DTO.Core.Document.Queries;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Every action uses apiContext and mapper, which the constructor hands to the base class. The
    /// JsonNotSucceed helpers, ApplyModelErrors and JsonSucced are called here but are not defined
    /// in this class.
    /// </summary>
    public class RuleConditionsController : BaseHorizonController
    {
        /// <summary>
        /// Needed only by the type-picker view models and by RuleConditionTypeVM for localized type
        /// names. The parameter-form view models are built without it.
        /// </summary>
        private readonly IStringLocalizer<RuleConditionsController> localizer;

        /// <summary>
        /// apiContext, notificationService and mapper are forwarded to the base controller. The
        /// localizer is the only dependency this class stores itself.
        /// </summary>
        public RuleConditionsController(ApiContext apiContext, IStringLocalizer<RuleConditionsController> localizer, NotificationService notificationService, IMapper mapper) : base(apiContext, notificationService, mapper)
        {
            this.localizer = localizer;
        }

        #region QueryAPI

        /// <summary>
        /// Returns the stored condition definitions as JSON for client scripts. The module enum
        /// reaches the API as its integer value. ruleId and businessObject are optional filters
        /// passed through unchanged. Remove uses the same query with both filters null to get every
        /// condition of a module.
        /// </summary>
        public async Task<IActionResult> All(Guid? ruleId, MHModule module, int? businessObject)
        {            
            // The whole list is serialized as the API returns it, with no paging or projection, so
            // callers receive every field of every matching definition.
            List<RuleConditionDefinitionDto> model = await apiContext.RuleConditionDefinitions.GetAll(ruleId, (int)module, businessObject);

            return Json(model);
        }

        #endregion

        /// <summary>
        /// Renders the condition-type picker for a module and an optional business object. The
        /// view-path string given to the view model is repeated in the POST handler's error path,
        /// so both must change together.
        /// </summary>
        public async Task<IActionResult> SelectType(MHModule module, int? businessObject)
        {
            SelectRuleConditionTypeVM model = new SelectRuleConditionTypeVM(localizer, module, businessObject, "RuleConditions/SelectConditionType");

            return PartialView(model);
        }

        [HttpPost]
        public async Task<IActionResult> SelectType(SelectRuleConditionTypeVM model)
        {
            if (!this.ModelState.IsValid)
            {
                // The posted model is not re-rendered as is. A fresh model is built from the
                // posted Module and BusinessObject so its option list is recomputed, while
                // ModelState, which holds the validation errors, is left untouched for the
                // partial.
                JsonResult ajaxResult = await this.JsonNotSucceedPartial("SelectType", new SelectRuleConditionTypeVM(localizer, model.Module, model.BusinessObject, "RuleConditions/SelectConditionType"));
                return ajaxResult;
            }

            return Json(new { selected = true, ConditionTypeId = model.SelectedConditionTypeId });
        }

        /// <summary>
        /// Builds a picker that offers either a new condition type or an existing condition to
        /// attach. Existing candidates are computed only when both ruleId and conditionId are given
        /// and the chosen condition is a leaf reachable from the rule's starting condition. In
        /// every other case the model keeps whatever its constructor set.
        /// </summary>
        public async Task<IActionResult> SelectTypeOrExistingCondition(MHModule module, int? businessObject, Guid? ruleId = null, Guid? conditionId = null)
        {
            SelectRuleConditionTypeOrExistingConditionVM model = new SelectRuleConditionTypeOrExistingConditionVM(localizer, module, businessObject);

            // Both ids are required. The rule supplies StartingConditionId, and the rule's
            // condition list supplies the true and false links that the walk below follows.
            if (ruleId != null && conditionId != null)
            {
                // The rule is loaded only to learn its StartingConditionId, the root from which
                // the chosen condition must be reachable for candidates to be offered.
                RuleDefinitionDto rule = await apiContext.RuleDefinitions.GetAsync((Guid)ruleId);
                // Same query as All, filtered by this rule, module and business object, so only
                // the rule's own conditions are inspected as parents or as candidates.
                List<RuleConditionDefinitionDto> conditions = await apiContext.RuleConditionDefinitions.GetAll(ruleId, (int)module, businessObject);

                // conditionId has to be among the fetched conditions, because its properties are
                // read next without a null check.
                var condition = conditions.FirstOrDefault(x => x.Id == conditionId);
                // A leaf has neither a true nor a false continuation. Existing conditions are
                // offered only when the chosen condition is such a leaf.
                bool mustBeLast = (condition.ContinueWithCheckIfFalse == null && condition.ContinueWithCheckIfTrue == null);

                // The walk climbs from the chosen condition through its parents until none is
                // found. inChain turns true if the rule's starting condition is passed on the way,
                // which separates a condition linked to the start from one in a fragment not
                // connected to it.
                bool inChain = false;
                // The walk starts at the chosen condition itself, so a chosen condition that is
                // the start also sets inChain. It is then excluded from the candidates anyway,
                // because it is both the chosen and the starting condition.
                Guid? lastConditionId = conditionId;
                while (lastConditionId != null)
                {
                    // The parent is the first condition whose true or false continuation equals
                    // the current id. When several conditions point at the same one, only the
                    // first found is followed.
                    var parentCondition = conditions.FirstOrDefault(x => x.ContinueWithCheckIfFalse == lastConditionId || x.ContinueWithCheckIfTrue == lastConditionId);
                    // The start test looks at the current id before moving up. This way the
                    // starting condition, which usually has no parent, is still tested on the
                    // final pass.
                    if (lastConditionId == rule.StartingConditionId)
                    {
                        inChain = true;
                    }
                    // Example: start A continues to B on true, B continues to C on false, and C is
                    // chosen. Pass one: current C, parent B. Pass two: current B, parent A. Pass
                    // three: current A matches the start, inChain becomes true, no parent is
                    // found, the current id becomes null and the loop ends.
                    lastConditionId = parentCondition?.Id;
                }


                // Candidates exclude the chosen condition, the starting condition and any
                // condition that another condition already continues to, so only unattached
                // conditions are offered. In the example above, B is excluded because A points at
                // it. A condition D that nothing links to remains and is the one offered.
                if (inChain && mustBeLast)
                {
                    // The inner test skips x itself, so a condition whose own continuation points
                    // back at it still counts as unattached. The result is materialized with
                    // ToList before the view reads it.
                    model.AvalaibleConditionDefinitions = conditions
                        .Where(x => x.Id != conditionId && x.Id != rule.StartingConditionId)
                        .Where(x => conditions.Where(y => y.Id != x.Id).All(y => y.ContinueWithCheckIfFalse != x.Id && y.ContinueWithCheckIfTrue != x.Id))
                        .ToList();
                }
            }

            // When either id is missing, or the chosen condition is not a reachable leaf, the view
            // gets the model without any candidates added here.
            return PartialView(model);
        }

        [HttpPost]
        public async Task<IActionResult> SelectTypeOrExistingCondition(SelectRuleConditionTypeOrExistingConditionVM model)
        {
            // The ModelState entry for SelectedConditionTypeId is removed first, because choosing
            // an existing condition can leave it empty. CustomValidation runs afterwards, so any
            // error it adds under that key is kept.
            ModelState.Remove("SelectedConditionTypeId");
            model.CustomValidation(ModelState, localizer);
            if (!this.ModelState.IsValid)
            {
                // On failure the picker is rebuilt from Module and BusinessObject only. The
                // existing-condition candidates that the GET action adds from ruleId and
                // conditionId are not added on this path.
                JsonResult ajaxResult = await this.JsonNotSucceedPartial("SelectTypeOrExistingCondition", new SelectRuleConditionTypeOrExistingConditionVM(localizer, model.Module, model.BusinessObject));
                return ajaxResult;
            }

            // The display text stays null when an existing condition was picked instead of a type.
            string selectedConditionTypeText = null;
            if (model.SelectedConditionTypeId != null)
            {
                // The nullable id is cast to int and then to RuleConditionType.
                // RuleConditionTypeVM then supplies the localized DisplayName shown to the client.
                selectedConditionTypeText = new RuleConditionTypeVM((RuleConditionType)(int)model.SelectedConditionTypeId, localizer).DisplayName;
            }

            // selectedConditionDefType is true when an existing condition was chosen. Both ids are
            // returned, and one of them may be null, so the client reads the flag first.
            return Json(new {
                selected = true,
                selectedConditionDefType = model.SelectedConditionDefinitionId != null,
                SelectedConditionTypeId = model.SelectedConditionTypeId,
                selectedConditionTypeText = selectedConditionTypeText,
                selectedConditionDefinitionId = model.SelectedConditionDefinitionId
            });
        }

        /// <summary>
        /// Renders an empty parameter form for the chosen type. conditionId is the condition the
        /// new one will follow, and checkOnTrue says whether it hangs on that parent's true or
        /// false result. Both travel in the form to the POST.
        /// </summary>
        public async Task<IActionResult> Create(MHModule module, int conditionTypeId, Guid? ruleId, Guid? conditionId, bool checkOnTrue)
        {

            // Permission is checked against the module named in the request. HelpDesk,
            // DocumentManagement and UserManagement have dedicated add codes. AssetManagement and
            // CMDB share the CMDB full-access code, and DTM and System use their own full-access
            // codes.
            switch (module)
            {
                case MHModule.HelpDesk:
                    if (!User.HasPermission(PermissionCode.PossibilityToAddHelpdeskRuleCondition))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.AssetManagement:
                    if (!User.HasPermission(PermissionCode.FullAccessToCMDBRuleDefinitions))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.CMDB:
                    if (!User.HasPermission(PermissionCode.FullAccessToCMDBRuleDefinitions))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.DocumentManagement:
                    if (!User.HasPermission(PermissionCode.PossibilityToAddDocumentRuleCondition))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.DTM:
                    if (!User.HasPermission(PermissionCode.FullAccessToDesktopAgentRules))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.UserManagement:
                    if (!User.HasPermission(PermissionCode.PossibilityToAddManagementRuleCondition))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.System:
                    if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
                    {
                        return Forbid();
                    }
                    break;
                // Any module that is not listed, such as Structures, is refused outright, whatever
                // permissions the user holds.
                default:
                    return Forbid();
            }

            BaseConditionParamsVM model = null;

            // Each case picks the view-model subclass for one condition type. That subclass owns
            // the type's fields and, on save, builds the command sent to the API. Plain
            // parameterless construction is enough for every type except the category type.
            switch (conditionTypeId)
            {
                case (int)RuleConditionType.IssueCategory:
                    // Only the category form needs data before it renders: the category tree for
                    // its picker, fetched through GetIssueCategories.
                    model = new IssueCategoryConditionParamsVM { Categories = await GetIssueCategories() };
                    break;
                case (int)RuleConditionType.IssueStatus:
                    model = new IssueStatusConditionParamsVM();
                    break;
                // Built empty here; on save it uses the builder without the mapper, unlike the
                // other date-difference types further down.
                case (int)RuleConditionType.IssueStatusLastChangeDateDifference:
                    model = new IssueStatusLastChangedDateDifferenceParamsVM();
                    break;
                case (int)RuleConditionType.IssueImpact:
                    model = new IssueImpactConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssuePriority:
                    model = new IssuePriorityConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueUrgency:
                    model = new IssueUrgencyConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueSubject:
                    model = new IssueSubjectConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueDescription:
                    model = new IssueDescriptionConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueAuthor:
                    model = new IssueAuthorConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueAuthorManager:
                    model = new IssueAuthorManagerParamsVM();
                    break;
                case (int)RuleConditionType.IssueAuthorCostCenter:
                    model = new IssueAuthorCostCenterParamsVM();
                    break;
                case (int)RuleConditionType.IssueReporter:
                    model = new IssueReporterConditionParamsVM();
                    break;
				case (int)RuleConditionType.IssueObserver:
					model = new IssueObserverConditionParamsVM();
					break;
				case (int)RuleConditionType.IssueReporterOrganization:
                    model = new IssueReporterOrganizationConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueReporterOrganizationBitAttribute:
                    model = new IssueReporterOrganizationBitConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueReporterOrganizationNumericAttribute:
                    model = new IssueReporterOrganizationNumericConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueReporterOrganizationDictionaryAttribute:
                    model = new IssueReporterOrganizationDictionaryConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueAssignee:
                    model = new IssueAssigneeConditionParamsVM();
                    break;
                // Both SLA types start empty. Their create and update commands come from the
                // parameterless builders on the same subtypes.
                case (int)RuleConditionType.IssueSLARemainingTime:
                    model = new SLARemainingTimeConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueSLARemainingTimePercentage:
                    model = new SLARemainingTimePercentageConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueServiceCompany:
                    model = new IssueServiceCompanyConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueType:
                    model = new IssueTypeConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueCommunicationChannel:
                    model = new CommunicationChannelConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueMailBoxConfiguration:
                    model = new IssueMailBoxConfigurationConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueLastComment:
                    model = new IssueLastCommentParamsVM();
                    break;
                case (int)RuleConditionType.IssueLastCommentContent:
                    model = new IssueLastCommentContentParamsVM();
                    break;
                case (int)RuleConditionType.AssetType:
                    model = new AssetTypeConditionParamsVM();
                    break;
                case (int)RuleConditionType.AssetVendor:
                    model = new AssetManagmentVendorConditionParamsVM();
                    break;
                case (int)RuleConditionType.AssetName:
                    model = new AssetManagmentNameConditionParamsVM();
                    break;
                case (int)RuleConditionType.AssetModel:
                    model = new AssetManagmentModelConditionParamsVM();
                    break;
                case (int)RuleConditionType.AssetState:
                    model = new AssetStateConditionParamsVM();
                    break;
                case (int)RuleConditionType.ConfirmationForAsset:
                    model = new ConfirmationForAssetsConditionParamsVM();
                    break;
                case (int)RuleConditionType.AssetBitAttribute:
                    model = new AssetBitAttributeConditionParamsVM();
                    break;
                // Issue custom attributes use generic typed models. Bit attributes map to
                // BooleanConditionParamsVM, dictionary attributes to DictionaryConditionParamsVM
                // and numeric ones to NumericConditionParamsVM. The create, edit and update chains
                // use the same mapping and must stay aligned with this one.
                case (int)RuleConditionType.IssueCustomBitAttribute:
                    model = new BooleanConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueCustomDictionaryAttribute:
                    model = new DictionaryConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueRelationCustomDictionaryAttribute:
                    model = new IssueRelationCustomDictionaryAttributeParamsVM();
                    break;
                // Commands for this type are built with the mapper on save. The same applies to
                // issue asset type, issue asset, asset, document, CI relation and CI date
                // differences, asset date-time attributes and knowledge-base post date difference.
                case (int)RuleConditionType.IssueDateDifference:
                    model = new IssueDateDifferenceParamsVM();
                    break;
                case (int)RuleConditionType.IssueCreatedDate:
                    model = new IssueCreatedDateParamsVM();
                    break;
                case (int)RuleConditionType.IssueCreatedWeekDay:
                    model = new IssueCreatedWeekDayParamsVM();
                    break;
                case (int)RuleConditionType.IssueAssigneeGroup:
                    model = new IssueAssigneeGroupConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueCreateType:
                    model = new IssueCreateTypeConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueCostCenter:
                    model = new IssueCostCenterConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueAssigneeIsLoggedUser:
                    model = new IssueAssigneeIsLoggedUserConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueLastCommentIsInternalEntry:
                    model = new IssueLastCommentIsInternalEntryConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueLastCommentType:
                    model = new IssueLastCommentTypeConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueAssetType:
                    model = new IssueAssetTypeConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueCIType:
                    model = new IssueCITypeConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueAsset:
                    model = new IssueAssetConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueRelatedConfigurationItems:
                    model = new IssueRelatedConfigurationItemsParamsVM();
                    break;
                case (int)RuleConditionType.IssueCustomNumericAttribute:
                    model = new NumericConditionParamsVM();
                    break;
                case (int)RuleConditionType.AssetDateDifference:
                    model = new AssetDateDifferenceParamsVM();
                    break;
                case (int)RuleConditionType.DocumentDateDifference:
                    model = new DocumentDateDifferenceParamsVM();
                    break;
                case (int)RuleConditionType.DocumentType:
                    model = new DocumentTypeConditionParamsVM();
                    break;
                case (int)RuleConditionType.DocumentStatus:
                    model = new DocumentStatusConditionParamsVM();
                    break;
                case (int)RuleConditionType.DocumentCustomDictionaryAttribute:
                    model = new DocumentDictionaryConditionParamsVM();
                    break;
                // The reporter and author parameter forms have extra sub-views, served by the
                // Get...Params actions at the end of this class, which render with these same
                // model types.
                case (int)RuleConditionType.IssueReporterParams:
                    model = new IssueReporterParamsParamsVM();
                    break;
                case (int)RuleConditionType.IssueAuthorParams:
                    model = new IssueAuthorParamsParamsVM();
                    break;
                case (int)RuleConditionType.IssueAuthorEmail:
                    model = new IssueAuthorEmailParamsVM();
                    break;
                case (int)RuleConditionType.IssueRecipientEmail:
                    model = new IssueRecipientEmailParamsVM();
                    break;
                case (int)RuleConditionType.IssueRecipientEmailCc:
                    model = new IssueRecipientEmailCcParamsVM();
                    break;
                case (int)RuleConditionType.IssueApproval:
                    model = new IssueApprovalParamsVM();
                    break;
                // The mobile-device models and CIRelationTypeConditionParams lack the VM suffix,
                // but they are assigned to BaseConditionParamsVM like every other case.
                case (int)RuleConditionType.MobileDeviceName:
                    model = new MobileDeviceNameConditionParams();
                    break;
                case (int)RuleConditionType.MobileDeviceModel:
                    model = new MobileDeviceModelConditionParams();
                    break;
                case (int)RuleConditionType.MobileDeviceImeiNo:
                    model = new MobileDeviceIMEINoConditionParams();
                    break;
                case (int)RuleConditionType.CIRelationType:
                    model = new CIRelationTypeConditionParams();
                    break;
                case (int)RuleConditionType.CIRelationDateDifference:
                    model = new CIRelationDateDifferenceParamsVM();
                    break;
                case (int)RuleConditionType.CIRelationIsActive:
                    model = new CIRelationIsActiveConditionParamsVM();
                    break;
                case (int)RuleConditionType.PersonHasAnyOpenedIssue:
                    model = new PersonHasAnyOpenedIssueConditionParamsVM();
                    break;
                case (int)RuleConditionType.PersonHasAnyAssignAsset:
                    model = new PersonHasAnyAssignAssetConditionParamsVM();
                    break;
                case (int)RuleConditionType.PersonHasAssignedAssetOfType:
                    model = new PersonHasAssignedAssetOfTypeConditionParamsVM();
                    break;
				case (int)RuleConditionType.IssueWorkflowStage:
					model = new IssueWorkflowStageConditionParamsVM();
					break;
                case (int)RuleConditionType.LastGeneratedAssetProtocol:
                    model = new LastGeneratedAssetProtocolParamsVM();
                    break;
                case (int)RuleConditionType.LastUpdatedAssetAttribute:
                    model = new LastUpdatedAssetAttributeParamsVM();
                    break;
				case (int)RuleConditionType.IssueHasRelatedIssue:
					model = new IssueHasRelatedIssueConditionParamsVM();
					break;
                case (int)RuleConditionType.IssueHasStageActionsTobeProcessed:
                    model = new IssueHasStageActionsTobeProcessedParamsVM();
                    break;
                case (int)RuleConditionType.IssueLastAddedWorkflowStageActionName:
                    model = new IssueLastAddedWorkflowStageActionNameParamsVM();
                    break;
                case (int)RuleConditionType.IssueLastCalledWorkflowStageAction:
                    model = new IssueLastCalledWorkflowStageActionParamsVM();
                    break;
                case (int)RuleConditionType.IssueLastCategoryChangeAuthor:
                    model = new IssueLastCategoryChangeAuthorParamsVM();
                    break;
                case (int)RuleConditionType.AssetDateTimeAttributes:
                    model = new AssetDateTimeAttributesParamsVM();
                    break;
                case (int)RuleConditionType.KnowledgeBasePostStatus:
                    model = new KnowledgeBasePostStatusConditionParamsVM();
                    break;
                case (int)RuleConditionType.KnowledgeBasePostLastRateValue:
                    model = new KnowledgeBasePostLastRateValueConditionParamsVM();
                    break;
                case (int)RuleConditionType.KnowledgeBasePostDateDifference:
                    model = new KnowledgeBasePostDateDifferenceConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueLastCommentAuthorEmail:
                    model = new IssueLastCommentAuthorEmailConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueLastStatusChangeAuthor:
                    model = new IssueLastStatusChangeAuthorParamsVM();
                    break;
                case (int)RuleConditionType.IssueAllTaskTemplatesDone:
                    model = new IssueAllTaskTemplatesDoneConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueIsInJira:
                    model = new IssueIsInJiraConditionParamsVM();
                    break;
                case (int)RuleConditionType.JiraIssuePriority:
                    model = new JiraIssuePriorityConditionParamsVM();
                    break; ;
                case (int)RuleConditionType.JiraIssueStatus:
                    model = new JiraIssueStatusConditionParamsVM();
                    break;
                case (int)RuleConditionType.DocumentDepartment:
                    model = new DocumentDepartmentConditionParamsVM();
                    break;
                case (int)RuleConditionType.CIDateDifference:
                    model = new CIDateDifferenceParamsVM();
                    break;
                case (int)RuleConditionType.JiraIssueProject:
                    model = new JiraIssueProjectConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssueExistsDocumentToPersonRelation:
                    model = new ExistsDocumentToPersonRelationParamsVM();
                    break;
				case (int)RuleConditionType.IssuePersonHasAnySubordinates:
					model = new IssuePersonHasAnySubordinatesParamsVM();
					break;
                case (int)RuleConditionType.IssueRelatedPersonIsAbsent:
                    model = new IssueRelatedPersonIsAbsentParamsVM();
                    break;
                case (int)RuleConditionType.UserGroupExistsWithMembers:
                    model = new UserGroupExistsWithMembersConditionParamsVM();
                    break;
                case (int)RuleConditionType.SubscriptionTimeRemaining:
                    model = new SubscriptionTimeRemainingConditionParamsVM();
                    break;
				case (int)RuleConditionType.IssueStatusOfRelatedIssues:
					model = new IssueStatusOfRelatedIssuesConditionParamsVM();
					break;
				case (int)RuleConditionType.IssueAttributeValueExistsInContext:
					model = new IssueAttributeValueExistsInContextConditionParamsVM();
					break;
                case (int)RuleConditionType.IssueHttpRequestHistoryStatusCode:
                    model = new IssueHttpRequestHistoryStatusCodeConditionParamsVM();
                    break;
                case (int)RuleConditionType.IssuePreviousStatus:
                    model = new IssuePreviousStatusConditionParamsVM();
                    break;
                case (int)RuleConditionType.AssetOrganizationalStructure:
                    model = new AssetOrganizationalStructureConditionParamsVM();
                    break;
            }
            // These settings are common to every type and are set once after the switch. RuleId
            // and the parent link travel in the form, so the POST can find the rule for its
            // permission check and attach the new condition in the right place.
            model.RuleId = ruleId;
            model.ParentConditionId = conditionId;
            model.ParentConditionResult = checkOnTrue;
            // Name of the inner view rendered inside this partial. Every failure path of the POST
            // sets the same name again before re-rendering.
            model.ContentPartialViewName = "RuleConditions/EditableRuleCondition";

            return PartialView(model);
        }

        /// <summary>
        /// DisableRequestSizeLimit lifts the server's overall body cap for this action.
        /// RequestFormLimits then bounds the form at 40000000 for the multipart body length and for
        /// each value's length, and at 10000 form values.
        /// </summary>
        [HttpPost]
        [DisableRequestSizeLimit]
        [RequestFormLimits(MultipartBodyLengthLimit = 40000000, ValueLengthLimit = 40000000, ValueCountLimit = 10000)]
        public async Task<IActionResult> Create(BaseConditionParamsVM model)
        {
            // The module used for the permission check comes from the stored rule, not from the
            // posted form. A missing RuleId is sent to the API as Guid.Empty.
            RuleDefinitionDto rule = await apiContext.RuleDefinitions.GetAsync(model.RuleId.GetValueOrDefault());

            // Same permission table as the Create form action; the two must change together.
            switch ((MHModule)rule.Module)
            {
                case MHModule.HelpDesk:
                    if (!User.HasPermission(PermissionCode.PossibilityToAddHelpdeskRuleCondition))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.AssetManagement:
                    if (!User.HasPermission(PermissionCode.FullAccessToCMDBRuleDefinitions))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.CMDB:
                    if (!User.HasPermission(PermissionCode.FullAccessToCMDBRuleDefinitions))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.DocumentManagement:
                    if (!User.HasPermission(PermissionCode.PossibilityToAddDocumentRuleCondition))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.DTM:
                    if (!User.HasPermission(PermissionCode.FullAccessToDesktopAgentRules))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.UserManagement:
                    if (!User.HasPermission(PermissionCode.PossibilityToAddManagementRuleCondition))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.System:
                    if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
                    {
                        return Forbid();
                    }
                    break;
                default:
                    return Forbid();
            }

            // Binding or validation failed, so the form is returned with its errors. The category
            // tree is reloaded for the category type, and that cast needs the bound model to be an
            // IssueCategoryConditionParamsVM.
            if (!this.ModelState.IsValid)
            {
                if (model.ConditionType == (int)RuleConditionType.IssueCategory)
                {
                    ((IssueCategoryConditionParamsVM)model).Categories = await GetIssueCategories();
                }

                // The inner view name is assigned explicitly on each re-render path, matching what
                // the Create form action set.
                model.ContentPartialViewName = "RuleConditions/EditableRuleCondition";

                JsonResult ajaxResult = await this.JsonNotSucceedCreatePartial(model);

                return ajaxResult;
            }

            // Anything thrown while building or sending the command lands in the catch below and
            // is shown as a form-level error. One example is a cast that fails because the bound
            // model is not the subtype for its ConditionType.
            try
            {
                CreateConditionCommand cmd = null;

                // The category type is tested in its own if statement. The else-if chain that
                // follows has no branch for it, so the command built here is kept.
                if (model.ConditionType == (int)RuleConditionType.IssueCategory)
                {
                    cmd = ((IssueCategoryConditionParamsVM)model).GetCreateRuleConditionCommand();
                }

                // Each branch casts the model to the subtype for its type and asks it for the
                // command. Most call GetCreateRuleConditionCommand(). A few call GetCreateCommand
                // or GetCreateRuleConditionCommand with the injected mapper.
                if (model.ConditionType == (int)RuleConditionType.IssueStatus)
                {
                    cmd = ((IssueStatusConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueStatusLastChangeDateDifference)
                {
                    cmd = ((IssueStatusLastChangedDateDifferenceParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueImpact)
                {
                    cmd = ((IssueImpactConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssuePriority)
                {
                    cmd = ((IssuePriorityConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueUrgency)
                {
                    cmd = ((IssueUrgencyConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueSubject)
                {
                    cmd = ((IssueSubjectConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueDescription)
                {
                    cmd = ((IssueDescriptionConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAuthor)
                {
                    cmd = ((IssueAuthorConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAuthorManager)
                {
                    cmd = ((IssueAuthorManagerParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAuthorCostCenter)
                {
                    cmd = ((IssueAuthorCostCenterParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueReporter)
                {
                    cmd = ((IssueReporterConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAssignee)
                {
					// Each type value is tested once, so the order of these branches only affects
					// reading, not which builder runs.
					cmd = ((IssueAssigneeConditionParamsVM)model).GetCreateRuleConditionCommand();
				}
				else if (model.ConditionType == (int)RuleConditionType.IssueObserver)
				{
					cmd = ((IssueObserverConditionParamsVM)model).GetCreateRuleConditionCommand();
				}
                else if (model.ConditionType == (int)RuleConditionType.IssueReporterOrganization)
                {
                    cmd = ((IssueReporterOrganizationConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueReporterOrganizationBitAttribute)
                {
                    cmd = ((IssueReporterOrganizationBitConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueReporterOrganizationNumericAttribute)
                {
                    cmd = ((IssueReporterOrganizationNumericConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueReporterOrganizationDictionaryAttribute)
                {
                    cmd = ((IssueReporterOrganizationDictionaryConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueSLARemainingTime)
                {
                    cmd = ((SLARemainingTimeConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueSLARemainingTimePercentage)
                {
                    cmd = ((SLARemainingTimePercentageConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueServiceCompany)
                {
                    cmd = ((IssueServiceCompanyConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueType)
                {
                    cmd = ((IssueTypeConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCommunicationChannel)
                {
                    cmd = ((CommunicationChannelConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueMailBoxConfiguration)
                {
                    cmd = ((IssueMailBoxConfigurationConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueLastComment)
                {
                    cmd = ((IssueLastCommentParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueLastCommentContent)
                {
                    cmd = ((IssueLastCommentContentParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.AssetType)
                {
                    cmd = ((AssetTypeConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCustomBitAttribute)
                {
                    cmd = ((BooleanConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCustomDictionaryAttribute)
                {
                    cmd = ((DictionaryConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueRelationCustomDictionaryAttribute)
                {
                    cmd = ((IssueRelationCustomDictionaryAttributeParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueDateDifference)
                {
                    // Builders that take the mapper receive the instance injected into the base
                    // controller. The same types use mapper-taking builders on update.
                    cmd = ((IssueDateDifferenceParamsVM)model).GetCreateCommand(mapper);
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCreatedDate)
                {
                    cmd = ((IssueCreatedDateParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCreatedWeekDay)
                {
                    cmd = ((IssueCreatedWeekDayParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAssigneeGroup)
                {
                    cmd = ((IssueAssigneeGroupConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCreateType)
                {
                    cmd = ((IssueCreateTypeConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCostCenter)
                {
                    cmd = ((IssueCostCenterConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAssigneeIsLoggedUser)
                {
                    cmd = ((IssueAssigneeIsLoggedUserConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueLastCommentIsInternalEntry)
                {
                    cmd = ((IssueLastCommentIsInternalEntryConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueLastCommentType)
                {
                    cmd = ((IssueLastCommentTypeConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAssetType)
                {
                    cmd = ((IssueAssetTypeConditionParamsVM)model).GetCreateCommand(mapper);
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCIType)
                {
                    cmd = ((IssueCITypeConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAsset)
                {
                    cmd = ((IssueAssetConditionParamsVM)model).GetCreateCommand(mapper);
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueRelatedConfigurationItems)
                {
                    cmd = ((IssueRelatedConfigurationItemsParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCustomNumericAttribute)
                {
                    cmd = ((NumericConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.AssetDateDifference)
                {
                    cmd = ((AssetDateDifferenceParamsVM)model).GetCreateCommand(mapper);
                }
                else if (model.ConditionType == (int)RuleConditionType.DocumentDateDifference)
                {
                    cmd = ((DocumentDateDifferenceParamsVM)model).GetCreateCommand(mapper);
                }
                else if (model.ConditionType == (int)RuleConditionType.DocumentType)
                {
                    cmd = ((DocumentTypeConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.DocumentStatus)
                {
                    cmd = ((DocumentStatusConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.DocumentCustomDictionaryAttribute)
                {
                    cmd = ((DocumentDictionaryConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueReporterParams)
                {
                    cmd = ((IssueReporterParamsParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAuthorParams)
                {
                    cmd = ((IssueAuthorParamsParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAuthorEmail)
                {
                    cmd = ((IssueAuthorEmailParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueRecipientEmail)
                {
                    cmd = ((IssueRecipientEmailParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueRecipientEmailCc)
                {
                    cmd = ((IssueRecipientEmailCcParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueApproval)
                {
                    cmd = ((IssueApprovalParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.MobileDeviceName)
                {
                    cmd = ((MobileDeviceNameConditionParams)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.MobileDeviceModel)
                {
                    cmd = ((MobileDeviceModelConditionParams)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.MobileDeviceImeiNo)
                {
                    cmd = ((MobileDeviceIMEINoConditionParams)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.CIRelationType)
                {
                    cmd = ((CIRelationTypeConditionParams)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.CIRelationDateDifference)
                {
                    cmd = ((CIRelationDateDifferenceParamsVM)model).GetCreateRuleConditionCommand(mapper);
                }
                else if (model.ConditionType == (int)RuleConditionType.CIRelationIsActive)
                {
                    cmd = ((CIRelationIsActiveConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.AssetVendor)
                {
                    // The vendor, name and model branches sit here in the create chain but earlier
                    // in the update chain. Order does not matter, because each type value matches
                    // at most one test.
                    cmd = ((AssetManagmentVendorConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.AssetName)
                {
                    cmd = ((AssetManagmentNameConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.AssetModel)
                {
                    cmd = ((AssetManagmentModelConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.AssetState)
                {
                    cmd = ((AssetStateConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.ConfirmationForAsset)
                {
                    cmd = ((ConfirmationForAssetsConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.AssetBitAttribute)
                {
                    cmd = ((AssetBitAttributeConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.PersonHasAnyAssignAsset)
                {
                    cmd = ((PersonHasAnyAssignAssetConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.PersonHasAssignedAssetOfType)
                {
                    cmd = ((PersonHasAssignedAssetOfTypeConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.PersonHasAnyOpenedIssue)
                {
                    cmd = ((PersonHasAnyOpenedIssueConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
				else if (model.ConditionType == (int)RuleConditionType.IssueWorkflowStage)
				{
					cmd = ((IssueWorkflowStageConditionParamsVM)model).GetCreateRuleConditionCommand();
				}
                else if (model.ConditionType == (int)RuleConditionType.LastGeneratedAssetProtocol)
                {
                    cmd = ((LastGeneratedAssetProtocolParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.LastUpdatedAssetAttribute)
                {
                    cmd = ((LastUpdatedAssetAttributeParamsVM)model).GetCreateRuleConditionCommand();
                }
				else if (model.ConditionType == (int)RuleConditionType.IssueHasRelatedIssue)
				{
					cmd = ((IssueHasRelatedIssueConditionParamsVM)model).GetCreateRuleConditionCommand();
				}
                else if (model.ConditionType == (int)RuleConditionType.IssueHasStageActionsTobeProcessed)
                {
                    cmd = ((IssueHasStageActionsTobeProcessedParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueLastAddedWorkflowStageActionName)
                {
                    cmd = ((IssueLastAddedWorkflowStageActionNameParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueLastCalledWorkflowStageAction)
                {
                    cmd = ((IssueLastCalledWorkflowStageActionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueLastCategoryChangeAuthor)
                {
                    cmd = ((IssueLastCategoryChangeAuthorParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.AssetDateTimeAttributes)
                {
                    cmd = ((AssetDateTimeAttributesParamsVM)model).GetCreateCommand(mapper);
                }
                else if (model.ConditionType == (int)RuleConditionType.KnowledgeBasePostStatus)
                {
                    cmd = ((KnowledgeBasePostStatusConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.KnowledgeBasePostLastRateValue)
                {
                    cmd = ((KnowledgeBasePostLastRateValueConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.KnowledgeBasePostDateDifference)
                {
                    cmd = ((KnowledgeBasePostDateDifferenceConditionParamsVM)model).GetCreateCommand(mapper);
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueLastCommentAuthorEmail)
                {
                    cmd = ((IssueLastCommentAuthorEmailConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueLastStatusChangeAuthor)
                {
                    cmd = ((IssueLastStatusChangeAuthorParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAllTaskTemplatesDone)
                {
                    cmd = ((IssueAllTaskTemplatesDoneConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueIsInJira)
                {
                    cmd = ((IssueIsInJiraConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.JiraIssuePriority)
                {
                    cmd = ((JiraIssuePriorityConditionParamsVM)model).GetCreateRuleConditionCommand();
                } else if (model.ConditionType == (int)RuleConditionType.JiraIssueStatus)
                {
                    cmd = ((JiraIssueStatusConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.DocumentDepartment)
                {
                    cmd = ((DocumentDepartmentConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.CIDateDifference)
                {
                    cmd = ((CIDateDifferenceParamsVM)model).GetCreateRuleConditionCommand(mapper);
                }
                else if (model.ConditionType == (int)RuleConditionType.JiraIssueProject)
                {
                    cmd = ((JiraIssueProjectConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueExistsDocumentToPersonRelation)
                {
                    cmd = ((ExistsDocumentToPersonRelationParamsVM)model).GetCreateRuleConditionCommand();
                }
				else if (model.ConditionType == (int)RuleConditionType.IssuePersonHasAnySubordinates)
				{
					cmd = ((IssuePersonHasAnySubordinatesParamsVM)model).GetCreateRuleConditionCommand();
				}
                else if (model.ConditionType == (int)RuleConditionType.IssueRelatedPersonIsAbsent)
                {
                    cmd = ((IssueRelatedPersonIsAbsentParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.UserGroupExistsWithMembers)
                {
                    cmd = ((UserGroupExistsWithMembersConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.SubscriptionTimeRemaining)
                {
                    cmd = ((SubscriptionTimeRemainingConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
				else if (model.ConditionType == (int)RuleConditionType.IssueStatusOfRelatedIssues)
				{
					cmd = ((IssueStatusOfRelatedIssuesConditionParamsVM)model).GetCreateRuleConditionCommand();
				}
				else if (model.ConditionType == (int)RuleConditionType.IssueAttributeValueExistsInContext)
				{
					cmd = ((IssueAttributeValueExistsInContextConditionParamsVM)model).GetCreateRuleConditionCommand();
				}
                else if (model.ConditionType == (int)RuleConditionType.IssueHttpRequestHistoryStatusCode)
                {
                    cmd = ((IssueHttpRequestHistoryStatusCodeConditionParamsVM)model).GetCreateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssuePreviousStatus)
                {
					cmd = ((IssuePreviousStatusConditionParamsVM)model).GetCreateRuleConditionCommand();
				}
                else if (model.ConditionType == (int)RuleConditionType.AssetOrganizationalStructure)
                {
                    cmd = ((AssetOrganizationalStructureConditionParamsVM)model).GetCreateRuleConditionCommand();
                }

                // Fields common to all types are copied after the type-specific build and
                // overwrite anything the builder set for them. ParentConditionId and
                // ParentConditionResult attach the new condition under its parent, on the true or
                // false branch chosen in the form.
                cmd.Name = model.Name;
                cmd.Operator = model.Operator;
                cmd.ConditionKind = model.ConditionKind;
                cmd.ParentConditionId = model.ParentConditionId;
                cmd.ParentConditionResult = model.ParentConditionResult;

                // Success is signalled only by 201 Created. Any other status is handled as a
                // failure below.
                var response = await apiContext.RuleConditionDefinitions.Create(cmd);

                if (response.StatusCode != HttpStatusCode.Created)
                {
                    // ApplyModelErrors copies errors from the API response into ModelState. The
                    // form is re-rendered only when that leaves ModelState invalid.
                    ApplyModelErrors(response);
                    if (!this.ModelState.IsValid)
                    {
                        JsonResult ajaxResult = await this.JsonNotSucceedCreatePartial(model);

                        return ajaxResult;
                    }
                }
            }
            catch (Exception ex)
            {
                // The category tree is reloaded before the category form is re-rendered, as on the
                // validation path.
                if (model.ConditionType == (int)RuleConditionType.IssueCategory)
                {
                    ((IssueCategoryConditionParamsVM)model).Categories = await GetIssueCategories();
                }

                // The empty key records a model-level error carrying the exception message, not
                // one tied to a field.
                this.ModelState.AddModelError("", ex.Message);
                model.ContentPartialViewName = "RuleConditions/EditableRuleCondition";

                JsonResult ajaxResult = await this.JsonNotSucceedCreatePartial(model);

                return ajaxResult;
            }

            // The client is told only that the save succeeded. The new condition's id is not part
            // of the reply.
            return Json(new { succeed = true });
        }

        /// <summary>
        /// Renders the edit form of a stored condition. Permission is checked against the module
        /// from the query, using edit codes where the module has them. The condition is then loaded
        /// by id and turned into the view-model subtype for its stored ConditionType.
        /// </summary>
        public async Task<IActionResult> Edit(Guid id, MHModule module)
        {
            // Same table as the Create actions, except that HelpDesk, DocumentManagement and
            // UserManagement require their edit codes instead of their add codes.
            switch (module)
            {
                case MHModule.HelpDesk:
                    if (!User.HasPermission(PermissionCode.PossibilityToEditHelpdeskRuleCondition))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.AssetManagement:
                    if (!User.HasPermission(PermissionCode.FullAccessToCMDBRuleDefinitions))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.CMDB:
                    if (!User.HasPermission(PermissionCode.FullAccessToCMDBRuleDefinitions))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.DocumentManagement:
                    if (!User.HasPermission(PermissionCode.PossibilityToEditDocumentRuleCondition))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.DTM:
                    if (!User.HasPermission(PermissionCode.FullAccessToDesktopAgentRules))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.UserManagement:
                    if (!User.HasPermission(PermissionCode.PossibilityToEditManagementRuleCondition))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.System:
                    if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
                    {
                        return Forbid();
                    }
                    break;
                default:
                    return Forbid();
            }

            // The stored ConditionType picks the subtype below. Each subtype's DTO constructor
            // fills the form fields from the stored condition.
            RuleConditionDefinitionDto condition = await apiContext.RuleConditionDefinitions.GetAsync(id);

            BaseConditionParamsVM vm = null;

            // The else-if chain tests each type in turn. Every type appears once, so the first
            // match is the only match.
            if (condition.ConditionType == (int)RuleConditionType.IssueCategory)
            {
                // The category form needs the same tree as on creation.
                vm = new IssueCategoryConditionParamsVM(condition) { Categories = await GetIssueCategories() };
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueStatus)
            {
                vm = new IssueStatusConditionParamsVM(condition);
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
            else if (condition.ConditionType == (int)RuleConditionType.IssueAuthorManager)
            {
                vm = new IssueAuthorManagerParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueAuthorCostCenter)
            {
                vm = new IssueAuthorCostCenterParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueReporter)
            {
                vm = new IssueReporterConditionParamsVM(condition);
            }
			else if (condition.ConditionType == (int)RuleConditionType.IssueObserver)
			{
				vm = new IssueObserverConditionParamsVM(condition);
			}
			else if (condition.ConditionType == (int)RuleConditionType.IssueReporterOrganization)
            {
                vm = new IssueReporterOrganizationConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueReporterOrganizationBitAttribute)
            {
                vm = new IssueReporterOrganizationBitConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueReporterOrganizationNumericAttribute)
            {
                vm = new IssueReporterOrganizationNumericConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueReporterOrganizationDictionaryAttribute)
            {
                // For dictionary attributes of the reporter's organization, the values taken from
                // the DTO are replaced below by the ids of the matching dictionary entries, as
                // strings.
                vm = new IssueReporterOrganizationDictionaryConditionParamsVM(condition);

                // All form attributes of the Structures module are fetched with their attribute
                // definitions, only to find the one this condition compares against.
                List<FormAttributeDto> formAttributeDtos = await apiContext.FormAttributeClient.WithAttributes().GetAllAsync(MHModule.Structures);
                // The attribute is looked up among the Structures module's form attributes by
                // LeftOperandAttributeId, so it must still be on such a form. The result is
                // dereferenced without a null check.
                AttributeDefinitionDto model = formAttributeDtos.FirstOrDefault(c => c.Attribute.Id == condition.LeftOperandAttributeId).Attribute;

                // Only dictionary-valued attributes are translated. For any other data type, the
                // values from the DTO stay as they are.
                switch (model.DataType)
                {
                    case AttributeDataType.DictionaryValue:
                        // The cast requires the attribute to carry a dictionary definition id. The
                        // definition comes from the cached dictionary client.
                        var value = await apiContext.CachedDictionaryDefinitions.GetAsync((Guid)model.DictionaryDefinitionId);

                        var dictionaryAttribute = (IssueReporterOrganizationDictionaryConditionParamsVM)vm;

                        // Example: stored values High and Low, with entries (id1, High), (id2,
                        // Medium) and (id3, Low), give the list id1, id3. Order follows the
                        // dictionary, stored texts with no matching entry are dropped, and the
                        // Where reads the old list because ToList finishes before the assignment.
                        dictionaryAttribute.DictionaryValues = value.Values
                            .Where(v => dictionaryAttribute.DictionaryValues.Any(d => d == v.Value))
                            .Select(c => c.Id.ToString()).ToList();
                        break;
                }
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
            else if (condition.ConditionType == (int)RuleConditionType.IssueLastCommentContent)
            {
                vm = new IssueLastCommentContentParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.AssetType)
            {
                vm = new AssetTypeConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.AssetVendor)
            {
                vm = new AssetManagmentVendorConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.AssetName)
            {
                vm = new AssetManagmentNameConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.AssetModel)
            {
                vm = new AssetManagmentModelConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.AssetState)
            {
                vm = new AssetStateConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.ConfirmationForAsset)
            {
                vm = new ConfirmationForAssetsConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.AssetBitAttribute)
            {
                vm = new AssetBitAttributeConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueCustomBitAttribute)
            {
                vm = new BooleanConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueCustomDictionaryAttribute)
            {
                vm = new DictionaryConditionParamsVM(condition);

                // The dialog offers every issue dictionary attribute, on a form or not.
                AttributeDefinitionDto model = await apiContext.AttributeDefinitions.GetAsync((Guid)condition.LeftOperandAttributeId);

                // Same data-type switch as for the reporter's organization. Only dictionary-valued
                // attributes get their stored values translated.
                switch (model.DataType)
                {
                    case AttributeDataType.DictionaryValue:
                        var value = await apiContext.CachedDictionaryDefinitions.GetAsync((Guid)model.DictionaryDefinitionId);

                        var dictionaryAttribute = (DictionaryConditionParamsVM)vm;

                        // Same translation as for the reporter's organization. Each stored text
                        // becomes the id string of the entry with that value, and texts that no
                        // longer match any entry disappear from the form.
                        dictionaryAttribute.DictionaryValues = value.Values
                            .Where(v => dictionaryAttribute.DictionaryValues.Any(d => d == v.Value))
                            .Select(c => c.Id.ToString()).ToList();
                        break;
                }
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueRelationCustomDictionaryAttribute)
            {
                // Relation dictionary attributes are fetched by id through the same attribute
                // client as issue dictionary attributes and translated the same way.
                vm = new IssueRelationCustomDictionaryAttributeParamsVM(condition);

                AttributeDefinitionDto model = await apiContext.AttributeDefinitions.GetAsync((Guid)condition.LeftOperandAttributeId);

                switch (model.DataType)
                {
                    case AttributeDataType.DictionaryValue:
                        var value = await apiContext.CachedDictionaryDefinitions.GetAsync((Guid)model.DictionaryDefinitionId);

                        var dictionaryAttribute = (IssueRelationCustomDictionaryAttributeParamsVM)vm;

                        dictionaryAttribute.DictionaryValues = value.Values
                            .Where(v => dictionaryAttribute.DictionaryValues.Any(d => d == v.Value))
                            .Select(c => c.Id.ToString()).ToList();
                        break;
                }
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueDateDifference)
            {
                vm = new IssueDateDifferenceParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueCreatedDate)
            {
                vm = new IssueCreatedDateParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueCreatedWeekDay)
            {
                vm = new IssueCreatedWeekDayParamsVM(condition);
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
            else if (condition.ConditionType == (int)RuleConditionType.IssueLastCommentType)
            {
                vm = new IssueLastCommentTypeConditionParamsVM(condition);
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
            else if (condition.ConditionType == (int)RuleConditionType.AssetDateDifference)
            {
                vm = new AssetDateDifferenceParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.DocumentDateDifference)
            {
                vm = new DocumentDateDifferenceParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.DocumentType)
            {
                vm = new DocumentTypeConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.DocumentStatus)
            {
                vm = new DocumentStatusConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.DocumentCustomDictionaryAttribute)
            {
                vm = new DocumentDictionaryConditionParamsVM(condition);

                // Document dictionary attributes come from the document attribute client instead.
                // The translation afterwards is identical.
                AttributeDefinitionDto model = await apiContext.DocumentAttributeClient.GetAsync((Guid)condition.LeftOperandAttributeId);

                switch (model.DataType)
                {
                    case AttributeDataType.DictionaryValue:
                        var value = await apiContext.CachedDictionaryDefinitions.GetAsync((Guid)model.DictionaryDefinitionId);

                        var dictionaryAttribute = (DocumentDictionaryConditionParamsVM)vm;

                        dictionaryAttribute.DictionaryValues = value.Values
                            .Where(v => dictionaryAttribute.DictionaryValues.Any(d => d == v.Value))
                            .Select(c => c.Id.ToString()).ToList();
                        break;
                }
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueReporterParams)
            {
                vm = new IssueReporterParamsParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueAuthorParams)
            {
                vm = new IssueAuthorParamsParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueAuthorEmail)
            {
                vm = new IssueAuthorEmailParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueRecipientEmail)
            {
                vm = new IssueRecipientEmailParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueRecipientEmailCc)
            {
                vm = new IssueRecipientEmailCcParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueApproval)
            {
                vm = new IssueApprovalParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.MobileDeviceName)
            {
                vm = new MobileDeviceNameConditionParams(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.MobileDeviceModel)
            {
                vm = new MobileDeviceModelConditionParams(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.MobileDeviceImeiNo)
            {
                vm = new MobileDeviceIMEINoConditionParams(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.CIRelationType)
            {
                vm = new CIRelationTypeConditionParams(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.CIRelationDateDifference)
            {
                vm = new CIRelationDateDifferenceParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.CIRelationIsActive)
            {
                vm = new CIRelationIsActiveConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.PersonHasAnyOpenedIssue)
            {
                vm = new PersonHasAnyOpenedIssueConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.PersonHasAnyAssignAsset)
            {
                vm = new PersonHasAnyAssignAssetConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.PersonHasAssignedAssetOfType)
            {
                vm = new PersonHasAssignedAssetOfTypeConditionParamsVM(condition);
            }
			else if (condition.ConditionType == (int)RuleConditionType.IssueWorkflowStage)
			{
				vm = new IssueWorkflowStageConditionParamsVM(condition);
			}
            else if (condition.ConditionType == (int)RuleConditionType.LastGeneratedAssetProtocol)
            {
                vm = new LastGeneratedAssetProtocolParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.LastUpdatedAssetAttribute)
            {
                vm = new LastUpdatedAssetAttributeParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueHasRelatedIssue)
			{
				vm = new IssueHasRelatedIssueConditionParamsVM(condition);
			}
            else if (condition.ConditionType == (int)RuleConditionType.IssueHasStageActionsTobeProcessed)
            {
                vm = new IssueHasStageActionsTobeProcessedParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueLastAddedWorkflowStageActionName)
            {
                vm = new IssueLastAddedWorkflowStageActionNameParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueLastCalledWorkflowStageAction)
            {
                vm = new IssueLastCalledWorkflowStageActionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueLastCategoryChangeAuthor)
            {
                vm = new IssueLastCategoryChangeAuthorParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.AssetDateTimeAttributes)
            {
                vm = new AssetDateTimeAttributesParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.KnowledgeBasePostStatus)
            {
                vm = new KnowledgeBasePostStatusConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.KnowledgeBasePostLastRateValue)
            {
                vm = new KnowledgeBasePostLastRateValueConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.KnowledgeBasePostDateDifference)
            {
                vm = new KnowledgeBasePostDateDifferenceConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueLastCommentAuthorEmail)
            {
                vm = new IssueLastCommentAuthorEmailConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueLastStatusChangeAuthor)
            {
                vm = new IssueLastStatusChangeAuthorParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueAllTaskTemplatesDone)
            {
                vm = new IssueAllTaskTemplatesDoneConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueIsInJira)
            {
                vm = new IssueIsInJiraConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.JiraIssuePriority)
            {
                vm = new JiraIssuePriorityConditionParamsVM(condition);
            } else if (condition.ConditionType == (int)RuleConditionType.JiraIssueStatus)
            {
                vm = new JiraIssueStatusConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.DocumentDepartment)
            {
                vm = new DocumentDepartmentConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.CIDateDifference)
            {
                vm = new CIDateDifferenceParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.JiraIssueProject)
            {
                vm = new JiraIssueProjectConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueExistsDocumentToPersonRelation)
            {
                vm = new ExistsDocumentToPersonRelationParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssuePersonHasAnySubordinates)
            {
                vm = new IssuePersonHasAnySubordinatesParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssueRelatedPersonIsAbsent)
            {
                vm = new IssueRelatedPersonIsAbsentParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.UserGroupExistsWithMembers)
            {
                vm = new UserGroupExistsWithMembersConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.SubscriptionTimeRemaining)
            {
                vm = new SubscriptionTimeRemainingConditionParamsVM(condition);
            }
			else if (condition.ConditionType == (int)RuleConditionType.IssueStatusOfRelatedIssues)
			{
				vm = new IssueStatusOfRelatedIssuesConditionParamsVM(condition);
			}
			else if (condition.ConditionType == (int)RuleConditionType.IssueAttributeValueExistsInContext)
			{
				vm = new IssueAttributeValueExistsInContextConditionParamsVM(condition);
			}
            else if (condition.ConditionType == (int)RuleConditionType.IssueHttpRequestHistoryStatusCode)
            {
                vm = new IssueHttpRequestHistoryStatusCodeConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)RuleConditionType.IssuePreviousStatus)
            {
				vm = new IssuePreviousStatusConditionParamsVM(condition);
			}
            else if (condition.ConditionType == (int)RuleConditionType.AssetOrganizationalStructure)
            {
                vm = new AssetOrganizationalStructureConditionParamsVM(condition);
            }

            // Every subtype shares the same inner view, so the name is set once after the chain.
            vm.ContentPartialViewName = "RuleConditions/EditableRuleCondition";

            return PartialView(vm);
        }

        /// <summary>
        /// Saves an existing condition. As in Create, the permission check uses the stored rule's
        /// module, here with edit codes, and the form limits are the same.
        /// </summary>
        [HttpPost]
        [DisableRequestSizeLimit]
        [RequestFormLimits(MultipartBodyLengthLimit = 40000000, ValueLengthLimit = 40000000, ValueCountLimit = 10000)]
        public async Task<IActionResult> Edit(BaseConditionParamsVM model)
        {
            // A missing RuleId is sent as Guid.Empty here. Further down, the command needs RuleId
            // and Id as real values.
            RuleDefinitionDto rule = await apiContext.RuleDefinitions.GetAsync(model.RuleId.GetValueOrDefault());

            // Same table as the Edit form action; the two must change together.
            switch ((MHModule)rule.Module)
            {
                case MHModule.HelpDesk:
                    if (!User.HasPermission(PermissionCode.PossibilityToEditHelpdeskRuleCondition))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.AssetManagement:
                    if (!User.HasPermission(PermissionCode.FullAccessToCMDBRuleDefinitions))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.CMDB:
                    if (!User.HasPermission(PermissionCode.FullAccessToCMDBRuleDefinitions))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.DocumentManagement:
                    if (!User.HasPermission(PermissionCode.PossibilityToEditDocumentRuleCondition))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.DTM:
                    if (!User.HasPermission(PermissionCode.FullAccessToDesktopAgentRules))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.UserManagement:
                    if (!User.HasPermission(PermissionCode.PossibilityToEditManagementRuleCondition))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.System:
                    if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
                    {
                        return Forbid();
                    }
                    break;
                default:
                    return Forbid();
            }

            // Validation failure re-renders the edit form, with the category tree reloaded for
            // category conditions.
            if (!this.ModelState.IsValid)
            {
                if (model.ConditionType == (int)RuleConditionType.IssueCategory)
                {
                    ((IssueCategoryConditionParamsVM)model).Categories = await GetIssueCategories();
                }

                model.ContentPartialViewName = "RuleConditions/EditableRuleCondition";

                JsonResult ajaxResult = await this.JsonNotSucceedEditPartial(model);

                return ajaxResult;
            }

            try
            {
                UpdateConditionCommand cmd = null;

                // Unlike the create chain, the category type heads this else-if chain. The types
                // that use mapper-taking builders are the same as on create.
                if (model.ConditionType == (int)RuleConditionType.IssueCategory)
                {
                    cmd = ((IssueCategoryConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueStatus)
                {
                    cmd = ((IssueStatusConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueStatusLastChangeDateDifference)
                {
                    cmd = ((IssueStatusLastChangedDateDifferenceParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueImpact)
                {
                    cmd = ((IssueImpactConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssuePriority)
                {
                    cmd = ((IssuePriorityConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueUrgency)
                {
                    cmd = ((IssueUrgencyConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueSubject)
                {
                    cmd = ((IssueSubjectConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueDescription)
                {
                    cmd = ((IssueDescriptionConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAuthor)
                {
                    cmd = ((IssueAuthorConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAuthorManager)
                {
                    cmd = ((IssueAuthorManagerParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAuthorCostCenter)
                {
                    cmd = ((IssueAuthorCostCenterParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueReporter)
                {
                    cmd = ((IssueReporterConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAssignee)
                {
                    cmd = ((IssueAssigneeConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
				else if (model.ConditionType == (int)RuleConditionType.IssueObserver)
				{
					cmd = ((IssueObserverConditionParamsVM)model).GetUpdateRuleConditionCommand();
				}
				else if (model.ConditionType == (int)RuleConditionType.IssueReporterOrganization)
                {
                    cmd = ((IssueReporterOrganizationConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueReporterOrganizationBitAttribute)
                {
                    cmd = ((IssueReporterOrganizationBitConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueReporterOrganizationNumericAttribute)
                {
                    cmd = ((IssueReporterOrganizationNumericConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueReporterOrganizationDictionaryAttribute)
                {
                    cmd = ((IssueReporterOrganizationDictionaryConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueSLARemainingTime)
                {
                    cmd = ((SLARemainingTimeConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueSLARemainingTimePercentage)
                {
                    cmd = ((SLARemainingTimePercentageConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueServiceCompany)
                {
                    cmd = ((IssueServiceCompanyConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueType)
                {
                    cmd = ((IssueTypeConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCommunicationChannel)
                {
                    cmd = ((CommunicationChannelConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueMailBoxConfiguration)
                {
                    cmd = ((IssueMailBoxConfigurationConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueLastComment)
                {
                    cmd = ((IssueLastCommentParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueLastCommentContent)
                {
                    cmd = ((IssueLastCommentContentParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.AssetType)
                {
                    cmd = ((AssetTypeConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.AssetVendor)
                {
                    cmd = ((AssetManagmentVendorConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.AssetModel)
                {
                    cmd = ((AssetManagmentModelConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.AssetName)
                {
                    cmd = ((AssetManagmentNameConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.AssetState)
                {
                    cmd = ((AssetStateConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.ConfirmationForAsset)
                {
                    cmd = ((ConfirmationForAssetsConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.AssetBitAttribute)
                {
                    cmd = ((AssetBitAttributeConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCustomDictionaryAttribute)
                {
                    cmd = ((DictionaryConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueRelationCustomDictionaryAttribute)
                {
                    cmd = ((IssueRelationCustomDictionaryAttributeParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCustomBitAttribute)
                {
                    cmd = ((BooleanConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueDateDifference)
                {
                    cmd = ((IssueDateDifferenceParamsVM)model).GetUpdateCommand(mapper);
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCreatedDate)
                {
                    cmd = ((IssueCreatedDateParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCreatedWeekDay)
                {
                    cmd = ((IssueCreatedWeekDayParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAssigneeGroup)
                {
                    cmd = ((IssueAssigneeGroupConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCreateType)
                {
                    cmd = ((IssueCreateTypeConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCostCenter)
                {
                    cmd = ((IssueCostCenterConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAssigneeIsLoggedUser)
                {
                    cmd = ((IssueAssigneeIsLoggedUserConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueLastCommentIsInternalEntry)
                {
                    cmd = ((IssueLastCommentIsInternalEntryConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueLastCommentType)
                {
                    cmd = ((IssueLastCommentTypeConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAssetType)
                {
                    cmd = ((IssueAssetTypeConditionParamsVM)model).GetUpdateCommand(mapper);
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCIType)
                {
                    cmd = ((IssueCITypeConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAsset)
                {
                    cmd = ((IssueAssetConditionParamsVM)model).GetUpdateCommand(mapper);
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueRelatedConfigurationItems)
                {
                    cmd = ((IssueRelatedConfigurationItemsParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueCustomNumericAttribute)
                {
                    cmd = ((NumericConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.AssetDateDifference)
                {
                    cmd = ((AssetDateDifferenceParamsVM)model).GetUpdateCommand(mapper);
                }
                else if (model.ConditionType == (int)RuleConditionType.DocumentDateDifference)
                {
                    cmd = ((DocumentDateDifferenceParamsVM)model).GetUpdateCommand(mapper);
                }
                else if (model.ConditionType == (int)RuleConditionType.DocumentType)
                {
                    cmd = ((DocumentTypeConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.DocumentStatus)
                {
                    cmd = ((DocumentStatusConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.DocumentCustomDictionaryAttribute)
                {
                    cmd = ((DocumentDictionaryConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueReporterParams)
                {
                    cmd = ((IssueReporterParamsParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAuthorParams)
                {
                    cmd = ((IssueAuthorParamsParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAuthorEmail)
                {
                    cmd = ((IssueAuthorEmailParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueRecipientEmail)
                {
                    cmd = ((IssueRecipientEmailParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueRecipientEmailCc)
                {
                    cmd = ((IssueRecipientEmailCcParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueApproval)
                {
                    cmd = ((IssueApprovalParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.MobileDeviceName)
                {
                    cmd = ((MobileDeviceNameConditionParams)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.MobileDeviceModel)
                {
                    cmd = ((MobileDeviceModelConditionParams)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.MobileDeviceImeiNo)
                {
                    cmd = ((MobileDeviceIMEINoConditionParams)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.CIRelationType)
                {
                    cmd = ((CIRelationTypeConditionParams)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.CIRelationDateDifference)
                {
                    cmd = ((CIRelationDateDifferenceParamsVM)model).GetUpdateRuleConditionCommand(mapper);
                }
                else if (model.ConditionType == (int)RuleConditionType.CIRelationIsActive)
                {
                    cmd = ((CIRelationIsActiveConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.PersonHasAnyAssignAsset)
                {
                    cmd = ((PersonHasAnyAssignAssetConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.PersonHasAssignedAssetOfType)
                {
                    cmd = ((PersonHasAssignedAssetOfTypeConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.PersonHasAnyOpenedIssue)
                {
                    cmd = ((PersonHasAnyOpenedIssueConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
				else if (model.ConditionType == (int)RuleConditionType.IssueWorkflowStage)
				{
					cmd = ((IssueWorkflowStageConditionParamsVM)model).GetUpdateRuleConditionCommand();
				}
                else if (model.ConditionType == (int)RuleConditionType.LastGeneratedAssetProtocol)
                {
                    cmd = ((LastGeneratedAssetProtocolParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.LastUpdatedAssetAttribute)
                {
                    cmd = ((LastUpdatedAssetAttributeParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueHasRelatedIssue)
				{
					cmd = ((IssueHasRelatedIssueConditionParamsVM)model).GetUpdateRuleConditionCommand();
				}
                else if (model.ConditionType == (int)RuleConditionType.IssueHasStageActionsTobeProcessed)
                {
                    cmd = ((IssueHasStageActionsTobeProcessedParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueLastAddedWorkflowStageActionName)
                {
                    cmd = ((IssueLastAddedWorkflowStageActionNameParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueLastCalledWorkflowStageAction)
                {
                    cmd = ((IssueLastCalledWorkflowStageActionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueLastCategoryChangeAuthor)
                {
                    cmd = ((IssueLastCategoryChangeAuthorParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.AssetDateTimeAttributes)
                {
                    cmd = ((AssetDateTimeAttributesParamsVM)model).GetUpdateCommand(mapper);
                }
                else if (model.ConditionType == (int)RuleConditionType.KnowledgeBasePostStatus)
                {
                    cmd = ((KnowledgeBasePostStatusConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.KnowledgeBasePostLastRateValue)
                {
                    cmd = ((KnowledgeBasePostLastRateValueConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.KnowledgeBasePostDateDifference)
                {
                    cmd = ((KnowledgeBasePostDateDifferenceConditionParamsVM)model).GetUpdateCommand(mapper);
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueLastCommentAuthorEmail)
                {
                    cmd = ((IssueLastCommentAuthorEmailConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueLastStatusChangeAuthor)
                {
                    cmd = ((IssueLastStatusChangeAuthorParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueAllTaskTemplatesDone)
                {
                    cmd = ((IssueAllTaskTemplatesDoneConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueIsInJira)
                {
                    cmd = ((IssueIsInJiraConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.JiraIssuePriority)
                {
                    cmd = ((JiraIssuePriorityConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.JiraIssueStatus)
                {
                    cmd = ((JiraIssueStatusConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.DocumentDepartment)
                {
                    cmd = ((DocumentDepartmentConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.CIDateDifference)
                {
                    cmd = ((CIDateDifferenceParamsVM)model).GetUpdateRuleConditionCommand(mapper);
                }
                else if (model.ConditionType == (int)RuleConditionType.JiraIssueProject)
                {
                    cmd = ((JiraIssueProjectConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueExistsDocumentToPersonRelation)
                {
                    cmd = ((ExistsDocumentToPersonRelationParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssuePersonHasAnySubordinates)
                {
                    cmd = ((IssuePersonHasAnySubordinatesParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.IssueRelatedPersonIsAbsent)
                {
                    cmd = ((IssueRelatedPersonIsAbsentParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.UserGroupExistsWithMembers)
                {
                    cmd = ((UserGroupExistsWithMembersConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.SubscriptionTimeRemaining)
                {
                    cmd = ((SubscriptionTimeRemainingConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
				else if (model.ConditionType == (int)RuleConditionType.IssueStatusOfRelatedIssues)
				{
					cmd = ((IssueStatusOfRelatedIssuesConditionParamsVM)model).GetUpdateRuleConditionCommand();
				}
				else if (model.ConditionType == (int)RuleConditionType.IssueAttributeValueExistsInContext)
				{
					cmd = ((IssueAttributeValueExistsInContextConditionParamsVM)model).GetUpdateRuleConditionCommand();
				}
                else if (model.ConditionType == (int)RuleConditionType.IssueHttpRequestHistoryStatusCode)
                {
                    cmd = ((IssueHttpRequestHistoryStatusCodeConditionParamsVM)model).GetUpdateRuleConditionCommand();
				}
				else if (model.ConditionType == (int)RuleConditionType.IssuePreviousStatus)
				{
					cmd = ((IssuePreviousStatusConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }
                else if (model.ConditionType == (int)RuleConditionType.AssetOrganizationalStructure)
                {
                    cmd = ((AssetOrganizationalStructureConditionParamsVM)model).GetUpdateRuleConditionCommand();
                }



                // Only id, name, operator and rule id are copied here. This action does not copy
                // ConditionKind, ParentConditionId or ParentConditionResult. The Guid casts throw
                // when Id or RuleId is null, and the catch turns that into a form error.
                cmd.Id = (Guid)model.Id;
                cmd.Name = model.Name;
                cmd.Operator = model.Operator;
                cmd.RuleId = (Guid)model.RuleId;

                // The id goes both in the command and in the call. Success is signalled only by
                // 200 OK.
                var response = await apiContext.RuleConditionDefinitions.Update(cmd, (Guid)model.Id);

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    // API errors are merged into ModelState. When they make it invalid, the
                    // category tree is reloaded and the edit form is returned.
                    ApplyModelErrors(response);

                    if (!this.ModelState.IsValid)
                    {
                        if (model.ConditionType == (int)RuleConditionType.IssueCategory)
                        {
                            ((IssueCategoryConditionParamsVM)model).Categories = await GetIssueCategories();
                        }

                        JsonResult ajaxResult = await this.JsonNotSucceedEditPartial(model);

                        return ajaxResult;
                    }
                }
            }
            catch (Exception ex)
            {
                if (model.ConditionType == (int)RuleConditionType.IssueCategory)
                {
                    ((IssueCategoryConditionParamsVM)model).Categories = await GetIssueCategories();
                }

                // Model-level error with the exception message. The inner view name is set again
                // before re-rendering.
                this.ModelState.AddModelError("", ex.Message);
                model.ContentPartialViewName = "RuleConditions/EditableRuleCondition";

                JsonResult ajaxResult = await this.JsonNotSucceedEditPartial(model);

                return ajaxResult;
            }

            // Same success reply as Create.
            return Json(new { succeed = true });
        }

        /// <summary>
        /// Deletes a condition after two checks: the remove permission for the given module, and
        /// that the condition belongs to that module. Together they make sure the checked
        /// permission is the one for the condition's own module.
        /// </summary>
        public async Task<IActionResult> Remove(Guid id, MHModule module)
        {
            // Remove codes for HelpDesk, DocumentManagement and UserManagement, and full-access
            // codes for the other listed modules.
            switch (module)
            {
                case MHModule.HelpDesk:
                    if (!User.HasPermission(PermissionCode.PossibilityToRemoveHelpdeskRuleCondition))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.AssetManagement:
                    if (!User.HasPermission(PermissionCode.FullAccessToCMDBRuleDefinitions))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.CMDB:
                    if (!User.HasPermission(PermissionCode.FullAccessToCMDBRuleDefinitions))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.DocumentManagement:
                    if (!User.HasPermission(PermissionCode.PossibilityToRemoveDocumentRuleCondition))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.DTM:
                    if (!User.HasPermission(PermissionCode.FullAccessToDesktopAgentRules))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.UserManagement:
                    if (!User.HasPermission(PermissionCode.PossibilityToRemoveManagementRuleCondition))
                    {
                        return Forbid();
                    }
                    break;
                case MHModule.System:
                    if (!User.HasPermission(PermissionCode.FullAccessToRuleDefinitions))
                    {
                        return Forbid();
                    }
                    break;
                default:
                    return Forbid();
            }

            // All of the module's conditions are fetched, with no rule or business-object filter,
            // only for this membership test. An id outside the list is refused with 403.
            List<RuleConditionDefinitionDto> moduleConditions = await apiContext.RuleConditionDefinitions.GetAll(null, (int)module, null);
            if (!moduleConditions.Any(x => x.Id == id))
            {
                return Forbid();
            }

            // The API response is converted to an HttpStatusCode. Anything other than 204 No
            // Content is answered with a bare 400.
            ApiResponse response = await apiContext.RuleConditionDefinitions.RemoveAsync(id);

            if ((HttpStatusCode)response != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            // Returns 204 with no body on success.
            return NoContent();
        }

        /// <summary>
        /// Links two existing conditions of a rule: conditionToId is attached to conditionFromId on
        /// the true or false branch chosen by runOnTrue. Permission comes from the rule's stored
        /// module through CanChangeConditionChain.
        /// </summary>
        public async Task<JsonResult> CreateConditionConditionRelation(Guid ruleId, Guid conditionFromId, Guid conditionToId, bool runOnTrue)
        {
            RuleDefinitionDto rule = await apiContext.RuleDefinitions.GetAsync(ruleId);
            if (!CanChangeConditionChain((MHModule)rule.Module))
            {
                // A refusal sets the 403 status by hand and still returns a JSON body with a
                // succeed flag, unlike the actions that return Forbid().
                Response.StatusCode = (int)HttpStatusCode.Forbidden;
                return Json(new { succeed = false });
            }
            // 201 Created is the only success status. On any other status the API's errors are
            // copied into ModelState, but the JSON reply carries only succeed false.
            var response = await apiContext.RuleConditionDefinitions.CreateConditionConditionRelation(new CreateConditionConditionRelationCommand(){RuleId = ruleId, ConditionFromId = conditionFromId, ConditionToId = conditionToId, RunOnTrue = runOnTrue });
            if (response.StatusCode != HttpStatusCode.Created)
            {
                ApplyModelErrors(response, null);
                return Json(new { succeed = false });
            }

            // The success reply comes from the JsonSucced helper, not from the anonymous object
            // used by Create and Edit.
            return JsonSucced();
        }

        /// <summary>
        /// Relinking counts as adding or editing. In modules with separate add and edit codes
        /// either one is enough. AssetManagement and CMDB share one full-access code, DTM and
        /// System use their own, and any other module is refused.
        /// </summary>
        private bool CanChangeConditionChain(MHModule module)
        {
            switch (module)
            {
                case MHModule.HelpDesk:
                    return User.HasPermission(PermissionCode.PossibilityToAddHelpdeskRuleCondition) || User.HasPermission(PermissionCode.PossibilityToEditHelpdeskRuleCondition);
                case MHModule.AssetManagement:
                case MHModule.CMDB:
                    return User.HasPermission(PermissionCode.FullAccessToCMDBRuleDefinitions);
                case MHModule.DocumentManagement:
                    return User.HasPermission(PermissionCode.PossibilityToAddDocumentRuleCondition) || User.HasPermission(PermissionCode.PossibilityToEditDocumentRuleCondition);
                case MHModule.DTM:
                    return User.HasPermission(PermissionCode.FullAccessToDesktopAgentRules);
                case MHModule.UserManagement:
                    return User.HasPermission(PermissionCode.PossibilityToAddManagementRuleCondition) || User.HasPermission(PermissionCode.PossibilityToEditManagementRuleCondition);
                case MHModule.System:
                    return User.HasPermission(PermissionCode.FullAccessToRuleDefinitions);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Builds the category tree for the IssueCategory form. It is called on every path that
        /// shows that form, so the list is fetched anew each time rather than cached here.
        /// </summary>
        private async Task<List<DropDownTreeItemModel>> GetIssueCategories()
        {
            List<Pelbefen.Web.DTO.HelpDesk.IssueCategory.IssueCategoryDto> dtos = await apiContext.IssueCategories.GetAllAsync();

            // Categories are mapped to IssueCategoryVM with AutoMapper and cast to
            // IDropDownTreeItemModel. IssueCategoryVM has to implement that interface, or Cast
            // throws.
            var converted = (mapper.Map<List<IssueCategoryVM>>(dtos)).Cast<IDropDownTreeItemModel>().ToList();

            var converter = new DropDownTreeItemModelConverter();

            // The converter turns the items into Kendo DropDownTreeItemModel objects for the
            // category picker.
            return converter.Convert(converted);
        }

        #region IssueReporterParams

        /// <summary>
        /// Each action in this region returns one partial view for the reporter or author parameter
        /// conditions, seeded only with the requested field name. The view path alone decides which
        /// editor appears.
        /// </summary>
        [HttpGet]
        public IActionResult GetIssueReporterMultiSelectParams(string fieldName)
        {
            // Full application-relative view paths are used, so these views resolve from the
            // shared IssueConditions folder and not from this controller's own view folder.
            return PartialView("~/Views/Partial/IssueConditions/IssueReporterParamsMultiSelectParamsView.cshtml", new IssueReporterParamsParamsVM
            {
                FieldName = fieldName
            });
        }

        /// <summary>
        /// Author counterpart of the reporter multi-select view; the model type switches to
        /// IssueAuthorParamsParamsVM.
        /// </summary>
        [HttpGet]
        public IActionResult GetIssueAuthorMultiSelectParams(string fieldName)
        {
            return PartialView("~/Views/Partial/IssueConditions/IssueAuthorParamsMultiSelectParamsView.cshtml", new IssueAuthorParamsParamsVM
            {
                FieldName = fieldName
            });
        }

        /// <summary>
        /// Combo-box variant for reporter parameters.
        /// </summary>
        [HttpGet]
        public IActionResult GetIssueReporterComboBoxParamsView(string fieldName)
        {
            return PartialView("~/Views/Partial/IssueConditions/IssueReporterParamsComboBoxParamsView.cshtml", new IssueReporterParamsParamsVM
            {
                FieldName = fieldName
            });
        }

        /// <summary>
        /// Combo-box variant for author parameters.
        /// </summary>
        [HttpGet]
        public IActionResult GetIssueAuthorComboBoxParamsView(string fieldName)
        {
            return PartialView("~/Views/Partial/IssueConditions/IssueAuthorParamsComboBoxParamsView.cshtml", new IssueAuthorParamsParamsVM
            {
                FieldName = fieldName
            });
        }

        /// <summary>
        /// Drop-down-tree variant for reporter parameters.
        /// </summary>
        [HttpGet]
        public IActionResult GetIssueReporterDropDownTreeParams(string fieldName)
        {
            return PartialView("~/Views/Partial/IssueConditions/IssueReporterParamsDropDownTreeParamsView.cshtml", new IssueReporterParamsParamsVM
            {
                FieldName = fieldName
            });
        }

        /// <summary>
        /// Drop-down-tree variant for author parameters.
        /// </summary>
        [HttpGet]
        public IActionResult GetIssueAuthorDropDownTreeParams(string fieldName)
        {
            return PartialView("~/Views/Partial/IssueConditions/IssueAuthorParamsDropDownTreeParamsView.cshtml", new IssueAuthorParamsParamsVM
            {
                FieldName = fieldName
            });
        }

        /// <summary>
        /// Despite its name, this action returns the text-box view. The combo-box view is served by
        /// GetIssueReporterComboBoxParamsView.
        /// </summary>
        [HttpGet]
        public IActionResult GetIssueReporterComboBoxParams(string fieldName)
        {
            return PartialView("~/Views/Partial/IssueConditions/IssueReporterParamsTextBoxParamsView.cshtml", new IssueReporterParamsParamsVM
            {
                FieldName = fieldName
            });
        }

        #endregion
    }
}
