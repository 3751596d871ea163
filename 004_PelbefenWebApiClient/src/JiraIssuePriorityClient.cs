using Flurl;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using Pelbefen.Web.DTO.HelpDesk.JiraIssuePriority;
using Pelbefen.Web.DTO.HelpDesk.JiraIssuePriority.Queries;
using Pelbefen.Web.DTO.HelpDesk.JiraIssueStatus;

namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// Read-only client for the Jira issue priorities mirrored by the back end, rooted at
    /// api/HelpDesk/JiraIssuePriorities.
    /// </summary>
    public class JiraIssuePriorityClient : NewBaseReadClient<JiraIssuePriorityDto, GetJiraIssuePriorityListQuery>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JiraIssuePriorityClient"/> class.
        /// </summary>
        /// <param name="client">The client.</param>
        public JiraIssuePriorityClient(WebApiClient client) : base(client, "api/HelpDesk/JiraIssuePriorities") { }

        /// <summary>
        /// Withes the name.
        /// </summary>
        /// <returns></returns>
        public JiraIssuePriorityClient WithName() { AddWith("Name"); AddWith("Name.Entries"); return this; }


        /// <summary>
        /// Gets all for list asynchronous.
        /// </summary>
        /// <returns></returns>
        public async Task<List<JiraIssuePriorityListDto>?> GetAllForListAsync() =>
            await _client.GetAsync<List<JiraIssuePriorityListDto>>($"{_routeUri}/GetAllForList".SetQueryParams(new GetJiraIssuePriorityListInlineQuery()));
    }
}
