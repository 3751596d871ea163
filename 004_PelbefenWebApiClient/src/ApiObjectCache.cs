/*
 * Caches reference data as JSON strings in a keyed memory cache, lets only one load run at a time,
 * and drops any load that an invalidation overtakes. ReadAsync returns a cached copy or runs the
 * caller's loader, and Invalidate bumps a generation counter that ReadAsync checks before storing.
 * Sync guards lookups, the key set and the counter. Because values are stored serialized, every
 * hit deserializes a new object, so callers never share the cached instance.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient.Client;

namespace Pelbefen.Web.ApiClient;

/// <summary>
/// Process-wide reference-data cache shared by all application clients.
/// </summary>
public sealed class ApiObjectCache(
    [FromKeyedServices(ApiObjectCache.CacheName)] IMemoryCache cache) : IDisposable
{
    public const string CacheName = "ApiObjects";
    internal readonly object Sync = new();
    private readonly SemaphoreSlim loadLock = new SemaphoreSlim(1);
    /// <summary>
    /// Records each key stored through Store so Invalidate can find matching entries, since
    /// IMemoryCache cannot enumerate its keys.
    /// </summary>
    private readonly HashSet<string> keys = [];
    /// <summary>
    /// Incremented by each Invalidate call, and a load that started under an older value is
    /// discarded.
    /// </summary>
    private long generation;

    internal static Guid GetTenantId(IHttpContextAccessor? httpContextAccessor)
    {
        var tenantValue = httpContextAccessor?.HttpContext?.User.FindFirst("DralaDexId")?.Value;
        // A missing claim, an unparsable value or an all-zero Guid all throw instead of returning
        // a tenant.
        if (!Guid.TryParse(tenantValue, out var tenantId) || tenantId == Guid.Empty)
            throw new InvalidOperationException("A tenant is required to load reference data.");
        return tenantId;
    }

    internal long Version
    {
        get { lock (Sync) return generation; }
    }

    private T? Cached<T>(string key) where T : class =>
        cache.TryGetValue(key, out string? json) ? Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json!) : null;

    internal async Task<T> ReadAsync<T>(string key, Func<long, Task<T>> load) where T : class
    {
        // Fast path that returns a hit without waiting on loadLock.
        lock (Sync) { if (Cached<T>(key) is { } cached) return cached; }

        await loadLock.WaitAsync();
        try
        {
            while (true)
            {
                long version;
                lock (Sync)
                {
                    // Checks again after getting loadLock because the previous holder may have
                    // just stored this key.
                    if (Cached<T>(key) is { } cached) return cached;
                    version = generation;
                }

                // Runs outside Sync so an Invalidate can proceed during the load.
                var value = await load(version);
                lock (Sync)
                {
                    // If an Invalidate ran during the load, the result may be stale, so the loop
                    // loads again; e.g. version 3 is read, Invalidate makes it 4, and the value is
                    // dropped.
                    if (version != generation) continue;
                    Store(key, value);
                    return value;
                }
            }
        }
        finally { loadLock.Release(); }
    }

    internal void Store<T>(string key, T value)
    {
        cache.Set(key, Newtonsoft.Json.JsonConvert.SerializeObject(value), TimeSpan.FromMinutes(30));
        keys.Add(key);
    }

    internal static T Content<T>(ApiResponse<T> response) where T : class
    {
        if (!response.IsSuccess)
            throw new HttpRequestException("Unable to load reference data from the API.", null, response.StatusCode);
        if (response.Content is not { } data)
            throw new InvalidOperationException("The API returned no reference data.");
        return data;
    }

    internal void Invalidate(Func<string, bool> matches)
    {
        lock (Sync)
        {
            generation++;
            // ToArray takes a snapshot because the set is changed inside the loop.
            foreach (var key in keys.Where(matches).ToArray())
            {
                cache.Remove(key);
                keys.Remove(key);
            }
        }
    }

    public void InvalidateReferenceData(BusinessObjectType objectType, Guid? itemId = null, Guid? tenantId = null)
    {
        if (objectType is BusinessObjectType.DictionaryDefinition
            or BusinessObjectType.AttributeDefinition or BusinessObjectType.AttributeDefinitionItem)
        {
            // Without a tenant, these prefixes match the keys of every tenant.
            var dictionaries = tenantId.HasValue ? $"Dictionary:{tenantId:D}:" : "Dictionary:";
            var attributes = tenantId.HasValue ? $"Attributes:{tenantId:D}:" : "Attributes:";
            if (objectType == BusinessObjectType.DictionaryDefinition)
            {
                var suffix = itemId.HasValue ? $":{itemId:D}" : null;
                // && binds tighter than ||, so this clears dictionary keys that end with the item
                // suffix or ":Ids" (all of them if no item is given), plus attribute keys
                // containing ":True:".
                Invalidate(key => key.StartsWith(dictionaries, StringComparison.Ordinal)
                    && (suffix is null || key.EndsWith(suffix, StringComparison.Ordinal) || key.EndsWith(":Ids", StringComparison.Ordinal))
                    || key.StartsWith(attributes, StringComparison.Ordinal) && key.Contains(":True:", StringComparison.Ordinal));
            }
            else if (objectType is BusinessObjectType.AttributeDefinition or BusinessObjectType.AttributeDefinitionItem)
                Invalidate(key => key.StartsWith(attributes, StringComparison.Ordinal));
        }
    }

    /// <summary>
    /// Also advances the generation, so loads already running are discarded.
    /// </summary>
    public void ClearReferenceData() =>
        Invalidate(key => key.StartsWith("Dictionary:", StringComparison.Ordinal)
            || key.StartsWith("Attributes:", StringComparison.Ordinal));

    public void Dispose() => loadLock.Dispose();
}
