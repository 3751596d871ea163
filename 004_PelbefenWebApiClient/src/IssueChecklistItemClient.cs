/*
 * Reads the checklist items of issues through the inherited list client bound to
 * api/Core/IssueChecklistItems, and posts state-changing commands to named actions under the same
 * route. Each command method posts its command object as given and returns the ApiResponse
 * unchanged.
 */
using Flurl;
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.IssueChecklistItem;
using Pelbefen.Web.DTO.Core.IssueChecklistItem.Commands;
using Pelbefen.Web.DTO.Core.IssueChecklistItem.Queries;

namespace Pelbefen.Web.ApiClient
{
    public class IssueChecklistItemClient : NewBaseReadClient<IssueChecklistItemDto, GetIssueChecklistItemListQuery>
    {
        public IssueChecklistItemClient(WebApiClient apiClient) : base(apiClient, @"api/Core/IssueChecklistItems")
        {
        }

        public virtual Task<ApiResponse<List<IssueChecklistItemDto>?>> GetAllAsync(HttpRequest request, Guid issueId)
        {
            // The issue id is written to this instance's _queryDto before base.GetAllAsync reads
            // it. It is not passed per call, so it stays set for later calls on the same client
            // unless reset.
            _queryDto.AssignedToIssueId = issueId;
            return base.GetAllAsync(request);
        }

        public IssueChecklistItemClient WithCompletedBy()
        {
            AddWith("CompletedBy");
            return this;
        }

        public Task<ApiResponse> Close(CloseIssueChecklistItemCommand c)
        {
            return _client.PostAsync($@"{_routeUri}/Close", c);
        }

        public Task<ApiResponse> Resume(ResumeIssueChecklistItemCommand c)
        {
            return _client.PostAsync($@"{_routeUri}/Resume", c);
        }

        public Task<ApiResponse> UpdateTaskOrder(UpdateIssueChecklistItemOrderCommand c)
        {
            return _client.PostAsync($@"{_routeUri}/UpdateIssueChecklistItemOrder", c);
        }

        public Task<ApiResponse> AddNewToDoTaskToIssue(AddIssueChecklistItemToIssueCommand c)
        {
            return _client.PostAsync($@"{_routeUri}/AddNewToDoTaskToIssue", c);
        }
    }
}
