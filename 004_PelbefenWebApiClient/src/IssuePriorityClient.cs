/*
 * Wraps the issue priority endpoints and adds two reads scoped to a category. One filters the
 * inherited list through the instance's query object. The other calls a GetAllForList endpoint
 * with its own query object.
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
using Pelbefen.Web.DTO.HelpDesk.IssuePriority;
using Pelbefen.Web.DTO.HelpDesk.IssuePriority.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssuePriority.Queries;

namespace Pelbefen.Web.ApiClient;
public class IssuePriorityClient : NewBaseClient<IssuePriorityDto, CreateIssuePriorityCommand, UpdateIssuePriorityCommand, GetIssuePriorityListQuery>
{
    public IssuePriorityClient(WebApiClient client) : base(client, "api/HelpDesk/IssuePriorities")
    {

    }

    public async Task<List<IssuePriorityDto>> GetAllAsync(Guid? issueCategoryId)
    {
        // Passing null sets the category filter to null on the shared query, which replaces any
        // category set by an earlier call.
        _queryDto.IssueCategoryId = issueCategoryId;
        return await base.GetAllAsync();
    }

    public async Task<List<IssuePriorityListDto>> GetAllForListAsync(Guid? issueCategoryId = null)
    {
        // The query is built fresh, so expansions on the instance are not sent, and a null
        // category becomes a null IssueCategoryId property.
        var query = new GetIssuePriorityListInlineListQuery
        {
            IssueCategoryId = issueCategoryId
        };
        return await _client.GetAsync<List<IssuePriorityListDto>>((_routeUri + "/GetAllForList").SetQueryParams(query).ToString());
    }
}
