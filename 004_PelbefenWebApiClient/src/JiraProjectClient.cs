using Flurl;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using Pelbefen.Web.DTO.HelpDesk.JiraProject;
using Pelbefen.Web.DTO.HelpDesk.JiraProject.Queries;

namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// Read-only client for mirrored Jira projects; unlike the priority and status clients it
    /// offers no With method.
    /// </summary>
    public class JiraProjectClient : NewBaseReadClient<JiraProjectDto, GetJiraProjectListQuery>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JiraProjectClient"/> class.
        /// </summary>
        /// <param name="client">The client.</param>
        public JiraProjectClient(WebApiClient client) : base(client, "api/HelpDesk/JiraProjects") { }

        /// <summary>
        /// Gets all for list asynchronous.
        /// </summary>
        /// <returns></returns>
        public async Task<List<JiraProjectListDto>?> GetAllForListAsync() =>
            await _client.GetAsync<List<JiraProjectListDto>>($"{_routeUri}/GetAllForList".SetQueryParams(new GetJiraProjectListInlineQuery()));
    }

}
