/*
 * Exposes the server's Jira extension endpoints to the web tier as typed calls. Each method builds
 * a relative URL from the fixed route prefix, sometimes adds a query object, and passes it to the
 * injected WebApiClient, returning that client's ApiResponse wrapper as is. Most calls are GETs
 * that return select-list items or Jira DTOs, and issue transfer is the one POST. No state is kept
 * beyond the injected client, so the calls can be made in any order.
 */
using AutoMapper;
using Flurl;
using Flurl.Http;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Net.Http.Headers;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Claims;
using System.Threading.Tasks;
using Pelbefen.Web.DTO.Extensions;
using Pelbefen.Web.DTO.Extensions.Jira;
using Pelbefen.Web.DTO.Extensions.Jira.Queries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.JiraIssueStatus;
using Pelbefen.Web.DTO.HelpDesk.JiraProject;
using Pelbefen.Web.DTO.HelpDesk.JiraProject.Queries;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

namespace Pelbefen.Web.ApiClient
{
    public class JiraClient
    {
        private WebApiClient apiClient;
        /// <summary>
        /// Relative route prefix with no leading slash; AppendPathSegment adds the separating
        /// slash, so "IssuePriorities" yields "api/Extensions/Jira/IssuePriorities".
        /// </summary>
        private const string baseUrl = "api/Extensions/Jira";
        public JiraClient(WebApiClient apiClient)
        {
            this.apiClient = apiClient;
        }
        public Task<ApiResponse<List<SelectListItem>>> GetJiraIssuePrioritiesList()
        {
            return apiClient.GetAsync<List<SelectListItem>>(baseUrl.AppendPathSegment("IssuePriorities"));
        }
        public Task<ApiResponse<List<SelectListItem>>> GetJiraIssueStatusesList()
        {
            return apiClient.GetAsync<List<SelectListItem>>(baseUrl.AppendPathSegment("IssueStatuses"));
        }
        public Task<ApiResponse<List<SelectListItem>>> GetJiraIssueTypesList(String projectId, String search)
        {
            // Flurl turns the query object's properties into query parameters, so the parameter
            // names come from the DTO, not from these method arguments.
            var url = baseUrl.AppendPathSegment("IssueTypes").SetQueryParams(new GetJiraIssueTypesListQuery { ProjectId = projectId, Search = search });
            return apiClient.GetAsync<List<SelectListItem>>(url);
        }
        public Task<ApiResponse<List<SelectListItem>>> GetJiraProjectList()
        {
            return apiClient.GetAsync<List<SelectListItem>>(baseUrl.AppendPathSegment("ProjectList"));
        }
        public Task<ApiResponse<List<SelectListItem>>> GetJiraTempoAccountsList(String projectId, String search)
        {
            // The projectId argument is sent under the DTO's ProjectKey property, so the server
            // receives it as a project key parameter.
            var url = baseUrl.AppendPathSegment("JiraTempoAccountList").SetQueryParams(new GetJiraTempoAccountsListQuery { ProjectKey = projectId, Search = search });
            return apiClient.GetAsync<List<SelectListItem>>(url);
        }
        public Task<ApiResponse<List<SelectListItem>>> GetJiraFieldList()
        {
            return apiClient.GetAsync<List<SelectListItem>>(baseUrl.AppendPathSegment("JiraFieldList"));
        }
        public Task<ApiResponse> TransferIssue(JiraTransferIssueCommand c)
        {
            // The command object is the request body, and the non-generic ApiResponse carries no
            // typed payload back.
            return apiClient.PostAsync(baseUrl.AppendPathSegment("TransferIssue"), c);
        }
        public async Task<ApiResponse<JiraIssueDto>> GetAsync(string jiraIssueId)
        {
            // The URL comes from plain concatenation, not AppendPathSegment, with a literal equal
            // to baseUrl plus a slash. The id becomes the last path segment, so "PRJ-12" gives
            // "api/Extensions/Jira/PRJ-12", and a change to baseUrl does not reach this route.
            return await apiClient.GetAsync<JiraIssueDto>("api/Extensions/Jira/" + jiraIssueId);
        }
        public async Task<ApiResponse<JiraUserDto>> GetUserAsync(string jiraUserId)
        {
            // The user id travels as a query parameter on the User route, not as a path segment.
            var url = baseUrl.AppendPathSegment("User").SetQueryParams(new GetJiraUserQuery { Id = jiraUserId });
            return await apiClient.GetAsync<JiraUserDto>(url);
        }
        public async Task<ApiResponse<List<JiraFieldDto>>> GetFieldConfiguration(string projectId, string issueTypeId)
        {
            var url = baseUrl.AppendPathSegment("FieldConfiguration").SetQueryParams(new GetJiraFieldConfigurationQuery { ProjectKey = projectId, IssueTypeId = issueTypeId});
            return await apiClient.GetAsync<List<JiraFieldDto>>(url);
        }
        public async Task<ApiResponse<List<JiraComponentDto>>> GetComponents(string projectId, string search)
        {
            var url = baseUrl.AppendPathSegment("Components").SetQueryParams(new GetComponentListQuery { ProjectKey = projectId, Search = search});
            return await apiClient.GetAsync<List<JiraComponentDto>>(url);
        }
    }
}
