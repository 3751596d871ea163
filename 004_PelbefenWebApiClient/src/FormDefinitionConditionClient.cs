/*
 * Reads and edits form definition conditions under api/core/FormDefinitionConditions. Listing
 * narrows the inherited query object to one form definition before the base listing runs. Creating
 * and updating pick an endpoint by testing the command's runtime type against six concrete command
 * types. Creates are sent as POST requests, and updates as PUT requests with the condition id in
 * the path. Removal deletes by id and tags the response as a delete action.
 */
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition.Commands;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition.Queries;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class FormDefinitionConditionClient : NewBaseReadClient<FormDefinitionConditionDto, GetFormDefinitionConditionListQuery>
    {
        public FormDefinitionConditionClient(WebApiClient client) : base(client, "api/core/FormDefinitionConditions")
        {

        }
        public async Task<ApiResponse<List<FormDefinitionConditionDto>>> GetAllRelatedToFormDefinition(HttpRequest request, Guid id)
        {
            // The id is written to the shared query object first because the base GetAllAsync
            // builds its URL from that object.
            _queryDto.AssignedToFormDefinitionId = id;
            return await base.GetAllAsync(request);
        }

        public Task<ApiResponse<FormDefinitionConditionDto>> CreateCondition(CreateConditionCommand c)
        {
            // The checks run in order, and the first matching command type chooses the endpoint; a
            // command of any other type makes the method return null instead of a task.
            if (c is CreateIssueCategoryFormConditionCommand)
                return _client.PostAsync<FormDefinitionConditionDto>(_routeUri + "/CreateIssueCategoryCondition", c);
            if (c is CreateIssueTypeFormConditionCommand)
                return _client.PostAsync<FormDefinitionConditionDto>(_routeUri + "/CreateIssueTypeCondition", c);
            if (c is CreateIssueStatusFormConditionCommand)
                return _client.PostAsync<FormDefinitionConditionDto>(_routeUri + "/CreateIssueStatusCondition", c);
            if (c is CreateCIRelationTypeFormConditionCommand)
                return _client.PostAsync<FormDefinitionConditionDto>(_routeUri + "/CreateCIRelationTypeCondition", c);
            if (c is CreateCITypeFormConditionCommand)
                return _client.PostAsync<FormDefinitionConditionDto>(_routeUri + "/CreateCITypeCondition", c);
            if (c is CreateCIFormConditionCommand)
                return _client.PostAsync<FormDefinitionConditionDto>(_routeUri + "/CreateCIFCondition", c);
            return null;
        }

        public Task<ApiResponse<FormDefinitionConditionDto>> UpdateCondition(UpdateConditionCommand c, Guid id)
        {
            // Mirrors CreateCondition with PUT requests and the condition id appended to each
            // path; a command of an unmatched type also yields null.
            if (c is UpdateIssueCategoryFormConditionCommand)
                return _client.PutAsync<FormDefinitionConditionDto>(_routeUri + "/UpdateIssueCategoryCondition/" + id, c);
            if (c is UpdateIssueTypeFormConditionCommand)
                return _client.PutAsync<FormDefinitionConditionDto>(_routeUri + "/UpdateIssueTypeCondition/" + id, c);
            if (c is UpdateIssueStatusFormConditionCommand)
                return _client.PutAsync<FormDefinitionConditionDto>(_routeUri + "/UpdateIssueStatusCondition/" + id, c);
            if (c is UpdateCIRelationTypeFormConditionCommand)
                return _client.PutAsync<FormDefinitionConditionDto>(_routeUri + "/UpdateCIRelationTypeCondition/" + id, c);
            if (c is UpdateCITypeFormConditionCommand)
                return _client.PutAsync<FormDefinitionConditionDto>(_routeUri + "/UpdateCITypeCondition/" + id, c);
            if (c is UpdateCIFormConditionCommand)
                return _client.PutAsync<FormDefinitionConditionDto>(_routeUri + "/UpdateCICondition/" + id, c);
            return null;
        }

        public async Task<ApiResponse> RemoveAsync(Guid id)
        {
            // Deletes at the route root plus the id, with no action segment, and marks the
            // response as a delete.
            var c = await this._client.DeleteAsync($"{this._routeUri}/{id}");
            c.ActionType = ApiActionType.Delete;
            return c;
        }
    }
}
