using Microsoft.AspNetCore.Http;
using Pelbefen.Web.DTO.Settings.Dictionary.Queries;

namespace Pelbefen.Web.ApiClient;

/// <summary>Reads dictionary definitions and values through the shared API-client cache, keyed by tenant.</summary>
public sealed class CachedDictionaryClient
{
    private readonly DictionaryDefinitionClient client;
    private ApiObjectCache cache;
    private IHttpContextAccessor? httpContextAccessor;

    /// <summary>Initializes a new instance of the <see cref="CachedDictionaryClient"/> class.</summary>
    /// <param name="apiClient">The anonymous dictionary-definition client used to refresh missing cache entries.</param>
    /// <param name="cache">The shared reference-data cache.</param>
    /// <param name="httpContextAccessor">Optional HTTP context used to resolve the tenant.</param>
    public CachedDictionaryClient(DictionaryDefinitionClient apiClient, ApiObjectCache cache, IHttpContextAccessor? httpContextAccessor = null)
    {
        this.cache = cache;
        this.httpContextAccessor = httpContextAccessor;
        client = apiClient.WithValues();
    }

    /// <summary>Gets the current tenant as resolved by the cache.</summary>
    private Guid TenantId => ApiObjectCache.GetTenantId(httpContextAccessor);

    /// <summary>Creates a tenant/dictionary cache key.</summary>
    private static string Key(Guid tenantId, Guid? id = null) => $"Dictionary:{tenantId:D}:{(id.HasValue ? id.Value.ToString("D") : "Ids")}";

    /// <summary>Gets a dictionary for the current tenant.</summary>
    public Task<Web.DTO.Settings.Dictionary.DictionaryDefinitionDto> GetAsync(Guid id) => GetAsync(id, TenantId);

    /// <summary>Gets a dictionary for an explicit tenant.</summary>
    public Task<Web.DTO.Settings.Dictionary.DictionaryDefinitionDto> GetAsync(Guid id, Guid tenantId)
    {
        if (tenantId == Guid.Empty || id == Guid.Empty) throw new ArgumentException("A tenant and dictionary ID are required.");

        // Both IDs must be non-empty; the empty GUID would collide with no real dictionary and is
        // rejected before any cache key is built.
        return cache.ReadAsync(Key(tenantId, id), async _ => ApiObjectCache.Content(await client.GetAnonymousAsync(new GetDictionaryDefinitionQuery { Id = id, TenantId = tenantId })));
    }

    /// <summary>Gets all dictionaries for the current tenant.</summary>
    public async Task<List<Web.DTO.Settings.Dictionary.DictionaryDefinitionDto>> GetAllAsync()
    {
        var tenantId = TenantId;
        var refreshedMissingCatalogue = false;

        // Retries until a pass completes with the cache version unchanged, so the returned list is
        // never assembled from entries spanning an invalidation.
        while (true)
        {
            var version = cache.Version;
            try
            {
                var ids = await cache.ReadAsync(Key(tenantId),
                    async loadedVersion =>
                    {
                        // The catalogue call returns full definitions; seeding each per-dictionary
                        // key here spares one request per ID in the loop below.
                        var fresh = ApiObjectCache.Content(await client.GetAllWithResponseAsync());
                        lock (cache.Sync)
                        {
                            // Seeding is skipped when an invalidation happened during the fetch,
                            // so stale definitions are not written back under the new version.
                            if (loadedVersion == cache.Version)
                                foreach (var dictionary in fresh)
                                    cache.Store(Key(tenantId, dictionary.Id), dictionary);
                        }
                        // Only the IDs are cached under the catalogue key; the definitions
                        // themselves live under their own keys and can be invalidated separately.
                        return fresh.Select(dictionary => dictionary.Id).ToList();
                    });
                var result = new List<Web.DTO.Settings.Dictionary.DictionaryDefinitionDto>();
                // Dictionaries are fetched one at a time in catalogue order, so the result keeps
                // that order.
                foreach (var id in ids) result.Add(await GetAsync(id, tenantId));
                // A version change during this pass discards the result and loops again.
                if (version == cache.Version) return result;
            }
            catch (HttpRequestException) when (version != cache.Version)
            {
            }
            catch (HttpRequestException ex) when (ex.StatusCode == System.Net.HttpStatusCode.NotFound && !refreshedMissingCatalogue)
            {
                // A 404 for a listed ID suggests the cached catalogue is stale; it is dropped and
                // rebuilt once, and a second 404 propagates.
                refreshedMissingCatalogue = true;
                cache.Invalidate(key => key == Key(tenantId));
            }
        }
    }


    /// <summary>Gets a dictionary value by its ID (searches all dictionaries).</summary>
    public async Task<Web.DTO.Settings.Dictionary.DictionaryValueDto?> GetValueByIdAsync(Guid id)
    {
        var allDictionaries = await GetAllAsync();
        // Returns null when no value matches; the first match wins if an ID appears in several
        // dictionaries.
        return allDictionaries.SelectMany(dictionary => dictionary.Values)
            .FirstOrDefault(value => value.Id == id);
    }

    /// <summary>Gets a dictionary value by its system value code (searches all dictionaries).</summary>
    public async Task<Web.DTO.Settings.Dictionary.DictionaryValueDto?> GetValueBySystemCodeAsync(Guid systemCode)
    {
        var allDictionaries = await GetAllAsync();
        // Returns null when no value carries this code; the first dictionary in catalogue order
        // wins on duplicates.
        return allDictionaries.SelectMany(dictionary => dictionary.Values)
            .FirstOrDefault(value => value.SystemValueCode == systemCode);
    }

    /// <summary>Invalidates a dictionary for one tenant.</summary>
    public void Invalidate(Guid tenantId, Guid dictionaryId) =>
        cache.InvalidateReferenceData(Shared.Common.BusinessObjectType.Dictionary, dictionaryId, tenantId);

    /// <summary>Invalidates a dictionary for all tenants.</summary>
    public void Invalidate(Guid dictionaryId) =>
        cache.InvalidateReferenceData(Shared.Common.BusinessObjectType.Dictionary, dictionaryId);

    /// <summary>Clears the cached dictionary reference data.</summary>
    public void Clear() => cache.InvalidateReferenceData(Shared.Common.BusinessObjectType.Dictionary);
}
