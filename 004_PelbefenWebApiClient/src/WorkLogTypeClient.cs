/*
 * Queries work log types through the shared WebApiClient and adds the fixed
 * GetWorkLogTypeListQuery values to each list request. One overload returns a plain list. Another
 * copies a grid request's paging, sort, filter and customFilters values into the URL. A third asks
 * the GetAllForParent sub-route for the children of a given parent id.
 */
using Flurl;
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Queries;
using Pelbefen.Web.DTO.HelpDesk.WorklogTypes;
using Pelbefen.Web.DTO.HelpDesk.WorklogTypes.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorklogTypes.Queries;

namespace Pelbefen.Web.ApiClient;

public class WorkLogTypeClient : NewBaseClient<WorkLogTypeDto, CreateWorkLogTypeCommand, UpdateWorkLogTypeCommand, GetWorkLogTypeListQuery>
{
    public WorkLogTypeClient(WebApiClient client) : base(client, "api/HelpDesk/WorkLogTypes")
    {
        _queryDto = new GetWorkLogTypeListQuery();
    }

    public virtual async Task<List<WorkLogTypeDto>> GetAllAsync()
    {
        return await _client.GetAsync<List<WorkLogTypeDto>>(_routeUri.SetQueryParams(_queryDto).ToString());
    }

    #region Datasource Queries

    /// <summary>
    /// Builds a local route with this request's paging, sorting and filters, so the parameters are
    /// not kept on _routeUri for later calls on the same instance.
    /// </summary>
    public virtual Task<ApiResponse<List<WorkLogTypeDto>>> GetAllAsync(HttpRequest request)
    {
        var query = request.GetDataSourceRequestAsQueryParams();
        Url route = new Url(_routeUri.ToString())
                            .SetQueryParams(query);
        if (request.Query.ContainsKey("customFilters"))
        {
            // All customFilters values are passed as a list, so Flurl writes the key once per
            // value, as in customFilters=a&customFilters=b.
            route = route
                        .SetQueryParam("customFilters", request.Query["customFilters"].ToList());
        }
        // The _queryDto values are set after the request's values, so for any parameter name they
        // share, _queryDto's setting is the one that applies.
        string ql = route
           .SetQueryParams(_queryDto)
           .ToString();
        return _client.GetAsync<List<WorkLogTypeDto>>(ql);
    }

    public virtual async Task<ApiResponse<List<WorkLogTypeDto>>> GetAllForParentAsync(Guid? id)
    {
        GetWorkLogTypeNodeListQuery queryDto = new()
        {
            ParentId = id
        };
        string routeUri = _routeUri + "/GetAllForParent";
        return await _client.GetAsync<List<WorkLogTypeDto>>(routeUri.SetQueryParams(queryDto).ToString());
    }
    #endregion

}
