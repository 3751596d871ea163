/*
 * Renders the partial form shown when a person fills in a workflow form, an approval acceptance or
 * rejection, or a workflow stage action on an issue, or falls back to the issue's own form. It
 * first decides access, then loads the issue with its related data, picks a form definition id,
 * and builds the form view model from that form's tabs, attributes and dictionaries. Attribute
 * visibility is then recomputed repeatedly until it settles, and the model is translated before
 * the view is returned.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormDefinition;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.DTO.Settings.Dictionary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace Pelbefen.Web.Console.Controllers
{
    public partial class IssuesController : FileUploadController
    {
        /// <summary>
        /// Access is granted in one of two ways: a match through the workflow context given in the
        /// query, or both a CMDB permission and conditional write access to this issue.
        /// </summary>
        [Authorize]
        public async Task<IActionResult> IssueFormSubForm(Guid id, Guid? issueWorkflowFormId, Guid? issueApprovalId,
                  bool? issueApprovalResult, Guid? issueWorkflowStageActionId)
        {
            // Authorization: check if user is assigned to the specific workflow, approval, or action
            bool isAssignedViaWorkflowContext = false;

            // These checks run in sequence and each one assigns the flag, so when several context
            // ids are supplied, the last check that runs decides the outcome.
            if (issueWorkflowFormId.HasValue)
            {
                // Check if the issue is assigned to this specific workflow
                var workflows = await apiContext.WorkflowClient.AllForms(id, User.GetPersonId(), true);
                // The query is scoped to the current person with the trailing flag set, so any
                // returned form counts as an assignment.
                isAssignedViaWorkflowContext = workflows.Any();
            }
            if (issueApprovalId.HasValue)
            {
                // Check if the user is an approver for this specific approval
                var approvalsResponse = await apiContext.WorkflowClient.AllApprovals(id, User.GetPersonId(), true);
                // A missing response Content compares as not equal to true, so it counts as not
                // assigned.
                isAssignedViaWorkflowContext = approvalsResponse.Content?.Any() == true;
            }
            if (issueWorkflowStageActionId.HasValue)
            {
                // Check if the user is assigned to this specific action of this issue
                var issueWorkflowStageActionPersonId = User.GetPersonId();
                // Without a person id this check is skipped and the flag keeps the value set by
                // any earlier check.
                if (issueWorkflowStageActionPersonId != null)
                {
                    // Both conditions must hold: the action must belong to this issue's action
                    // list, and it must be assigned to this person.
                    isAssignedViaWorkflowContext = (await apiContext.WorkflowClient.AllActionsWidgetData(id, null)).Content?.Any(x => x.Id == issueWorkflowStageActionId) == true
                        && await apiContext.WorkflowClient.IsIssueWorkflowStageActionAssignedToPerson(
                        issueWorkflowStageActionId.Value,
                        issueWorkflowStageActionPersonId.Value);
                }
            }

            // If user is legitimately assigned via workflow, allow access
            if (!isAssignedViaWorkflowContext)
            {
                // Check for standard permissions
                if (!User.HasPermission(PermissionCode.FullAccessToCMDB) &&
                    !User.HasPermission(PermissionCode.FullAccessToCMDB) &&
                    !User.HasPermission(PermissionCode.FullAccessToCMDBDataSources))
                {
                    // The permission failure returns Forbid without a notification, unlike the
                    // data-access failure below.
                    return Forbid();
                }

                // Check conditional access
                if (!await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Issue, id, AccessLevel.Write))
                {
                    // The message is localized through the shared localizer and shown before the
                    // request is refused.
                    await Notify(sharedStringLocalizer["Insufficient data access level to perform the action"], ResultMessageLevel.Error);
                    return Forbid();
                }
            }
            // The issue is loaded in edit shape with every related collection, because IssueFormVM
            // fills attribute values from it.
            var issueDto = await apiContext.Issues
                    .WithProjects()
                    .WithProducts()
                    .WithDocuments()
                    .WithCostCenters()
                    .WithServiceCompanies()
                    .WithAttributeValues()
                    .WithAssigneeGroup()
                    .WithAssigneePersons()
                    .WithObserverPersons()
                    .WithReporterOrganizationContacts()
                    .WithFileAttachments()
                    .WithAssets()
                    .WithConfigurationItems()
                    .WithRelationAttributeValues()
                    .WithPersons()
                    .WithTags()
                    .WithIssues()
                    .WithChildIssues()
                    .WithParentIssues()
                    .WithOrganizations()
                    .WithOrganizationalStructures()
                    .WithLocationStructures()
                    .WithKnowledgeBasePosts()
                    .WithObserverGroups()
                    .GetForEditAsync(id);

            // The issue must have a type, because IssueTypeId is dereferenced without a fallback.
            var selectedIssueType = await apiContext.IssueTypes.GetAsync(issueDto.IssueTypeId!.Value);
            Guid? selectedIssueStatus = null;

            if (issueDto.IssueStatusId != null)
            {
                // SystemStatusCode is a Guid code; it stays null when the issue has no status.
                Guid? issueStatus = (await apiContext.IssueStatuses.GetAsync(issueDto.IssueStatusId!.Value))?.SystemStatusCode;
                selectedIssueStatus = issueStatus;
            }
            // Used only where the issue's own type lookup returns null, both for the form query
            // and for IssueTypeCode.
            var defaultIssueType = await apiContext.IssueTypes.GetBySystemTypeCodeAsync(IssueTypeCode.Incident); // Sets default issueType incase nothing else works to find one (any issue must be an incident, request or problem) 
            Guid? defaultFormId = null;
            // Branch order sets precedence. For example, a request with both issueWorkflowFormId
            // and issueApprovalId uses the workflow form. An approval id without a result skips
            // both approval branches.
            if (issueWorkflowFormId != null)
            {
                // Two lookups: issue workflow form to workflow form, then workflow form to form
                // definition.
                var formId = await apiContext.WorkflowClient.GetWorkflowFormIdByIssueWorkflowFormId(issueWorkflowFormId.Value);
                defaultFormId = await apiContext.WorkflowClient.GetFormIdByWorkflowFormId(formId!.Value);
            }
            else if (issueApprovalId != null && issueApprovalResult != null && issueApprovalResult.Value)
            {
                defaultFormId = await apiContext.WorkflowClient.GetIssueApprovalAcceptanceFormId(issueApprovalId.Value);
            }
            else if (issueApprovalId != null && issueApprovalResult != null && !issueApprovalResult.Value)
            {
                defaultFormId = await apiContext.WorkflowClient.GetIssueApprovalRejectionFormId(issueApprovalId.Value);
            }
            else if (issueWorkflowStageActionId != null)
            {
                defaultFormId = await apiContext.WorkflowClient.GetWorkflowStageActionFormId(issueWorkflowStageActionId.Value);
            }
            else
            {
                // Without a workflow context, the first form definition that matches the issue
                // type, the category and whether the user is an agent is used.
                var defaultFormIdResult = (await apiContext.FormDefinition.GetAllIssueFormDefinition(new GetIssueFormDefinitionListQuery()
                {
                    IssueTypeId = selectedIssueType?.Id ?? defaultIssueType!.Id,
                    IssueCategoryId = issueDto.IssueCategory?.Id,
                    IsAgent = User.IsAgent()

                })).Content?.FirstOrDefault()?.Id;
                defaultFormId = defaultFormIdResult;
            }

            // Every branch can yield null; there is then no form to render.
            if (defaultFormId == null)
            {
                return BadRequest();
            }

            // The definition is dereferenced without a check, so the id must resolve.
            var fDef = await apiContext.FormDefinition.GetAsync(defaultFormId.Value);
            var finalFormName = fDef!.Name;

            // The content is cast to int for AttributeAlignmentType and must not be null.
            var alignmentType = await apiContext.FormDefinition.GetFormAttributeAlignmentType(defaultFormId.Value);
            var finalFormLayoutDesignType = alignmentType.Content;

            var tabs = await apiContext.FormAttributeTabClient.GetAllForForm(defaultFormId.Value);
            // Child attributes are loaded as well, so nested sub-form attributes are part of the
            // model.
            var formAttributes = await apiContext.FormAttributeClient.WithChildren().GetAllForForm(defaultFormId.Value);
            // Dictionary definitions come from the cached client and are passed into both the
            // constructor and each visibility update.
            var definitionDictionaryDefinitions = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
            var form = new IssueFormVM(formAttributes, issueDto, definitionDictionaryDefinitions, mapper, User.GetId())
            {
                IssueTypeCode = selectedIssueType?.SystemTypeCode ?? defaultIssueType!.SystemTypeCode,
                IssueStatusCode = selectedIssueStatus,
                FormId = defaultFormId,
                FormName = finalFormName,
                AttributeAlignmentType = (int)finalFormLayoutDesignType!,
                IssueWorkflowFormId = issueWorkflowFormId,
                IssueApprovalId = issueApprovalId,
                IssueApprovalResult = issueApprovalResult,
                IssueWorkflowStageActionId = issueWorkflowStageActionId,
                Tabs = mapper.Map<List<FormAttributeTabVM>>(tabs)
            };
            // Visibility rules can show fields that trigger further rules, so attributes are
            // updated and checked again until neither the form nor a sub-form reports a change.
            var res = await CheckIssueFormChanged(form);
            while (res.FormChanged || res.SubFormChanged)
            {
                form.UpdateAttributes(issueDto, res.AttributesVisibility, definitionDictionaryDefinitions, mapper);
                res = await CheckIssueFormChanged(form);
            }
            // Translation runs last, on the settled attribute set.
            await form.Translate(translationService);
            return PartialView(form);
        }
    }
}
