/*
 * Wraps the help-desk workflow HTTP endpoints so callers can work with typed commands, queries and
 * DTOs instead of raw URLs. Generic create, update and list operations come from the base class.
 * This class adds routes for nodes, connections, conditions, stage actions, approvals, forms and
 * deletions. Every method appends a fixed segment to the inherited _routeUri and sends through the
 * inherited _client; read methods flatten a query object into URL parameters with Flurl's
 * SetQueryParams. Node and condition create and update methods choose the route from the command's
 * runtime subtype. Several single-value lookups read the first element of a list reply.
 */
using AutoMapper.Configuration.Conventions;
using Flurl;
using Microsoft.AspNetCore.Http;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Queries;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{

    /// <summary>
    /// Binds the base client's generic operations to the workflow DTO, command and list-query
    /// types, so inherited CRUD works on workflows. The methods below cover the nested resources.
    /// The class declares no fields of its own and keeps no state between calls beyond what the
    /// base class holds.
    /// </summary>
    public class WorkflowClient : NewBaseClient<WorkflowDto, CreateWorkflowCommand, UpdateWorkflowCommand, GetWorkflowListQuery>
    {
        /// <summary>
        /// Passes the shared WebApiClient and the workflow route to the base constructor. No method
        /// below takes a route argument; each builds its URL from the inherited _routeUri.
        /// </summary>
        public WorkflowClient(WebApiClient client) : base(client, $"api/HelpDesk/Workflows")
        {
        }

        // Custom methods
        public Task<ApiResponse<WorkflowNodeConnectionDto>> CreateNodeConnection(CreateWorkflowConnectionCommand command)
        {
            // Returns the PostAsync task directly instead of awaiting it, so the caller sees the
            // request's outcome only when it awaits. The reply is read as a connection DTO inside
            // the ApiResponse.
            return _client.PostAsync<WorkflowNodeConnectionDto>($"{_routeUri}/CreateWorkflowNodeConnection", command);
        }

        /// <summary>
        /// Picks the endpoint from the runtime type of the command and posts the same object
        /// unchanged as the body. The is-checks run top to bottom and the first match wins, so if
        /// one listed command type ever derives from another, the derived check must stay above its
        /// base. Any type not listed here reaches the final branch and throws before a request is
        /// sent.
        /// </summary>
        public Task<ApiResponse<WorkflowNodeDto>> CreateNode(CreateWorkflowNodeCommand command)
        {
            if (command is CreateWorkflowNodeStageCommand)
            {
                // For example, a CreateWorkflowNodeStageCommand goes to
                // {_routeUri}/CreateWorkflowNodeStage. Every branch follows the CreateWorkflowNode
                // plus kind pattern.
                return _client.PostAsync<WorkflowNodeDto>($"{_routeUri}/CreateWorkflowNodeStage", command);
            }
            else if (command is CreateWorkflowNodeStageActionCommand)
            {
                return _client.PostAsync<WorkflowNodeDto>($"{_routeUri}/CreateWorkflowNodeStageAction", command);
            }
            else if (command is CreateWorkflowNodeRuleActionCommand)
            {
                return _client.PostAsync<WorkflowNodeDto>($"{_routeUri}/CreateWorkflowNodeRuleAction", command);
            }
            else if (command is CreateWorkflowNodeConditionCommand)
            {
                return _client.PostAsync<WorkflowNodeDto>($"{_routeUri}/CreateWorkflowNodeCondition", command);
            }
            else if (command is CreateWorkflowNodeApprovalCommand)
            {
                return _client.PostAsync<WorkflowNodeDto>($"{_routeUri}/CreateWorkflowNodeApproval", command);
            }
            else if (command is CreateWorkflowNodeFormCommand)
            {
                return _client.PostAsync<WorkflowNodeDto>($"{_routeUri}/CreateWorkflowNodeForm", command);
            }
            else 
            {
                // The exception is thrown synchronously rather than placed in a returned task, so
                // it surfaces at the call site even before the caller awaits.
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Mirrors CreateNode, using the UpdateWorkflowNode command types and routes with the same
        /// first-match ordering and the same exception for unlisted types. Unlike UpdateCondition,
        /// no id is appended to the URL, so the node is identified only by what the command body
        /// carries.
        /// </summary>
        public Task<ApiResponse<WorkflowNodeDto>> UpdateNode(UpdateWorkflowNodeCommand command)
        {
            if (command is UpdateWorkflowNodeStageCommand)
            {
                return _client.PostAsync<WorkflowNodeDto>($"{_routeUri}/UpdateWorkflowNodeStage", command);
            }
            else if (command is UpdateWorkflowNodeStageActionCommand)
            {
                return _client.PostAsync<WorkflowNodeDto>($"{_routeUri}/UpdateWorkflowNodeStageAction", command);
            }
            else if (command is UpdateWorkflowNodeRuleActionCommand)
            {
                return _client.PostAsync<WorkflowNodeDto>($"{_routeUri}/UpdateWorkflowNodeRuleAction", command);
            }
            else if (command is UpdateWorkflowNodeConditionCommand)
            {
                return _client.PostAsync<WorkflowNodeDto>($"{_routeUri}/UpdateWorkflowNodeCondition", command);
            }
            else if (command is UpdateWorkflowNodeApprovalCommand)
            {
                return _client.PostAsync<WorkflowNodeDto>($"{_routeUri}/UpdateWorkflowNodeApproval", command);
            }
            else if (command is UpdateWorkflowNodeFormCommand)
            {
                return _client.PostAsync<WorkflowNodeDto>($"{_routeUri}/UpdateWorkflowNodeForm", command);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Dispatches a condition command to its server route by runtime type and posts c itself as
        /// the body. When types are related, the order of checks decides the route. Route segments
        /// are spelled by hand and follow no single rule: most end in Condition, some in
        /// WorkflowCondition. A new branch must therefore copy the exact server route name rather
        /// than derive it from the type name.
        /// </summary>
        public Task<ApiResponse<WorkflowConditionDto>> CreateCondition(CreateConditionCommand c)
        {
            if (c is CreateIssueCategoryWorkflowConditionCommand cramcw)
            {
                // CreateIssueCategoryWorkflowConditionCommand, for instance, is posted to
                // {_routeUri}/CreateIssueCategoryCondition; the word Workflow in the type name
                // does not appear in this route.
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueCategoryCondition", c);
            }
            else if (c is CreateIssueStatusWorkflowConditionCommand cramiw)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueStatusCondition", c);
            }
            else if (c is CreateIssueStatusOfRelatedIssuesWorkflowConditionCommand crams)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueStatusOfRelatedIssuesCondition", c);
            }
            else if (c is CreateIssueStatusLastChangedDateDifferenceWorkflowConditionCommand crami)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueStatusLastChangedDateDifferenceCondition", c);
            }
            else if (c is CreateIssueImpactWorkflowConditionCommand cramslci)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueImpactCondition", c);
            }
            else if (c is CreateIssuePriorityWorkflowConditionCommand cramspc)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssuePriorityCondition", c);
            }
            else if (c is CreateIssueUrgencyWorkflowConditionCommand cramsrc)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueUrgencyCondition", c);
            }
            else if (c is CreateIssueTextFieldWorkflowConditionCommand cramstfc)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueTextFieldCondition", c);
            }
            else if (c is CreateIssueRelatedPersonWorkflowConditionCommand cramsrpc)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueRelatedPersonCondition", c);
            }
            else if (c is CreateIssueReporterOrganizationWorkflowConditionCommand cramsroc)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueReporterOrganizationCondition", c);
            }
            else if (c is CreateIssueReporterParamsWorkflowConditionCommand cramsrppc)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueReporterParamsCondition", c);
            }
            else if (c is CreateIssueAuthorParamsWorkflowConditionCommand cramsappc)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueAuthorParamsCondition", c);
            }
            else if (c is CreateIssueSLARemainingTimeWorkflowConditionCommand cramslrcw)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueSLARemainingTimeCondition", c);
            }
            else if (c is CreateIssueServiceCompanyWorkflowConditionCommand cramsclc)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueServiceCompanyCondition", c);
            }
            else if (c is CreateIssueTypeWorkflowConditionCommand cramsca)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueTypeCondition", c);
            }
            else if (c is CreateCommunicationChannelWorkflowConditionCommand cramsclqw)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateCommunicationChannelCondition", c);
            }
            else if (c is CreateIssueMailBoxConfigurationWorkflowConditionCommand cramsmbcw)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueMailBoxConfigurationCondition", c);
            }
            else if (c is CreateIssueLastCommentWorkflowConditionCommand cramslcw)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueLastCommentCondition", c);
            }
            else if (c is CreateIssueDictionaryWorkflowConditionCommand cramsidw)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueDictionaryCondition", c);
            }
            else if (c is CreateIssueRelationDictionaryWorkflowConditionCommand cramsridw)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueRelationDictionaryCondition", c);
            }
            else if (c is CreateIssueBitAttributeWorkflowConditionCommand cramsabw)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueBitAttributeCondition", c);
            }
            else if (c is CreateIssueDateDifferenceWorkflowConditionCommand cramsddw)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueDateDifferenceCondition", c);
            }
            else if (c is CreateIssueCreateTypeWorkflowConditionCommand cramsctc)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueCreateTypeCondition", c);
            }
            else if (c is CreateIssueAssigneeGroupWorkflowConditionCommand cramsagc)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueAssigneeGroupCondition", c);
            }
            else if (c is CreateIssueCostCenterWorkflowConditionCommand cramsccc)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueCostCenterCondition", c);
            }
            else if (c is CreateIssueAssigneeIsLoggedUserWorkflowConditionCommand cramsailuw)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueAssigneeIsLoggedUserCondition", c);
            }
            else if (c is CreateIssueLastCommentIsInternalEntryWorkflowConditionCommand cramslcieic)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueLastCommentIsInternalEntryCondition", c);
            }
            else if (c is CreateIssueAssetTypeWorkflowConditionCommand cramsatc)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueAssetTypeCondition", c);
            }
            else if (c is CreateIssueCITypeWorkflowConditionCommand cramsctcw)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueCITypeCondition", c);
            }
            else if (c is CreateIssueRelatedCIsWorkflowConditionCommand cramsrcic)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueRelatedCIsCondition", c);
            }
            else if (c is CreateIssueNumericAttributeWorkflowConditionCommand cramsnac)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueNumericAttributeCondition", c);
            }
            else if (c is CreateExistsDocumentToPersonRelationWorkflowConditionCommand cramedtprc)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateExistsDocumentToPersonRelationCondition", c);
            }
            else if (c is CreateIssueHasRelatedIssueWorkflowConditionCommand cramsehrc)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueHasRelatedIssueCondition", c);
            }
            else if (c is CreateJiraIssuePriorityWorkflowConditionCommand cramsjipc)
            {
                // This route keeps the WorkflowCondition suffix, while the Jira project branch a
                // few lines below uses the shorter Condition suffix. Each must match the server
                // exactly.
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateJiraIssuePriorityWorkflowCondition", c);
            }
            else if (c is CreateJiraIssueStatusWorkflowConditionCommand cramsjipc2)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateJiraIssueStatusWorkflowCondition", c);
            }
            else if (c is CreateIssueAssetWorkflowConditionCommand cramsaac)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueAssetCondition", c);
            }
            else if (c is CreateJiraIssueProjectWorkflowConditionCommand cramsjipc3)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateJiraIssueProjectCondition", c);
            }
            else if (c is CreateUserGroupExistsWithMembersWorkflowConditionCommand cramugewmc)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateUserGroupExistsWithMembersWorkflowCondition", c);
            }
            else if (c is CreateIssueCreatedDateWorkflowConditionCommand cramsccwc)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueCreatedDateWorkflowCondition", c);
            }
            else if (c is CreateIssuePersonHasAnySubordinatesWorkflowConditionCommand cramspwhasc)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssuePersonHasAnySubordinatesWorkflowCondition", c);
            }
            else if (c is CreateIssueAttributeValueExistsInContextWorkflowConditionCommand cramsaveicw)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueAttributeValueExistsInContextWorkflowCondition", c);
            }
            else if (c is CreateIssueHttpRequestHistoryStatusCodeWorkflowConditionCommand cramshhscw)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueHttpRequestHistoryStatusCodeWorkflowCondition", c);
            }
            else if (c is CreateIssueAllTaskTemplatesDoneWorkflowConditionCommand cramsttdwc)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/CreateIssueAllTaskTemplatesDoneWorkflowCondition", c);
            }
            // Reached when no branch matches: the method returns null instead of a task. Unlike
            // CreateNode, which throws, a caller that may pass other subtypes has to check for
            // null before awaiting.
            return null;
        }

        /// <summary>
        /// Updates the condition identified by id: the id goes into the path and the command into
        /// the body, and PutAsync is used for most kinds. Dispatch follows the same first-match
        /// order as CreateCondition. Route names are the Update counterparts of the create routes,
        /// with the same irregular suffixes.
        /// </summary>
        public Task<ApiResponse<WorkflowConditionDto>> UpdateCondition(UpdateConditionCommand c, Guid id)
        {
            if (c is UpdateIssueCategoryWorkflowConditionCommand uramcw)
            {
                // The Guid is written by string interpolation in its default hyphenated form. A
                // request therefore goes to {_routeUri}/UpdateIssueCategoryCondition/ followed by
                // the 36-character id.
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueCategoryCondition/{id}", c);
            }
            else if (c is UpdateIssueStatusWorkflowConditionCommand uramiw)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueStatusCondition/{id}", c);
            }
            else if (c is UpdateIssueStatusOfRelatedIssuesWorkflowConditionCommand urams)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueStatusOfRelatedIssuesCondition/{id}", c);
            }
            else if (c is UpdateIssueStatusLastChangedDateDifferenceWorkflowConditionCommand urami)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueStatusLastChangedDateDifferenceCondition/{id}", c);
            }
            else if (c is UpdateIssueImpactWorkflowConditionCommand uramslci)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueImpactCondition/{id}", c);
            }
            else if (c is UpdateIssuePriorityWorkflowConditionCommand uramspc)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssuePriorityCondition/{id}", c);
            }
            else if (c is UpdateIssueUrgencyWorkflowConditionCommand uramsrc)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueUrgencyCondition/{id}", c);
            }
            else if (c is UpdateIssueTextFieldWorkflowConditionCommand uramstfc)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueTextFieldCondition/{id}", c);
            }
            else if (c is UpdateIssueRelatedPersonWorkflowConditionCommand uramsrpc)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueRelatedPersonCondition/{id}", c);
            }
            else if (c is UpdateIssueReporterOrganizationWorkflowConditionCommand uramsroc)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueReporterOrganizationCondition/{id}", c);
            }
            else if (c is UpdateIssueReporterParamsWorkflowConditionCommand uramsrppc)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueReporterParamsCondition/{id}", c);
            }
            else if (c is UpdateIssueAuthorParamsWorkflowConditionCommand uramsappc)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueAuthorParamsCondition/{id}", c);
            }
            else if (c is UpdateIssueSLARemainingTimeWorkflowConditionCommand uramslrcw)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueSLARemainingTimeCondition/{id}", c);
            }
            else if (c is UpdateIssueServiceCompanyWorkflowConditionCommand uramsclc)
            {
                return _client.PostAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueServiceCompanyCondition/{id}", c);
            }
            else if (c is UpdateIssueTypeWorkflowConditionCommand uramsca)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueTypeCondition/{id}", c);
            }
            else if (c is UpdateCommunicationChannelWorkflowConditionCommand uramsclq)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateCommunicationChannelCondition/{id}", c);
            }
            else if (c is UpdateIssueMailBoxConfigurationWorkflowConditionCommand uramsmbc)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueMailBoxConfigurationCondition/{id}", c);
            }
            else if (c is UpdateIssueLastCommentWorkflowConditionCommand uramslc)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueLastCommentCondition/{id}", c);
            }
            else if (c is UpdateIssueDictionaryWorkflowConditionCommand uramsidwc)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueDictionaryCondition/{id}", c);
            }
            else if (c is UpdateIssueRelationDictionaryWorkflowConditionCommand uramsridwc)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueRelationDictionaryCondition/{id}", c);
            }
            else if (c is UpdateIssueBitAttributeWorkflowConditionCommand uramsabwc)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueBitAttributeCondition/{id}", c);
            }
            else if (c is UpdateIssueDateDifferenceWorkflowConditionCommand uramsddwc)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueDateDifferenceCondition/{id}", c);
            }
            else if (c is UpdateIssueCreateTypeWorkflowConditionCommand uramsctc)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueCreateTypeCondition/{id}", c);
            }
            else if (c is UpdateIssueAssigneeGroupWorkflowConditionCommand uramsagc)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueAssigneeGroupCondition/{id}", c);
            }
            else if (c is UpdateIssueCostCenterWorkflowConditionCommand uramsccc)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueCostCenterCondition/{id}", c);
            }
            else if (c is UpdateIssueAssigneeIsLoggedUserWorkflowConditionCommand uramsailuw)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueAssigneeIsLoggedUserCondition/{id}", c);
            }
            else if (c is UpdateIssueLastCommentIsInternalEntryWorkflowConditionCommand uramslcieic)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueLastCommentIsInternalEntryCondition/{id}", c);
            }
            else if (c is UpdateIssueAssetTypeWorkflowConditionCommand uramsatc)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueAssetTypeCondition/{id}", c);
            }
            else if (c is UpdateIssueCITypeWorkflowConditionCommand uramsctcw)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueCITypeCondition/{id}", c);
            }
            else if (c is UpdateIssueRelatedCIsWorkflowConditionCommand uramsrcic)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueRelatedCIsCondition/{id}", c);
            }
            else if (c is UpdateIssueNumericAttributeWorkflowConditionCommand uramsnac)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueNumericAttributeCondition/{id}", c);
            }
            else if (c is UpdateExistsDocumentToPersonRelationWorkflowConditionCommand uramedtprc)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateExistsDocumentToPersonRelationCondition/{id}", c);
            }
            else if (c is UpdateIssueHasRelatedIssueWorkflowConditionCommand uramsehrc)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueHasRelatedIssueCondition/{id}", c);
            }
            else if (c is UpdateJiraIssuePriorityWorkflowConditionCommand uramsjipc)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateJiraIssuePriorityWorkflowCondition/{id}", c);
            }
            else if (c is UpdateJiraIssueStatusWorkflowConditionCommand uramsjipc2)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateJiraIssueStatusWorkflowCondition/{id}", c);
            }
            else if (c is UpdateIssueAssetWorkflowConditionCommand uramsaac)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueAssetCondition/{id}", c);
            }
            else if (c is UpdateJiraIssueProjectWorkflowConditionCommand uramsjipc3)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateJiraIssueProjectCondition/{id}", c);
            }
            else if (c is UpdateUserGroupExistsWithMembersWorkflowConditionCommand uramugewmc)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateUserGroupExistsWithMembersWorkflowCondition/{id}", c);
            }
            else if (c is UpdateIssueCreatedDateWorkflowConditionCommand uramsccwc)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueCreatedDateWorkflowCondition/{id}", c);
            }
            else if (c is UpdateIssuePersonHasAnySubordinatesWorkflowConditionCommand uramspwasc)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssuePersonHasAnySubordinatesWorkflowCondition/{id}", c);
            }
            else if (c is UpdateIssueAttributeValueExistsInContextWorkflowConditionCommand uramsaveicw)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueAttributeValueExistsInContextWorkflowCondition/{id}", c);
            }
            else if (c is UpdateIssueHttpRequestHistoryStatusCodeWorkflowConditionCommand uramshhscw)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueHttpRequestHistoryStatusCodeWorkflowCondition/{id}", c);
            }
            else if (c is UpdateIssueAllTaskTemplatesDoneWorkflowConditionCommand uramsttdwc)
            {
                return _client.PutAsync<WorkflowConditionDto>($"{_routeUri}/UpdateIssueAllTaskTemplatesDoneWorkflowCondition/{id}", c);
            }
            // An unmatched update type yields null rather than a task, the same convention as
            // CreateCondition, so callers check before awaiting.
            return null;
        }

        /// <summary>
        /// Fetches one condition, with the id in the path. The query string comes from a freshly
        /// constructed list query whose properties are not set here, so it carries only that type's
        /// default values.
        /// </summary>
        public async Task<ApiResponse<WorkflowConditionDto>> GetCondition(Guid id)
        {
            GetWorkflowConditionListQuery c = new GetWorkflowConditionListQuery();
            // The cast to Url gives access to Flurl's fluent methods on the interpolated path.
            // ToString produces the relative URL string that GetAsync takes.
            return await _client.GetAsync<WorkflowConditionDto>(((Url)$"{_routeUri}/GetCondition/{id}").SetQueryParams(c).ToString());
        }

        /// <summary>
        /// Same shape as GetCondition but for a workflow form; an untouched form list query
        /// supplies the query string.
        /// </summary>
        public async Task<ApiResponse<WorkflowFormDto>> GetForm(Guid id)
        {
            GetWorkflowFormListQuery c = new GetWorkflowFormListQuery();
            return await _client.GetAsync<WorkflowFormDto>(((Url)$"{_routeUri}/GetForm/{id}").SetQueryParams(c).ToString());
        }

        /// <summary>
        /// Lists conditions, optionally narrowed by workflow and by conditionKind. Both arguments
        /// are copied into the list query, and Flurl writes them out under that query's property
        /// names.
        /// </summary>
        public async Task<ApiResponse<List<WorkflowConditionDto>>> AllConditions(Guid? workflowId = null, int? conditionKind = null)
        {
            GetWorkflowConditionListQuery c = new GetWorkflowConditionListQuery()
            {
                WorkflowId = workflowId,
                ConditionKind = conditionKind,
            };
            return await _client.GetAsync<List<WorkflowConditionDto>>(((Url)$"{_routeUri}/GetAllConditions").SetQueryParams(c).ToString());
        }

        /// <summary>
        /// Grid overload that copies five posted form fields (group, page, pageSize, sort and
        /// filter) into the GET query string, then adds the parameters of an untouched condition
        /// query. Reading request.Form requires a form content type; ASP.NET Core throws
        /// InvalidOperationException otherwise.
        /// </summary>
        public async Task<ApiResponse<List<WorkflowConditionDto>>> AllConditions(HttpRequest request)
        {
            GetWorkflowConditionListQuery c = new GetWorkflowConditionListQuery();
            Url a = ((Url)$"{_routeUri}/GetAllConditions").SetQueryParams(new
            {
                group = (request.Form.TryGetValue("group", out var group) ? group.First() : null),
                page = (request.Form.TryGetValue("page", out var page) ? page.First() : null),
                pageSize = (request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null),
                sort = (request.Form.TryGetValue("sort", out var sort) ? sort.First() : null),
                filter = (request.Form.TryGetValue("filter", out var filter) ? filter.First() : null)
            });
            // The second SetQueryParams call adds the condition query's properties to the URL that
            // already holds the form fields.
            return await _client.GetAsync<List<WorkflowConditionDto>>(((Url)a).SetQueryParams(c).ToString());
        }
        /// <summary>
        /// Loads one node together with six related object names added to a DataQuery. The node id
        /// travels as a query parameter of GetNode rather than in the path.
        /// </summary>
        public async Task<ApiResponse<WorkflowNodeDto>> GetNodeWithObjects(Guid id)
        {
            DataQuery d = new DataQuery()
                .AddWith("StageAction")
                .AddWith("RuleAction")
                .AddWith("Condition")
                .AddWith("Approval")
                .AddWith("Stage")
                .AddWith("Form");
            GetWorkflowNodeQuery c = new GetWorkflowNodeQuery()
            {
                Id = id
            };
            // Both SetQueryParams calls write into the same Url, node query first and DataQuery
            // second. The id and the six with-names therefore end up in one query string.
            return await _client.GetAsync<WorkflowNodeDto>(((Url)$"{_routeUri}/GetNode").SetQueryParams(c).SetQueryParams(d).ToString());
        }

        /// <summary>
        /// Lists nodes with the same six with-names as GetNodeWithObjects. workflowId narrows the
        /// list to one workflow, and onlyStages is passed through as OnlyStages.
        /// </summary>
        public async Task<ApiResponse<List<WorkflowNodeDto>>> AllNodesWithObjects(Guid? workflowId = null, bool withWorkflow = false, bool onlyStages = false)
        {
             DataQuery d = new DataQuery() 
                .AddWith("StageAction")
                .AddWith("RuleAction")
                .AddWith("Condition")
                .AddWith("Approval")
                .AddWith("Stage")
                .AddWith("Form"); 
            // Workflow joins the with-list only when asked for, so a call with the default false
            // sends just the six names.
            if(withWorkflow)
            {
                d.AddWith("Workflow");
            }
             GetWorkflowNodeListQuery c = new GetWorkflowNodeListQuery()
            {
                WorkflowId = workflowId,
                OnlyStages = onlyStages
            };
            return await _client.GetAsync<List<WorkflowNodeDto>>(((Url)$"{_routeUri}/GetAllNodes").SetQueryParams(c).SetQueryParams(d).ToString());
        }

        /// <summary>
        /// Returns a workflow's node connections. workflowId is nullable and copied into the query
        /// as given.
        /// </summary>
        public async Task<ApiResponse<List<WorkflowNodeConnectionDto>>> GetAllConnections(Guid? workflowId)
        {
            GetWorkflowConnectionListQuery c = new GetWorkflowConnectionListQuery()
            {
                WorkflowId = workflowId
            };
            return await _client.GetAsync<List<WorkflowNodeConnectionDto>>(((Url)$"{_routeUri}/GetAllConnections").SetQueryParams(c).ToString());
        }

        /// <summary>
        /// The stage list is typed as stage DTOs rather than node DTOs, although stages can also be
        /// listed as nodes through AllNodesWithObjects with onlyStages.
        /// </summary>
        public async Task<ApiResponse<List<WorkflowStageDto>>> AllStages(Guid? workflowId)
        {
            GetWorkflowStageListQuery c = new GetWorkflowStageListQuery();
            c.WorkflowId = workflowId;
            return await _client.GetAsync<List<WorkflowStageDto>>(((Url)$"{_routeUri}/GetAllStages").SetQueryParams(c).ToString());
        }

        /// <summary>
        /// notAutomatic defaults to true, so a caller that omits it sends NotAutomatic=true; pass
        /// false explicitly to send false. The workflow and stage ids are copied as given.
        /// </summary>
        public async Task<ApiResponse<List<WorkflowStageActionDto>>> AllStageActions(Guid? workflowId, Guid? workflowStageId, bool notAutomatic = true)
        {
            GetWorkflowStageActionListQuery c = new GetWorkflowStageActionListQuery();
            c.WorkflowId = workflowId;
            c.WorkflowStageId = workflowStageId;
            c.NotAutomatic = notAutomatic;
            return await _client.GetAsync<List<WorkflowStageActionDto>>(((Url)$"{_routeUri}/GetAllStageActions").SetQueryParams(c).ToString());
        }

        /// <summary>
        /// This parameterless overload sets nothing on the query. NotAutomatic keeps the query
        /// type's own default instead of the true default of the overload above.
        /// </summary>
        public async Task<ApiResponse<List<WorkflowStageActionDto>>> AllStageActions()
        {
            GetWorkflowStageActionListQuery c = new GetWorkflowStageActionListQuery();
            return await _client.GetAsync<List<WorkflowStageActionDto>>(((Url)$"{_routeUri}/GetAllStageActions").SetQueryParams(c).ToString());
        }

        /// <summary>
        /// Uses a dedicated query type and route for non-automatic actions instead of the
        /// NotAutomatic flag on GetAllStageActions.
        /// </summary>
        public async Task<ApiResponse<List<WorkflowStageActionDto>>> AllNotAutomaticStageActions()
        {
            GetNotAutomaticWorkflowStageActionListQuery c = new GetNotAutomaticWorkflowStageActionListQuery();
            return await _client.GetAsync<List<WorkflowStageActionDto>>(((Url)$"{_routeUri}/GetAllNotAutomaticStageActions").SetQueryParams(c).ToString());
        }

        /// <summary>
        /// The three flags select which actions of one issue are requested. The defaults (true,
        /// false, false) ask for processed ones only.
        /// </summary>
        public async Task<ApiResponse<List<IssueWorkflowStageActionWidgetDataDto>>> AllProcessedActionsWidgetData(Guid issueId, Guid? workflowId, bool processed = true, bool pending = false, bool canceled = false)
        {
            GetIssueWorkflowStageActionWidgetDataListQuery c = new GetIssueWorkflowStageActionWidgetDataListQuery();
            c.IssueId = issueId;
            c.WorkflowId = workflowId;
            c.Processed = processed;
            c.Pending = pending;
            c.Canceled = canceled;
            return await _client.GetAsync<List<IssueWorkflowStageActionWidgetDataDto>>(((Url)$"{_routeUri}/GetAllStageActionsWidgetData").SetQueryParams(c).ToString());
        }

        /// <summary>
        /// Same route as AllProcessedActionsWidgetData with Processed, Pending and Canceled all
        /// forced to true, so this method offers no way to narrow them.
        /// </summary>
        public async Task<ApiResponse<List<IssueWorkflowStageActionWidgetDataDto>>> AllActionsWidgetData(Guid issueId, Guid? workflowId)
        {
            GetIssueWorkflowStageActionWidgetDataListQuery c = new GetIssueWorkflowStageActionWidgetDataListQuery();
            c.IssueId = issueId;
            c.WorkflowId = workflowId;
            c.Processed = true;
            c.Pending = true;
            c.Canceled = true;
            return await _client.GetAsync<List<IssueWorkflowStageActionWidgetDataDto>>(((Url)$"{_routeUri}/GetAllStageActionsWidgetData").SetQueryParams(c).ToString());
        }

        /// <summary>
        /// Menu data for actions still to be processed. issueId, personId and workflowStageId are
        /// optional, but workflowId is a non-nullable Guid and is always set on the query.
        /// </summary>
        public async Task<ApiResponse<List<IssueWorkflowStageActionMenuItemDataDto>>> AllToBeProcessedActionsMenuItemDataData(Guid? issueId, Guid? personId, Guid workflowId, Guid? workflowStageId)
        {
            GetIssueWorkflowStageActionToBeProceededMenuItemListQuery c = new GetIssueWorkflowStageActionToBeProceededMenuItemListQuery();
            c.IssueId = issueId;
            c.PersonId = personId;
            c.WorkflowId = workflowId;
            c.WorkflowStageId = workflowStageId;
            return await _client.GetAsync<List<IssueWorkflowStageActionMenuItemDataDto>>(((Url)$"{_routeUri}/GetAllToBeProcessedStageActionsMenuItemData").SetQueryParams(c).ToString());
        }

        /// <summary>
        /// The approval filter is copied unchanged, null included, and the list is requested for
        /// the given issue and person.
        /// </summary>
        public async Task<ApiResponse<List<IssueApprovalDto>>> AllApprovals(Guid? issueId, Guid? personId, bool? notApprovedOrRejectedOrCanceled = null)
        {
            GetIssueApprovalListQuery c = new GetIssueApprovalListQuery();
            c.IssueId = issueId;
            c.PersonId = personId;
            c.NotApprovedOrRejectedOrCanceled = notApprovedOrRejectedOrCanceled;
            // AddWith is called on the query object itself, so the ApprovalBy with-name is
            // serialized together with the filters in one query string.
            c.AddWith("ApprovalBy");
            return await _client.GetAsync<List<IssueApprovalDto>>(((Url)$"{_routeUri}/GetAllApprovals").SetQueryParams(c).ToString());
        }

        /// <summary>
        /// Grid overload that reads the same five form fields as the condition grid overload. It
        /// targets GetAllApprovalsForGrid and returns a grid-specific DTO; the extra query object
        /// is constructed without filters.
        /// </summary>
        public async Task<ApiResponse<List<IssueApprovalGridInlineDto>>> AllApprovals(HttpRequest request)
        {
            GetIssueApprovalForGridListQuery c = new GetIssueApprovalForGridListQuery();
            Url a = ((Url)$"{_routeUri}/GetAllApprovalsForGrid").SetQueryParams(new
            {
                group = (request.Form.TryGetValue("group", out var group) ? group.First() : null),
                page = (request.Form.TryGetValue("page", out var page) ? page.First() : null),
                pageSize = (request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null),
                sort = (request.Form.TryGetValue("sort", out var sort) ? sort.First() : null),
                filter = (request.Form.TryGetValue("filter", out var filter) ? filter.First() : null)
            });
            return await _client.GetAsync<List<IssueApprovalGridInlineDto>>(((Url)a).SetQueryParams(c).ToString());
        }

        /// <summary>
        /// Shares the GetAllApprovals route with AllApprovals. The notApprovedOrRejected argument
        /// feeds NotApprovedOrRejectedOrCanceled, and excludeForClosedOrConfirmedIssues is added.
        /// </summary>
        public async Task<ApiResponse<List<IssueApprovalDto>>> AllApprovalsIncludedIssue(Guid? issueId, Guid? personId, bool? notApprovedOrRejected = null, bool excludeForClosedOrConfirmedIssues = false)
        {
            GetIssueApprovalListQuery c = new GetIssueApprovalListQuery();
            c.IssueId = issueId;
            c.PersonId = personId;
            c.NotApprovedOrRejectedOrCanceled = notApprovedOrRejected;
            c.ExcludeForClosedOrConfirmedIssues = excludeForClosedOrConfirmedIssues;
            c.AddWith("ApprovalBy");
            c.AddWith("Issue");
            // The dotted paths name nested relations under Issue, reaching its status and category
            // name entries. Issue is also added on its own just before them.
            c.AddWith("Issue.IssueStatus.Name.Entries");
            c.AddWith("Issue.IssueCategory.Name.Entries"); 
            return await _client.GetAsync<List<IssueApprovalDto>>(((Url)$"{_routeUri}/GetAllApprovals").SetQueryParams(c).ToString());
        }

        /// <summary>
        /// Approval list in widget form, filtered only by personId.
        /// </summary>
        public async Task<ApiResponse<List<IssueApprovalWidgetDto>>> AllApprovalsForWidget(Guid? personId)
        {
            GetIssueApprovalWidgetListQuery c = new GetIssueApprovalWidgetListQuery();
            c.PersonId = personId;
            return await _client.GetAsync<List<IssueApprovalWidgetDto>>(((Url)$"{_routeUri}/GetAllApprovalsForWidget").SetQueryParams(c).ToString());
        }

        /// <summary>
        /// Returns Content instead of the ApiResponse, unlike the ApiResponse-returning methods, so
        /// the caller cannot see the status or errors. ToBeFillBy joins the with-list only when
        /// withPerson is true.
        /// </summary>
        public async Task<List<IssueWorkflowFormDto>> AllForms(Guid? issueId, Guid? personId, bool? notFilledOrCanceled = null, bool withPerson = false)
        {
            GetIssueWorkflowFormListQuery c = new GetIssueWorkflowFormListQuery();
            c.IssueId = issueId;
            c.PersonId = personId;
            c.NotFilledOrCanceled = notFilledOrCanceled;
            if(withPerson)
            {
                c.AddWith("ToBeFillBy");
            }
            return (await _client.GetAsync<List<IssueWorkflowFormDto>>(((Url)$"{_routeUri}/GetAllForms").SetQueryParams(c).ToString())).Content;
        }

        public async Task<Guid?> GetFormIdByWorkflowFormId(Guid id)
        {
            GetFormIdByWorkflowFormIdQuery c = new GetFormIdByWorkflowFormIdQuery()
            {
                Id = id
            };
            // The endpoint replies with a list and FirstOrDefault picks its first element: []
            // gives null, and [a, b] gives a. If Content itself is null, FirstOrDefault throws
            // ArgumentNullException.
            return (await _client.GetAsync<List<Guid?>>(((Url)$"{_routeUri}/GetFormIdByWorkflowFormId").SetQueryParams(c).ToString())).Content.FirstOrDefault();
        }

        /// <summary>
        /// Maps an issue-level workflow form id to its workflow form id, using the same list reply
        /// and first-element unwrapping.
        /// </summary>
        public async Task<Guid?> GetWorkflowFormIdByIssueWorkflowFormId(Guid id)
        {
            GetWorkflowFormIdByIssueWorkflowFormIdQuery c = new GetWorkflowFormIdByIssueWorkflowFormIdQuery()
            {
                Id = id
            };
            return (await _client.GetAsync<List<Guid?>>(((Url)$"{_routeUri}/GetWorkflowFormIdByIssueWorkflowFormId").SetQueryParams(c).ToString())).Content.FirstOrDefault();
        }

        /// <summary>
        /// Acceptance and rejection form ids come from two separate routes. Both take the approval
        /// id as IssueApprovalId and unwrap the first element of the reply.
        /// </summary>
        public async Task<Guid?> GetIssueApprovalAcceptanceFormId(Guid issueApprovalId)
        {
            GetIssueApprovalAcceptanceFormIdQuery c = new GetIssueApprovalAcceptanceFormIdQuery()
            {
                IssueApprovalId = issueApprovalId
            };
            return (await _client.GetAsync<List<Guid?>>(((Url)$"{_routeUri}/GetIssueApprovalAcceptanceFormId").SetQueryParams(c).ToString())).Content.FirstOrDefault();
        }

        public async Task<Guid?> GetIssueApprovalRejectionFormId(Guid issueApprovalId)
        {
            GetIssueApprovalRejectionFormIdQuery c = new GetIssueApprovalRejectionFormIdQuery()
            {
                IssueApprovalId = issueApprovalId
            };
            return (await _client.GetAsync<List<Guid?>>(((Url)$"{_routeUri}/GetIssueApprovalRejectionFormId").SetQueryParams(c).ToString())).Content.FirstOrDefault();
        }

        public async Task<Guid?> GetWorkflowStageActionFormId(Guid actionId)
        {
            // The action id is sent under the property name IssueWorkflowStageActionId, not Id.
            GetWorkflowStageActionFormIdQuery c = new GetWorkflowStageActionFormIdQuery()
            {
                IssueWorkflowStageActionId = actionId
            };
            return (await _client.GetAsync<List<Guid?>>(((Url)$"{_routeUri}/GetWorkflowStageActionFormId").SetQueryParams(c).ToString())).Content.FirstOrDefault();
        }

        public async Task<int?> GetWorkflowStageActionIssueAction(Guid actionId)
        {
            GetWorkflowStageActionIssueActionQuery c = new GetWorkflowStageActionIssueActionQuery()
            {
                IssueWorkflowStageActionId = actionId
            };
            // With int?, a null result covers both an empty reply and a null first element, so
            // callers cannot tell these two cases apart.
            return (await _client.GetAsync<List<int?>>(((Url)$"{_routeUri}/GetWorkflowStageActionIssueAction").SetQueryParams(c).ToString())).Content.FirstOrDefault();
        }

        public async Task<bool?> GetIssueApprovalResultAnonymous(Guid? issueApprovalId, string token = "", Guid? tenantId = null)
        {
            // The approval id, token and tenant id are all sent as query parameters of the GET
            // request. tenantId defaults to null.
            GetIssueApprovalResultAnonymousQuery c = new GetIssueApprovalResultAnonymousQuery()
            {
                ApprovalId = issueApprovalId,
                Token = token,
                TenantId = tenantId
            };
            // As with the int lookup, null here means either no element or a null element; true
            // and false come straight from the first entry.
            return (await _client.GetAsync<List<bool?>>(((Url)$"{_routeUri}/GetIssueApprovalResultAnonymous").SetQueryParams(c).ToString())).Content.FirstOrDefault();
        }

        public async Task<bool> IsIssueWorkflowStageActionAssignedToPerson(Guid id, Guid personId)
        {
            IsIssueWorkflowStageActionAssignedToPersonQuery c = new IsIssueWorkflowStageActionAssignedToPersonQuery();
            c.Id = id;
            c.PersonId = personId;
            // Returns the bool from Content directly instead of the response wrapper, so the
            // caller gets no status information.
            return (await _client.GetAsync<bool>(((Url)$"{_routeUri}/IsIssueWorkflowStageActionAssignedToPerson").SetQueryParams(c).ToString())).Content;
        }
        public async Task<List<DTO.CMDB.Protocol.IssueApprovalProtocolDto>?> GetApprovalProtocolList(List<Guid> issueIds)
        {
            // Flurl writes an enumerable property as repeated parameters, so two ids become
            // IssueIds=first&IssueIds=second in the query string.
            GetIssueApprovalProtocolListQuery c = new GetIssueApprovalProtocolListQuery()
            {
                IssueIds = issueIds
            };
            // The explicit cast turns the awaited response into the list that the method returns.
            // The wrapper's status does not reach the caller.
            return (List<DTO.CMDB.Protocol.IssueApprovalProtocolDto>?)await _client.GetAsync<List<DTO.CMDB.Protocol.IssueApprovalProtocolDto>?>(((Url)($"{_routeUri}/GetApprovalProtocolList")).SetQueryParams(c).ToString());
        }

        // Custom methods for commands
        public Task<ApiResponse> InvokeAction(InvokeWorkflowActionCommand c)
        {
            // Posts the action command and returns the untyped ApiResponse, because no DTO is read
            // back.
            return _client.PostAsync($"{_routeUri}/InvokeAction", c);
        }

        public async Task<ApiResponse> RemoveCondition(Guid id)
        {
            // The id goes into the path. After the request completes, the response's ActionType is
            // set to Delete before it is handed back.
            ApiResponse result = await _client.DeleteAsync($"{_routeUri}/RemoveCondition/{id}");
            result.ActionType = ApiActionType.Delete;
            return result;
        }

        public async Task<ApiResponse> RemoveNodeAsync(Guid id)
        {
            // Removes a node by id with the same Delete marking as RemoveCondition.
            ApiResponse result = await _client.DeleteAsync($"{_routeUri}/RemoveNode/{id}");
            result.ActionType = ApiActionType.Delete;
            return result;
        }

        public async Task<ApiResponse> RemoveNodeConnectionAsync(Guid from, Guid to)
        {
            // A connection is identified here by its two end nodes rather than an id of its own.
            // They are sent as from and to query parameters, giving
            // RemoveNodeConnection?from=first-id&to=second-id.
            var url = ((Url)$"{_routeUri}/RemoveNodeConnection").SetQueryParams(new { from = from, to = to });
            ApiResponse result = await _client.DeleteAsync(url);
            result.ActionType = ApiActionType.Delete;
            return result;
        }

        public Task<ApiResponse> UpdateNodePositions(UpdateNodePositionsCommand command)
        {
            // Posts the batch of positions as one command and returns only the untyped response.
            return _client.PostAsync($"{_routeUri}/UpdateNodePositions", command);
        }

        public async Task<string> GetExistingWorkflowNameForAction(Guid actionId)
        {
            // The Url built by SetQueryParams converts implicitly to string. The action id is sent
            // as ActionId, and the workflow name is returned from Content.
            string url = ((Url)$"{_routeUri}/GetExistingWorkflowNameForAction").SetQueryParams(new GetExistingWorkflowNameForActionQuery()
            {
                ActionId = actionId
            });
            return (await _client.GetAsync<string>(url)).Content;
        }
    }
}
