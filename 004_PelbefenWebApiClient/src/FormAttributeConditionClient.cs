/*
 * Lists, creates, updates and deletes form attribute conditions under
 * api/core/FormAttributeConditions. Each condition kind has its own command type, and the
 * CreateAsync and UpdateAsync overloads map that type to a fixed sub-route: Create...Condition by
 * POST and Update...Condition/{id} by PUT. C# picks the overload at compile time from the
 * argument's declared type, so the declared type of the command variable, not its runtime type,
 * decides which route is called. Each Create overload has an UpdateAsync counterpart for the same
 * condition kind. Listing goes through the inherited query object and GetAllAsync, deletion
 * through a DELETE on the route plus the id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Queries;

namespace Pelbefen.Web.ApiClient
{
    public class FormAttributeConditionClient : NewBaseReadClient<FormAttributeConditionDto, GetFormAttributeConditionListQuery>
    {
        public FormAttributeConditionClient(WebApiClient client) : base(client, "api/core/FormAttributeConditions") { }
        public async Task<List<FormAttributeConditionDto>> GetAllRelatedToFormAttribute(Guid id)
        {
            // Only AssignedToFormAttributeId is assigned; any other filter fields already on
            // _queryDto are sent as they are.
            this._queryDto.AssignedToFormAttributeId = id;
            return await this.GetAllAsync();
        }
        /// <summary>
        /// Overrides only to call the base implementation, so behaviour is the same as not
        /// overriding.
        /// </summary>
        public override Task<List<FormAttributeConditionDto>> GetAllAsync()
        {
            return base.GetAllAsync();
        }
        /// <summary>
        /// _routeUri is interpolated through its string form, so each route below is that text
        /// followed by "/" and the action segment; a trailing slash on the base would give a double
        /// separator.
        /// </summary>
        public Task<ApiResponse<FormAttributeConditionDto>> CreateAsync(CreateIssueCategoryFormAttributeConditionCommand c)
        {
            return _client.PostAsync<FormAttributeConditionDto>($"{_routeUri}/CreateIssueCategoryCondition", c);
        }
        /// <summary>
        /// The route segment repeats the condition kind from the command type name, a pattern every
        /// create overload here follows.
        /// </summary>
        public Task<ApiResponse<FormAttributeConditionDto>> CreateAsync(CreateIssueReporterOrganizationFormAttributeConditionCommand c)
        {
            return _client.PostAsync<FormAttributeConditionDto>($"{_routeUri}/CreateIssueReporterOrganizationCondition", c);
        }
        public Task<ApiResponse<FormAttributeConditionDto>> CreateAsync(CreateDocumentTypeFormAttributeConditionCommand c)
        {
            return _client.PostAsync<FormAttributeConditionDto>($"{_routeUri}/CreateDocumentTypeCondition", c);
        }
        public Task<ApiResponse<FormAttributeConditionDto>> CreateAsync(CreateOrganizationTypeFormAttributeConditionCommand c)
        {
            return _client.PostAsync<FormAttributeConditionDto>($"{_routeUri}/CreateOrganizationTypeCondition", c);
        }
        /// <summary>
        /// Boolean and Dictionary conditions use the same POST shape as the issue-related kinds;
        /// only the command type and route segment differ.
        /// </summary>
        public Task<ApiResponse<FormAttributeConditionDto>> CreateAsync(CreateBooleanFormAttributeConditionCommand c)
        {
            return _client.PostAsync<FormAttributeConditionDto>($"{_routeUri}/CreateBooleanCondition", c);
        }
        public Task<ApiResponse<FormAttributeConditionDto>> CreateAsync(CreateDictionaryFormAttributeConditionCommand c)
        {
            return _client.PostAsync<FormAttributeConditionDto>($"{_routeUri}/CreateDictionaryCondition", c);
        }
        public Task<ApiResponse<FormAttributeConditionDto>> CreateAsync(CreateIssueStatusFormAttributeConditionCommand c)
        {
            return _client.PostAsync<FormAttributeConditionDto>($"{_routeUri}/CreateIssueStatusCondition", c);
        }
        /// <summary>
        /// Role- and group-based user conditions have their own command types, so a caller must
        /// build the matching command for the overload and route to be chosen.
        /// </summary>
        public Task<ApiResponse<FormAttributeConditionDto>> CreateAsync(CreateUserHasRoleFormAttributeConditionCommand c)
        {
            return _client.PostAsync<FormAttributeConditionDto>($"{_routeUri}/CreateUserHasRoleCondition", c);
        }
        public Task<ApiResponse<FormAttributeConditionDto>> CreateAsync(CreateUserFromConditionalGroupFormAttributeConditionCommand c)
        {
            return _client.PostAsync<FormAttributeConditionDto>($"{_routeUri}/CreateUserFromConditionalGroupCondition", c);
        }
        public Task<ApiResponse<FormAttributeConditionDto>> CreateAsync(CreateIssueAssetFormAttributeConditionCommand c)
        {
            return _client.PostAsync<FormAttributeConditionDto>($"{_routeUri}/CreateIssueAssetCondition", c);
        }
        public Task<ApiResponse<FormAttributeConditionDto>> CreateAsync(CreateIssueConfigurationItemFormAttributeConditionCommand c)
        {
            return _client.PostAsync<FormAttributeConditionDto>($"{_routeUri}/CreateIssueConfigurationItemCondition", c);
        }
        public Task<ApiResponse<FormAttributeConditionDto>> CreateAsync(CreateIssuePriorityFormAttributeConditionCommand c)
        {
            return _client.PostAsync<FormAttributeConditionDto>($"{_routeUri}/CreateIssuePriorityCondition", c);
        }
        public Task<ApiResponse<FormAttributeConditionDto>> CreateAsync(CreateIssueImpactFormAttributeConditionCommand c)
        {
            return _client.PostAsync<FormAttributeConditionDto>($"{_routeUri}/CreateIssueImpactCondition", c);
        }
        public Task<ApiResponse<FormAttributeConditionDto>> CreateAsync(CreateIssueCommunicationChannelFormAttributeConditionCommand c)
        {
            return _client.PostAsync<FormAttributeConditionDto>($"{_routeUri}/CreateIssueCommunicationChannelCondition", c);
        }
        /// <summary>
        /// This command type name lacks the "FormAttribute" part the other command names carry, so
        /// the command type name alone cannot be relied on to derive the route when adding a kind.
        /// </summary>
        public Task<ApiResponse<FormAttributeConditionDto>> CreateAsync(CreateIssueWorkLogTypeConditionCommand c)
        {
            return _client.PostAsync<FormAttributeConditionDto>($"{_routeUri}/CreateIssueWorkLogTypeCondition", c);
        }
        /// <summary>
        /// Asset state is the only asset-side kind among the creates besides IssueAsset; it returns
        /// the same FormAttributeConditionDto response type.
        /// </summary>
        public Task<ApiResponse<FormAttributeConditionDto>> CreateAsync(CreateAssetStateFormAttributeConditionCommand c)
        {
            return _client.PostAsync<FormAttributeConditionDto>($"{_routeUri}/CreateAssetStateCondition", c);
        }
        /// <summary>
        /// The condition id goes into the path while the command travels separately as the PUT
        /// body, so the id is passed alongside the command rather than inside it.
        /// </summary>
        public Task<ApiResponse<FormAttributeConditionDto>> UpdateAsync(UpdateIssueCategoryFormAttributeConditionCommand c, Guid id)
        {
            return _client.PutAsync<FormAttributeConditionDto>($"{_routeUri}/UpdateIssueCategoryCondition/{id}", c);
        }
        public Task<ApiResponse<FormAttributeConditionDto>> UpdateAsync(UpdateIssueReporterOrganizationFormAttributeConditionCommand c, Guid id)
        {
            return _client.PutAsync<FormAttributeConditionDto>($"{_routeUri}/UpdateIssueReporterOrganizationCondition/{id}", c);
        }
        public Task<ApiResponse<FormAttributeConditionDto>> UpdateAsync(UpdateDocumentTypeFormAttributeConditionCommand c, Guid id)
        {
            return _client.PutAsync<FormAttributeConditionDto>($"{_routeUri}/UpdateDocumentTypeCondition/{id}", c);
        }
        public Task<ApiResponse<FormAttributeConditionDto>> UpdateAsync(UpdateOrganizationTypeFormAttributeConditionCommand c, Guid id)
        {
            return _client.PutAsync<FormAttributeConditionDto>($"{_routeUri}/UpdateOrganizationTypeCondition/{id}", c);
        }
        public Task<ApiResponse<FormAttributeConditionDto>> UpdateAsync(UpdateBooleanFormAttributeConditionCommand c, Guid id)
        {
            return _client.PutAsync<FormAttributeConditionDto>($"{_routeUri}/UpdateBooleanCondition/{id}", c);
        }
        public Task<ApiResponse<FormAttributeConditionDto>> UpdateAsync(UpdateDictionaryFormAttributeConditionCommand c, Guid id)
        {
            return _client.PutAsync<FormAttributeConditionDto>($"{_routeUri}/UpdateDictionaryCondition/{id}", c);
        }
        /// <summary>
        /// Declaration order of the overloads differs from the create list but has no effect, since
        /// selection depends only on the command type.
        /// </summary>
        public Task<ApiResponse<FormAttributeConditionDto>> UpdateAsync(UpdateUserHasRoleFormAttributeConditionCommand c, Guid id)
        {
            return _client.PutAsync<FormAttributeConditionDto>($"{_routeUri}/UpdateUserHasRoleCondition/{id}", c);
        }
        public Task<ApiResponse<FormAttributeConditionDto>> UpdateAsync(UpdateUserFromConditionalGroupFormAttributeConditionCommand c, Guid id)
        {
            return _client.PutAsync<FormAttributeConditionDto>($"{_routeUri}/UpdateUserFromConditionalGroupCondition/{id}", c);
        }
        /// <summary>
        /// Same PUT shape as the other updates; only the command type and route segment change.
        /// </summary>
        public Task<ApiResponse<FormAttributeConditionDto>> UpdateAsync(UpdateIssueStatusFormAttributeConditionCommand c, Guid id)
        {
            return _client.PutAsync<FormAttributeConditionDto>($"{_routeUri}/UpdateIssueStatusCondition/{id}", c);
        }
        public Task<ApiResponse<FormAttributeConditionDto>> UpdateAsync(UpdateIssueAssetFormAttributeConditionCommand c, Guid id)
        {
            return _client.PutAsync<FormAttributeConditionDto>($"{_routeUri}/UpdateIssueAssetCondition/{id}", c);
        }
        public Task<ApiResponse<FormAttributeConditionDto>> UpdateAsync(UpdateIssueConfigurationItemFormAttributeConditionCommand c, Guid id)
        {
            return _client.PutAsync<FormAttributeConditionDto>($"{_routeUri}/UpdateIssueConfigurationItemCondition/{id}", c);
        }
        public Task<ApiResponse<FormAttributeConditionDto>> UpdateAsync(UpdateIssuePriorityFormAttributeConditionCommand c, Guid id)
        {
            return _client.PutAsync<FormAttributeConditionDto>($"{_routeUri}/UpdateIssuePriorityCondition/{id}", c);
        }
        public Task<ApiResponse<FormAttributeConditionDto>> UpdateAsync(UpdateIssueImpactFormAttributeConditionCommand c, Guid id)
        {
            return _client.PutAsync<FormAttributeConditionDto>($"{_routeUri}/UpdateIssueImpactCondition/{id}", c);
        }
        public Task<ApiResponse<FormAttributeConditionDto>> UpdateAsync(UpdateIssueCommunicationChannelFormAttributeConditionCommand c, Guid id)
        {
            return _client.PutAsync<FormAttributeConditionDto>($"{_routeUri}/UpdateIssueCommunicationChanneCondition/{id}", c);
        }
        /// <summary>
        /// The WorkLogType update command also lacks the "FormAttribute" part in its name, matching
        /// its create counterpart.
        /// </summary>
        public Task<ApiResponse<FormAttributeConditionDto>> UpdateAsync(UpdateIssueWorkLogTypeConditionCommand c, Guid id)
        {
            return _client.PutAsync<FormAttributeConditionDto>($"{_routeUri}/UpdateIssueWorkLogTypeCondition/{id}", c);
        }
        /// <summary>
        /// Last of the update routes; like the others it takes the id in the path and the command
        /// as the body.
        /// </summary>
        public Task<ApiResponse<FormAttributeConditionDto>> UpdateAsync(UpdateAssetStateFormAttributeConditionCommand c, Guid id)
        {
            return _client.PutAsync<FormAttributeConditionDto>($"{_routeUri}/UpdateAssetStateCondition/{id}", c);
        }
        /// <summary>
        /// DELETE goes to the base route plus the id with no named action segment, unlike the
        /// create and update calls.
        /// </summary>
        public async Task<ApiResponse> RemoveAsync(Guid id)
        {
            var res = await _client.DeleteAsync($"{_routeUri}/{id}");
            // The response is tagged as a delete before it is returned, so code that inspects
            // ActionType can tell which kind of call produced it.
            res.ActionType = ApiActionType.Delete;
            return res;
        }        
    }
}
