/*
 * Wraps the issue impact endpoints. Beyond the inherited operations, GetAllForListAsync calls the
 * GetAllForList endpoint with a new, empty inline query, so the filters and expansions on the
 * instance do not affect that call.
 */
using System.Net.Http.Headers;
using System.Text.Json;
using Flurl;
using Flurl.Http;
using Microsoft.AspNetCore.Http;
using Microsoft.Net.Http.Headers;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueImpact;
using Pelbefen.Web.DTO.HelpDesk.IssueImpact.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueImpact.Queries;

namespace Pelbefen.Web.ApiClient;
public class IssueImpactClient : NewBaseClient<IssueImpactDto, CreateIssueImpactCommand, UpdateIssueImpactCommand, GetIssueImpactListQuery>
{
    public IssueImpactClient(WebApiClient client) : base(client, "api/HelpDesk/IssueImpacts")
    {

    }

    public async Task<List<IssueImpactListDto>> GetAllForListAsync()
    {
        var query = new GetIssueImpactListInlineListQuery();
        // Flurl writes each property of the freshly constructed query into the URL.
        return await _client.GetAsync<List<IssueImpactListDto>>((_routeUri + "/GetAllForList").SetQueryParams(query).ToString());
    }
}
