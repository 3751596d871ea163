/*
 * Reads and maintains translation records at api/settings/translations, on top of the inherited
 * generic create, update and list client. Most fetch methods first call WithEntries so each record
 * comes back with its Entries. They then write a language, tenant, key or key list filter onto the
 * shared _queryDto before sending the request. _queryDto and _routeUri belong to the instance, so
 * values set by one call are still there for later calls on the same client.
 */
using Microsoft.AspNetCore.Http;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.Settings.Translation;
using Pelbefen.Web.DTO.Settings.Translation.Commands;
using Pelbefen.Web.DTO.Settings.Translation.Queries;

namespace Pelbefen.Web.ApiClient;

public class TranslationClient : NewBaseClient<TranslationDto, CreateTranslationCommand, UpdateTranslationCommand, GetTranslationListQuery>
{
    public TranslationClient(WebApiClient apiClient)
        : base(apiClient, "api/settings/translations")
    {
    }

    /// <summary>
    /// Builds the query in layers: the grid paging, sorting and filter values from the incoming
    /// request, then any customFilters values copied as a list, then the fields of _queryDto. The
    /// route with the request values is assigned back to _routeUri before the GET.
    /// </summary>
    public Task<ApiResponse<List<TranslationDto>>> GetAllGroupedAsync(HttpRequest request)
    {
        WithEntries();
        _routeUri = _routeUri.SetQueryParams(request.GetDataSourceRequestAsQueryParams());

        if (request.Query.ContainsKey("customFilters"))
            _routeUri = _routeUri.SetQueryParam("customFilters", request.Query["customFilters"].ToList());

        return _client.GetAsync<List<TranslationDto>>(_routeUri.SetQueryParams(_queryDto).ToString());
    }

    public virtual Task<ApiResponse<List<TranslationDto>>> GetAllAsync(HttpRequest request, LanguageCode languageCode)
    {
        WithEntries();
        _queryDto.LanguageCode = languageCode;
        return base.GetAllAsync(request);
    }

    public virtual Task<List<TranslationDto>> GetAllForTenantAsync(Guid tenantId)
    {
        WithEntries();
        _queryDto.TenantId = tenantId;
        return base.GetAllAsync();
    }

    public virtual Task<List<TranslationDto>> GetAllAsync(LanguageCode languageCode, List<string> keys)
    {
        WithEntries();
        _queryDto.LanguageCode = languageCode;
        _queryDto.Keys = keys;
        return base.GetAllAsync();
    }

    public virtual Task<List<TranslationDto>> GetAllAsync(string key)
    {
        WithEntries();
        _queryDto.Key = key;
        return base.GetAllAsync();
    }

    public async Task<List<TranslationListDto>> GetAllForListAsync()
    {
        var dto = new GetTranslationListInLineListQuery();
        return await _client.GetAsync<List<TranslationListDto>>(
            $"{_routeUri}/GetAllForList"
            .SetQueryParams(dto));
    }

    /// <summary>
    /// Returns null when the list is null or empty, when the first record's Entries is null or
    /// empty, or otherwise the Text of the first entry of the first record.
    /// </summary>
    public async Task<string?> GetFirstTranslationText(string key)
    {
        WithEntries();
        _queryDto.Key = key;
        var translations = await base.GetAllAsync();
        return translations?.FirstOrDefault()?.Entries?.FirstOrDefault()?.Text;
    }

    public Task<ApiResponse?> RemoveUnusedTranslations()
    {
        return _client.PostAsync(_routeUri.AppendPathSegment("RemoveUnusedTranslations"),
            new RemoveUnusedTranslationsCommand());
    }

    public TranslationClient WithEntries()
    {
        AddWith(nameof(TranslationDto.Entries));
        return this;
    }
}
