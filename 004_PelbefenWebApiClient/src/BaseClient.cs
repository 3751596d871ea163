/*
 * Generic CRUD client that sends requests for one resource route through a WebApiClient. Each
 * instance owns one query object, whose properties are written into the query string of every
 * single and list read. Expansions added by AddWith therefore persist across calls. The
 * DataSourceRequest overload overrides paging and sorting for one call only and then restores
 * them.
 */
using Pelbefen.Web.DTO.Common;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Primitives;
using Newtonsoft.Json;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.ApiClient.Client;
using Flurl;
using Kendo.Mvc;
using Kendo.Mvc.UI;

namespace Pelbefen.Web.ApiClient;

public class BaseClient<TDto, TCreateDto, TUpdateDto, TQueryDto> where TDto : BaseDto where TCreateDto : BaseDto where TUpdateDto : BaseDto where TQueryDto : BaseQueryDto, new()
{
    protected WebApiClient _client;
    protected string _routeUri;

    protected TQueryDto _queryDto;

    public BaseClient(WebApiClient client, string routeUri)
    {
        _client = client;
        _routeUri = routeUri;
        _queryDto = new TQueryDto();
    }

    public async Task<ApiResponse<TDto>> CreateAsync(TCreateDto o)
    {
        return await _client.PostAsync<TDto>(_routeUri, o);
    }

    public async Task<ApiResponse> UpdateAsync(TUpdateDto o, Guid id)
    {
        return await _client.PutAsync($"{_routeUri}/{id}", o);
    }

    public async Task<System.Net.HttpStatusCode> RemoveAsync(Guid id)
    {
        var response = await _client.DeleteAsync($"{_routeUri}/{id}");
        // Only the status code is returned; the response body is discarded.
        return response.StatusCode;
    }

    public async Task<TDto> GetAsync(Guid id)
    {
        return await _client.GetAsync<TDto>(($"{_routeUri}/{id}".SetQueryParams(_queryDto)));
    }

    public async Task<List<TDto>> GetAllAsync()
    {
        return await _client.GetAsync<List<TDto>>(_routeUri.SetQueryParams(_queryDto));
    }

    public async Task<List<TDto>> GetAllAsync(DataSourceRequest dataSourceRequest)
    {
        var previousPage = _queryDto.Page;
        var previousPageSize = _queryDto.PageSize;
        var previousSort = _queryDto.Sort;
        try
        {
            _queryDto.Page = dataSourceRequest.Page;
            _queryDto.PageSize = dataSourceRequest.PageSize;
            // Each Kendo sort becomes a QuerySortDto; for example, Name ascending gives ("Name",
            // "asc"), and any direction other than ascending gives "desc".
            _queryDto.Sort = dataSourceRequest.Sorts
                .Select(s => new QuerySortDto(s.Member, s.SortDirection == ListSortDirection.Ascending ? "asc" : "desc"))
                .ToList();
            return await GetAllAsync();
        }
        finally
        {
            // Restoring in finally keeps the grid's paging and sorting from leaking into later
            // reads, even when the request throws.
            _queryDto.Page = previousPage;
            _queryDto.PageSize = previousPageSize;
            _queryDto.Sort = previousSort;
        }
    }

    public void SetAuthenticationToken(string authenticationToken)
    {
        _client.SetAuthenticationToken(authenticationToken);
    }

    public void AddWith(string with)
    {
        // The With list is created on first use, so a query with no expansions keeps it null.
        if (_queryDto.With == null) _queryDto.With = new();
        _queryDto.With.Add(with);
    }
}
