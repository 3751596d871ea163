using Flurl;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus;
using Pelbefen.Web.DTO.HelpDesk.JiraIssueStatus;
using Pelbefen.Web.DTO.HelpDesk.JiraIssueStatus.Queries;

namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// Read-only client for the mirrored Jira issue statuses, rooted at
    /// api/HelpDesk/JiraIssueStatuses.
    /// </summary>
    public class JiraIssueStatusClient : NewBaseReadClient<JiraIssueStatusDto, GetJiraIssueStatusListQuery>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JiraIssueStatusClient"/> class.
        /// </summary>
        /// <param name="client">The client.</param>
        public JiraIssueStatusClient(WebApiClient client) : base(client, "api/HelpDesk/JiraIssueStatuses") { }

        /// <summary>
        /// Withes the full path name.
        /// </summary>
        /// <returns></returns>
        public JiraIssueStatusClient WithFullPathName() { AddWith("FullPathName"); AddWith("FullPathName.Entries"); return this; }


        /// <summary>
        /// Gets all for list asynchronous.
        /// </summary>
        /// <returns></returns>
        public async Task<List<JiraIssueStatusListDto>?> GetAllForListAsync() =>
            await _client.GetAsync<List<JiraIssueStatusListDto>>($"{_routeUri}/GetAllForList".SetQueryParams(new GetJiraIssueStatusListInlineQuery()));
    }
}
