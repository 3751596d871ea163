using System.Security.Claims;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Net.Http.Headers;
using Newtonsoft.Json;
using Pelbefen.Utilities;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.ApiClient.Client;

namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// Base type for clients of reference data
    /// that is cached in memory.
    /// </summary>
    /// <remarks>
    /// One instance may be used on many threads at the same time.
    /// A loading lock allows only one API request at a time,
    /// and a version check prevents results loaded before a cache clear from being stored.
    /// </remarks>
    public abstract class CachedApiClient : IDisposable
    {
        public const string CacheName = "ApiObjects";

        protected readonly IMemoryCache cache;
        protected readonly IServiceProvider services;
        protected readonly IHttpContextAccessor? httpContextAccessor;

        /// <summary>
        /// Incremented by every invalidation,
        /// so a load that started before the invalidation is not stored.
        /// </summary>
        private long generation;

        protected readonly object sync = new();

        /// <summary>
        /// Allows only one load from the API at a time.
        /// </summary>
        private readonly SemaphoreSlim loadLock = new(1);

        /// <summary>
        /// Keys of the stored entries,
        /// so they can be removed on invalidation.
        /// </summary>
        private readonly HashSet<string> keys = [];

        protected CachedApiClient(
            IServiceProvider services,
            IMemoryCache cache,
            IHttpContextAccessor? httpContextAccessor)
        {
            this.services = services;
            this.cache = cache;
            this.httpContextAccessor = httpContextAccessor;
        }

        protected Guid TenantId
        {
            get
            {
                // The tenant comes from the DralaDexId claim of the current user; an empty
                // Guid counts as missing.
                if (Guid.TryParse(httpContextAccessor?.HttpContext?.User
                    .FindFirst("DralaDexId")?.Value,
                    out var tenantId)
                    && tenantId != Guid.Empty)
                {
                    return tenantId;
                }

                // Fails rather than sharing one cache entry across tenants when there is no user
                // or claim.
                throw new InvalidOperationException(
                    "A tenant is required to load reference data.");
            }
        }

        protected long Version
        {
            get
            {
                lock(sync)
                    return generation;
            }
        }

        private T? Cached<T>(string key) where T : class
        {
            // Values are kept as JSON text, so every reader gets its own copy and cannot change
            // the stored object.
            if(!cache.TryGetValue(key, out string? content))
                return null;

            return JsonConvert.DeserializeObject<T>(content!);
        }

        protected async Task<T> ReadAsync<T>(
            string key,
            Func<long, Task<T>> load)
            where T : class
        {
            // A fast path that skips the load lock when the entry already exists.
            lock(sync)
            {
                var cached = Cached<T>(key);
                if(cached != null)
                    return cached;
            }

            // Waiters check the cache again after getting the lock, so a value loaded by the one
            // before is reused and not fetched twice.
            await loadLock.WaitAsync();

            try
            {
                while(true)
                {
                    long version;

                    lock(sync)
                    {
                        var cached = Cached<T>(key);
                        if(cached != null)
                            return cached;

                        version = generation;
                    }

                    // Loads outside the sync lock so readers of other keys are not blocked while
                    // the request runs.
                    var value = await load(version);

                    lock(sync)
                    {
                        // A clear happened while loading, so the value is loaded again.
                        if(version != generation)
                            continue;

                        // Stored only while the generation still matches, so a clear cannot be
                        // undone by an older result.
                        Store(key, value);

                        return value;
                    }
                }
            }
            finally
            {
                loadLock.Release();
            }
        }

        protected void Store<T>(string key, T value)
        {
            // Entries expire after five minutes even without a clear; the key list is not trimmed
            // when that happens.
            cache.Set(key, JsonConvert.SerializeObject(value), TimeSpan.FromMinutes(5));
            // Callers must hold the sync lock, because the key set is not thread safe.
            keys.Add(key);
        }

        protected static T Content<T>(ApiResponse<T> response) where T : class
        {
            // A failed call throws instead of caching an empty result, keeping the status code.
            if(!response.IsSuccess)
                throw new HttpRequestException(
                    "Unable to load reference data from the API.",
                    null,
                    response.StatusCode);

            return response.Content ??
                throw new InvalidOperationException("The API returned no reference data.");
        }

        protected void Invalidate(Func<string, bool> matches)
        {
            lock(sync)
            {
                // The generation change stops an older concurrent load from being cached after a clear.
                generation++;

                // The matching keys are copied first because the set is changed while looping.
                foreach(var key in keys.Where(matches).ToArray())
                {
                    cache.Remove(key);
                    keys.Remove(key);
                }
            }
        }

        /// <summary>
        /// Clears all entries,
        /// including entries for other tenants and languages.
        /// </summary>
        public void Clear() => Invalidate(_ => true);

        /// <summary>
        /// Only the load lock is released; cached entries stay in the shared memory cache.
        /// </summary>
        public void Dispose() => loadLock.Dispose();
    }
}
