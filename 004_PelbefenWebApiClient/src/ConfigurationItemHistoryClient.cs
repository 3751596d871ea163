/*
 * Reads configuration item history from the api/CMDB/ConfigurationItemHistory route. The base read
 * client supplies the standard reads, and GetAllForConfigurationItemInline builds a query string
 * from the incoming HTTP request plus the item id, then fetches the inline history list.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemHistory;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemHistory.Queries;

namespace Pelbefen.Web.ApiClient;

/// <summary>
/// API client for configurationItem history
/// </summary>
public class ConfigurationItemHistoryClient : NewBaseReadClient<ConfigurationItemHistoryDto, GetConfigurationItemHistoryListQuery>
{
    public ConfigurationItemHistoryClient(WebApiClient client)
        : base(client, "api/CMDB/ConfigurationItemHistory")
    {
    }
    public async Task<ApiResponse<List<ConfigurationItemHistoryInlineDto>>> GetAllForConfigurationItemInline(HttpRequest request, Guid ciId)
    {
        string uri = _routeUri + "/GetAllForConfigurationItemInline";
        // A null request is allowed; in that case only the item id is sent.
        if (request is not null)
        {
            uri = uri.SetQueryParams(request.GetDataSourceRequestAsQueryParams(), Flurl.NullValueHandling.Remove);
            if (request.Query.ContainsKey("customFilters"))
            {
                // customFilters is copied as a list, so repeated values all stay in the query.
                uri = uri.SetQueryParam("customFilters", request.Query["customFilters"].ToList(), Flurl.NullValueHandling.Remove);
            }
        }
        var q = new GetConfigurationItemHistoryInlineListQuery()
        {
            Id = ciId,
        };
		return await _client.GetAsync<List<ConfigurationItemHistoryInlineDto>>(uri.SetQueryParams(q, Flurl.NullValueHandling.Remove));
	}
}
