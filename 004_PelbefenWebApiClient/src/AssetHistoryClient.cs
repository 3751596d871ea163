/*
 * Client for the asset history endpoints under api/CMDB/AssetHistory. The With methods add
 * expansion names through AddWith and return the same instance, so calls can be chained before a
 * read. GetAllForAsset writes the asset id onto the inherited shared query object. The inline and
 * grid reads build their own query objects and compose the URL from the request's form, its query
 * string and the caller's parameters, then call the WebApiClient directly.
 */
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.Web.DTO.CMDB.AssetHistory;
using Pelbefen.Web.DTO.CMDB.AssetHistory.Queries;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Primitives;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Flurl;
using Kendo.Mvc;
using Kendo.Mvc.UI;

namespace Pelbefen.Web.ApiClient;

public class AssetHistoryClient : NewBaseReadClient<AssetHistoryDto, GetAssetHistoryListQuery>
{
    public AssetHistoryClient(WebApiClient client) : base(client, "api/CMDB/AssetHistory"){}

    public AssetHistoryClient WithAttributeDefinition()
    {
        AddWith(nameof(AssetHistoryDto.AttributeDefinition));
        return this;
    }

    public AssetHistoryClient WithAuthor()
    {
        // Requests the Person behind each of the three audit references: created, removed and
        // modified.
        AddWith($"{nameof(AssetHistoryDto.CreatedBy)}.Person");
        AddWith($"{nameof(AssetHistoryDto.RemovedBy)}.Person");
        AddWith($"{nameof(AssetHistoryDto.ModifiedBy)}.Person");
        return this;
    }

    public async Task<List<AssetHistoryDto>> GetAllForAsset(Guid assetId)
    {
        // The asset id stays on the shared query object, so later reads on this instance are still
        // filtered by it.
        _queryDto.AssetId = assetId;
        return await base.GetAllAsync();
    }

    public async Task<ApiResponse<List<AssetHistoryDto>>> GetAllForAsset(HttpRequest request, Guid assetId)
    {
        _queryDto.AssetId = assetId;
        return await base.GetAllAsync(request);
    }

    /// <summary>
    /// Gets all asset history entries for a specific asset as inline items.
    /// The group, page, pageSize, sort and filter form fields of the request are passed on as query parameters,
    /// together with any customFilters from the request query.
    /// </summary>
    public async Task<ApiResponse<List<AssetHistoryInlineDto>>> GetAllForAssetInline(HttpRequest request, Guid assetId)
    {
        var dto = new GetAssetHistoryInlineListQuery { AssetId = assetId };
        // Only the first value of each form field is sent, and a field that is absent yields null
        // for its parameter.
        var url = (_routeUri + "/GetAllForAssetInline")
            .SetQueryParams(new
            {
                group = request.Form.TryGetValue("group", out var group) ? group.First() : null,
                page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
                pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
                sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
                filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null,
            });
        if (request.Query.ContainsKey("customFilters"))
        {
            // All customFilters values are passed as a list, which Flurl writes as one repeated
            // customFilters parameter per value.
            url = url.SetQueryParam("customFilters", request.Query["customFilters"].ToList());
        }
        // The query object's properties, including AssetId, are added last, after the grid
        // parameters.
        url = url.SetQueryParams(dto);
        return await _client.GetAsync<List<AssetHistoryInlineDto>>(url);
    }

    /// <summary>
    /// Gets all asset history entries for a specific asset as inline items.
    /// </summary>
    public async Task<List<AssetHistoryInlineDto>> GetAllForAssetInline(Guid assetId)
    {
        var dto = new GetAssetHistoryInlineListQuery { AssetId = assetId };
        var url = (_routeUri + "/GetAllForAssetInline").SetQueryParams(dto);
        return await _client.GetAsync<List<AssetHistoryInlineDto>>(url);
    }
    public async Task<ApiResponse<List<AssetFullHistoryGridInlineDto>>> GetAllForGrid(HttpRequest request, DataSourceRequestQueryParams queryParams, Guid? usedById)
    {
        var dto = new GetAssetHistoryGridInlineListQuery
        {
            UsedById = usedById,
            ViewDefinitionId = null,
        };
        if (request.Query.ContainsKey("viewDefinitionId"))
        {
            // The StringValues cast joins multiple values with commas, so
            // viewDefinitionId=a&viewDefinitionId=b gives "a,b". That is not a Guid and leaves
            // ViewDefinitionId null, as does a missing or malformed value.
            var viewDefinitionId = (string?)request.Query["viewDefinitionId"] ?? "";
            if (viewDefinitionId.IsGuid())
            {
                dto.ViewDefinitionId = new Guid(viewDefinitionId);
            }
        }
        // The grid parameters from queryParams come first, then customFilters, then UsedById and
        // ViewDefinitionId from the query object.
        var url = (_routeUri + "/GetAllForGrid").SetQueryParams(queryParams);
        if (request.Query.ContainsKey("customFilters"))
        {
            url = url.SetQueryParam("customFilters", request.Query["customFilters"].ToList());
        }
        url = url.SetQueryParams(dto);
        return await _client.GetAsync<List<AssetFullHistoryGridInlineDto>>(url);
    }
}
