/*
 * Wraps the HelpDesk SLA condition endpoints on the client side: it lists the conditions of one
 * SLA definition for one action type, and it creates, updates and deletes conditions of many
 * kinds. Reads go through the inherited read client, with the filters stored on the inherited
 * _queryDto first. Create and Update take a base command, test its runtime type against a fixed
 * chain of derived command types, and send it to the action route that belongs to that type.
 * Delete sends the condition id in the route and marks the response as a delete.
 */
using Flurl;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Queries;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// Builds on the read-only base type with the condition DTO and list query types. Create,
    /// update and delete are written by hand below because each condition kind goes to its own
    /// action route.
    /// </summary>
    public class SLAConditionClient : NewBaseReadClient < SLAConditionDto, GetSLAConditionListQuery >
    {
        /// <summary>
        /// The root route is handed to the base, and every action path below is appended to
        /// _routeUri.
        /// </summary>
        public SLAConditionClient(WebApiClient client) : base(client, "api/HelpDesk/SLAConditions") { }

        /// <summary>
        /// Returns the conditions of one SLA definition for one action type; the result may be
        /// null, as the return type allows. The optional HttpRequest is passed on unchanged to the
        /// base GetAllAsync.
        /// </summary>
        public async Task<List<SLAConditionDto>?> GetAllRelatedToSLADefinition(Guid id, SLAConditionActionType actionType, Microsoft.AspNetCore.Http.HttpRequest? request = null)
        {
            // Both filters are written into the shared _queryDto before the base call runs, so
            // they are in place when it executes. They also stay on this instance and apply to any
            // later list call that uses the same _queryDto, unless that call changes them again.
            this._queryDto.AssignedToSLADefinitionId = id;
            this._queryDto.ActionType = actionType;
            return await base.GetAllAsync(request);
        }

        /// <summary>
        /// Chooses the create route from the runtime type of the command. The checks run top to
        /// bottom and the first matching type wins, so a new condition kind needs its own branch
        /// here or it falls through to the null return. Each branch posts the command, cast to its
        /// concrete type, to _routeUri followed by a per-kind action name; for example, a
        /// CreateIssueTypeSLAConditionCommand goes to _routeUri + "/CreateIssueTypeSLACondition".
        /// </summary>
        public Task<ApiResponse<SLAConditionDto>?> Create(CreateConditionCommand c)
        {
            if (c is CreateIssueCategorySLAConditionCommand conIssueCategory)
            {
                return _client.PostAsync<SLAConditionDto>($"{_routeUri}/CreateIssueCategorySLACondition", conIssueCategory);
            }
            else if (c is CreateIssueStatusSLAConditionCommand conIssueStatus)
            {
                return _client.PostAsync<SLAConditionDto>($"{_routeUri}/CreateIssueStatusSLACondition", conIssueStatus);
            }
            else if (c is CreateIssuePrioritySLAConditionCommand conIssuePriority)
            {
                return _client.PostAsync<SLAConditionDto>($"{_routeUri}/CreateIssuePrioritySLACondition", conIssuePriority);
            }
            else if (c is CreateIssueServiceCompanySLAConditionCommand conIssueServiceCompany)
            {
                return _client.PostAsync<SLAConditionDto>($"{_routeUri}/CreateIssueServiceCompanySLACondition", conIssueServiceCompany);
            }
            else if (c is CreateIssueReporterOrganizationSLAConditionCommand conIssueReporterOrganization)
            {
                return _client.PostAsync<SLAConditionDto>($"{_routeUri}/CreateIssueReporterOrganizationSLACondition", conIssueReporterOrganization);
            }
            else if (c is CreateIssueReporterOrganizationBitSLAConditionCommand conIssueReporterOrganizationBit)
            {
                return _client.PostAsync<SLAConditionDto>($"{_routeUri}/CreateIssueReporterOrganizationBitSLACondition", conIssueReporterOrganizationBit);
            }
            else if (c is CreateIssueReporterOrganizationNumericSLAConditionCommand conIssueReporterOrganizationNumeric)
            {
                return _client.PostAsync<SLAConditionDto>($"{_routeUri}/CreateIssueReporterOrganizationNumericSLACondition", conIssueReporterOrganizationNumeric);
            }
            else if (c is CreateIssueReporterOrganizationDictionarySLAConditionCommand conIssueReporterOrganizationDictionary)
            {
                return _client.PostAsync<SLAConditionDto>($"{_routeUri}/CreateIssueReporterOrganizationDictionarySLACondition", conIssueReporterOrganizationDictionary);
            }
            else if (c is CreateIssueTypeSLAConditionCommand conIssueType)
            {
                return _client.PostAsync<SLAConditionDto>($"{_routeUri}/CreateIssueTypeSLACondition", conIssueType);
            }
            else if (c is CreateCommunicationChannelSLAConditionCommand conCommunicationChanel)
            {
                return _client.PostAsync<SLAConditionDto>($"{_routeUri}/CreateCommunicationChannelSLACondition", conCommunicationChanel);
            }
            else if (c is CreateIssueLastCommentSLAConditionCommand conLastComment)
            {
                return _client.PostAsync<SLAConditionDto>($"{_routeUri}/CreateIssueLastCommentSLACondition", conLastComment);
            }
            else if (c is CreateIssueBitAttributeSLAConditionCommand conIssueBitAttribute)
            {
                return _client.PostAsync<SLAConditionDto>($"{_routeUri}/CreateIssueBitAttributeSLACondition", conIssueBitAttribute);
            }
            else if (c is CreateIssueDictionarySLAConditionCommand conIssueDictionary)
            {
                return _client.PostAsync<SLAConditionDto>($"{_routeUri}/CreateIssueDictionarySLACondition", conIssueDictionary);
            }
            else if (c is CreateIssueDateDifferenceSLAConditionCommand conIssueDateDifference)
            {
                return _client.PostAsync<SLAConditionDto>($"{_routeUri}/CreateIssueDateDifferenceRuleCondition", conIssueDateDifference);
            }
            else if (c is CreateIssueCostCenterSLAConditionCommand conCostCenter)
            {
                return _client.PostAsync<SLAConditionDto>($"{_routeUri}/CreateIssueCostCenterConditionCommand", conCostCenter);
            }
            else if (c is CreateIssueLastCommentIsInternalEntrySLAConditionCommand conLastCommentIsInternalEntry)
            {
                return _client.PostAsync<SLAConditionDto>($"{_routeUri}/CreateIssueLastCommentIsInternalEntryConditionCommand", conLastCommentIsInternalEntry);
            }
            else if (c is CreateIssueReporterParamsSLAConditionCommand conReporterParam)
            {
                return _client.PostAsync<SLAConditionDto>($"{_routeUri}/CreateIssueReporterParamsConditionCommand", conReporterParam);
            }
            else if (c is CreateIssueWorkflowStageSLAConditionCommand conWorkflowStage)
            {
                return _client.PostAsync<SLAConditionDto>($"{_routeUri}/CreateIssueWorkflowStageSLACondition", conWorkflowStage);
            }
            else if (c is CreateIssueAssetSLAConditionCommand conIssueAsset)
            {
                return _client.PostAsync<SLAConditionDto>($"{_routeUri}/CreateIssueAssetSLACondition", conIssueAsset);
            }
            else if (c is CreateIssueRelatedCIsSLAConditionCommand conIssueRelatedCI)
            {
                return _client.PostAsync<SLAConditionDto>($"{_routeUri}/CreateIssueRelatedCIsSLACondition", conIssueRelatedCI);
            }
            else if (c is CreateIssueAssigneeGroupSLAConditionCommand conIssueAssigneeGroup)
            {
                return _client.PostAsync<SLAConditionDto>($"{_routeUri}/CreateIssueAssigneeGroupSLACondition", conIssueAssigneeGroup);
            }

            // Reached when c is null or is a command type with no branch above. The method then
            // returns a null Task, not a Task whose result is null, so awaiting it throws a
            // NullReferenceException; callers need to check the returned Task before awaiting it.
            return null;
        }

        /// <summary>
        /// Mirrors Create for existing conditions: the runtime type of c picks the route, and the
        /// first matching branch wins. Most branches send a PUT with the condition id as the last
        /// path segment. For example, an UpdateIssueStatusSLAConditionCommand with id X goes to
        /// _routeUri + "/UpdateIssueStatusSLACondition/" + X.
        /// </summary>
        public Task<ApiResponse<SLAConditionDto>?> Update(UpdateConditionCommand c, Guid id)
        {
            if (c is UpdateIssueCategorySLAConditionCommand conIssueCategory)
            {
                // The id is carried in the path, separate from the command that forms the request
                // body.
                return _client.PutAsync<SLAConditionDto>($"{_routeUri}/UpdateIssueCategorySLACondition/{id}", conIssueCategory);
            }
            else if (c is UpdateIssueStatusSLAConditionCommand conIssueStatus)
            {
                return _client.PutAsync<SLAConditionDto>($"{_routeUri}/UpdateIssueStatusSLACondition/{id}", conIssueStatus);
            }
            else if (c is UpdateIssuePrioritySLAConditionCommand conIssuePriority)
            {
                return _client.PutAsync<SLAConditionDto>($"{_routeUri}/UpdateIssuePrioritySLACondition/{id}", conIssuePriority);
            }
            else if (c is UpdateIssueServiceCompanySLAConditionCommand conIssueServiceCompany)
            {
                return _client.PutAsync<SLAConditionDto>($"{_routeUri}/UpdateIssueServiceCompanySLACondition/{id}", conIssueServiceCompany);
            }
            else if (c is UpdateIssueReporterOrganizationSLAConditionCommand conIssueReporterOrganization)
            {
                return _client.PutAsync<SLAConditionDto>($"{_routeUri}/UpdateIssueReporterOrganizationSLACondition/{id}", conIssueReporterOrganization);
            }

            else if (c is UpdateIssueReporterOrganizationBitSLAConditionCommand conIssueReporterOrganizationBit)
            {
                return _client.PutAsync<SLAConditionDto>($"{_routeUri}/UpdateIssueReporterOrganizationBitSLACondition/{id}", conIssueReporterOrganizationBit);
            }
            else if (c is UpdateIssueReporterOrganizationNumericSLAConditionCommand conIssueReporterOrganizationNumeric)
            {
                return _client.PostAsync<SLAConditionDto>($"{_routeUri}/UpdateIssueReporterOrganizationNumericSLACondition", conIssueReporterOrganizationNumeric);
            }
            else if (c is UpdateIssueReporterOrganizationDictionarySLAConditionCommand conIssueReporterOrganizationDictionary)
            {
                return _client.PostAsync<SLAConditionDto>($"{_routeUri}/UpdateIssueReporterOrganizationDictionarySLACondition", conIssueReporterOrganizationDictionary);
            }
            else if (c is UpdateIssueTypeSLAConditionCommand conIssueType)
            {
                return _client.PutAsync<SLAConditionDto>($"{_routeUri}/UpdateIssueTypeSLACondition/{id}", conIssueType);
            }
            else if (c is UpdateCommunicationChannelSLAConditionCommand conCommunicationChanel)
            {
                return _client.PutAsync<SLAConditionDto>($"{_routeUri}/UpdateCommunicationChannelSLACondition/{id}", conCommunicationChanel);
            }
            else if (c is UpdateIssueLastCommentSLAConditionCommand conLastComment)
            {
                return _client.PutAsync<SLAConditionDto>($"{_routeUri}/UpdateIssueLastCommentSLACondition/{id}", conLastComment);
            }
            else if (c is UpdateIssueBitAttributeSLAConditionCommand conIssueBitAttribute)
            {
                return _client.PutAsync<SLAConditionDto>($"{_routeUri}/UpdateIssueBitAttributeSLACondition/{id}", conIssueBitAttribute);
            }
            else if (c is UpdateIssueDictionarySLAConditionCommand conIssueDictionary)
            {
                return _client.PutAsync<SLAConditionDto>($"{_routeUri}/UpdateIssueDictionarySLACondition/{id}", conIssueDictionary);
            }
            else if (c is UpdateIssueDateDifferenceSLAConditionCommand conIssueDateDifference)
            {
                return _client.PutAsync<SLAConditionDto>($"{_routeUri}/UpdateIssueDateDifferenceSLACondition/{id}", conIssueDateDifference);
            }
            else if (c is UpdateIssueCostCenterSLAConditionCommand conCostCenter)
            {
                return _client.PutAsync<SLAConditionDto>($"{_routeUri}/UpdateIssueCostCenterSLACondition/{id}", conCostCenter);
            }
            else if (c is UpdateIssueLastCommentIsInternalEntrySLAConditionCommand conLastCommentIsInternalEntry)
            {
                return _client.PutAsync<SLAConditionDto>($"{_routeUri}/UpdateIssueLastCommentIsInternalEntrySLACondition/{id}", conLastCommentIsInternalEntry);
            }
            else if (c is UpdateIssueReporterParamsSLAConditionCommand conReporterParam)
            {
                return _client.PutAsync<SLAConditionDto>($"{_routeUri}/UpdateIssueReporterParamsConditionCommand/{id}", conReporterParam);
            }
            else if (c is UpdateIssueWorkflowStageSLAConditionCommand conWorkflowStage)
            {
                return _client.PutAsync<SLAConditionDto>($"{_routeUri}/UpdateIssueWorkflowStageSLACondition/{id}", conWorkflowStage);
            }
            else if (c is UpdateIssueAssetSLAConditionCommand conIssueAsset)
            {
                return _client.PutAsync<SLAConditionDto>($"{_routeUri}/UpdateIssueAssetSLACondition/{id}", conIssueAsset);
            }
            else if (c is UpdateIssueRelatedCIsSLAConditionCommand conIssueRelatedCI)
            {
                return _client.PutAsync<SLAConditionDto>($"{_routeUri}/UpdateIssueRelatedCIsSLACondition/{id}", conIssueRelatedCI);
            }
            else if (c is UpdateIssueAssigneeGroupSLAConditionCommand conIssueAssigneeGroup)
            {
                return _client.PutAsync<SLAConditionDto>($"{_routeUri}/UpdateIssueAssigneeGroupSLACondition/{id}", conIssueAssigneeGroup);
            }

            // Same fallback as in Create: an unmatched or null command yields a null Task rather
            // than a completed one, and awaiting it throws.
            return null;
        }

        /// <summary>
        /// Deletes one condition by id with an HTTP DELETE on _routeUri + "/" + id. When _routeUri
        /// holds the root given in the constructor, the path is "api/HelpDesk/SLAConditions/"
        /// followed by the id.
        /// </summary>
        public async Task<ApiResponse?> RemoveAsync(Guid id)
        {
            var response = await _client.DeleteAsync($"{_routeUri}/{id}");
            // Stamps the response as a delete, so code that handles ApiResponse values can tell
            // which kind of action produced it.
            response.ActionType = ApiActionType.Delete;
            return response;
        }
    }
}
