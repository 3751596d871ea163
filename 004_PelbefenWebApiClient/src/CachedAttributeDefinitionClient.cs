/*
 * Builds a cache key from the tenant, module, business object, expansion flag and request culture.
 * On a miss, it loads the list through AttributeDefinitionClient and unwraps the response with
 * ApiObjectCache.Content.
 */
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Localization;
using Pelbefen.Web.ApiClient.Client;

namespace Pelbefen.Web.ApiClient;

/// <summary>
/// Caches attribute definitions per asked type.
/// Content is dependent on portal language as well as administrative changes.
/// </summary>
public sealed class CachedAttributeDefinitionClient(
    AttributeDefinitionClient client,
    ApiObjectCache cache,
    IHttpContextAccessor? httpContextAccessor = null)
{
    public Task<List<AttributeDefinitionDto>> GetAllAsync(
        MHModule module = 0,
        BusinessObjectType businessObject = 0,
        bool withDictionaryDefinition = false)
    {
        var request = httpContextAccessor?.HttpContext?.Request;
        // The culture cookie wins over the Accept-Language header, and the prefix keeps a cookie
        // value and a header value apart; with no HTTP context the segment is just
        // "AcceptLanguage:".
        var culture = request?.Cookies[CookieRequestCultureProvider.DefaultCookieName]
            is { } value
            ? "Cookie:" + value
            : "AcceptLanguage:" + request?.Headers.AcceptLanguage;
        // The flag is formatted as True or False, so requests with and without the dictionary
        // expansion get separate entries.
        var key = $"Attributes:{ApiObjectCache.GetTenantId(httpContextAccessor):D}:{module}:" +
            $"{businessObject}:{withDictionaryDefinition}:{culture}";

        // The load ignores its version argument and leaves DataType unset, and With holds only
        // DictionaryDefinition when it is requested.
        return cache.ReadAsync(
            key,
            async _ => ApiObjectCache.Content(await client.GetAllWithResponseAsync(
                new GetAttributeDefinitionListQuery
                {
                    Module = (int)module,
                    BusinessObject = (int)businessObject,
                    With = withDictionaryDefinition
                        ? [nameof(AttributeDefinitionDto.DictionaryDefinition)]
                        : null
                })));
    }

    /// <summary>
    /// Invalidates the cached reference data of all business object types.
    /// </summary>
    public void Clear() => cache.InvalidateReferenceData(BusinessObjectType.All);
}
