/*
 * Keeps authentication tickets in a memory cache and also in data-protected files on disk, so a
 * ticket that has left memory can be reloaded. StoreAsync creates a prefixed GUID key, writes the
 * ticket through RenewAsync and records the key in a mapping file for that person. RetrieveAsync
 * checks the cache first, falls back to the file and caches again whatever it loads.
 * RemoveByUserId reads a person's mapping file to delete each of their sessions. Per-path
 * semaphores serialize access to each cookie file and each mapping file, and the two kinds of file
 * use separate lock tables.
 */
using Microsoft.Extensions.Caching.Memory;
using System.Collections.Concurrent;
using System.Security.Claims;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.DataProtection;
using System.IO;

namespace Pelbefen.Web.Console.Helpers;

public class MemoryCacheTicketStore : IUserSessionTicketStore
{
    /// <summary>
    /// Every key issued starts with this prefix. RetrieveAsync returns null for keys without it,
    /// before touching the cache or the disk.
    /// </summary>
    private const string KeyPrefix = "SessionStore-";
    private IDataProtector protector;
    private IMemoryCache _cache;

    /// <summary>
    /// Holds one semaphore per cookie file path, created on demand. RemoveAsync drops the entry
    /// when it deletes that file.
    /// </summary>
    private readonly ConcurrentDictionary<string, SemaphoreSlim> _fileLocks = new();
    // mapping-collection file writes and read
    private readonly ConcurrentDictionary<string, SemaphoreSlim> _mappingFileLocks = new();

    private string _cachePath;
    private string _userMappingPath;

    /// <summary>
    /// Creates both directories, with mappings nested under cookies, and purges stale files. The
    /// store uses its own MemoryCache instance.
    /// </summary>
    public MemoryCacheTicketStore(IDataProtectionProvider dataProtectionProvider)
    {
        protector = dataProtectionProvider.CreateProtector("Store user cookies in ticket store");
        _cache = new MemoryCache(new MemoryCacheOptions());
        _cachePath = Path.Combine(Program.ProjectDataDirectory, "cookies");
        _userMappingPath = Path.Combine(_cachePath, "mappings");

        Directory.CreateDirectory(_userMappingPath);
        RemoveOldFiles();
    }

    public async Task<string> StoreAsync(AuthenticationTicket ticket)
    {
        var personId = ticket.Principal.GetPersonId();
        var sessionKey = KeyPrefix + Guid.NewGuid().ToString();

        await RenewAsync(sessionKey, ticket);

        // A null or empty person id gets no mapping entry, so RemoveByUserId can never find that
        // session.
        if (personId != null && personId != Guid.Empty)
        {
            await AppendUserSessionCacheAsync(personId.Value, sessionKey);
        }

        return sessionKey;
    }

    public async Task RenewAsync(string key, AuthenticationTicket ticket)
    {
        var options = new MemoryCacheEntryOptions();
        var expiresUtc = ticket.Properties.ExpiresUtc;
        if (expiresUtc.HasValue)
        {
            options.SetAbsoluteExpiration(expiresUtc.Value);
        }
        // The one-hour sliding expiry evicts an idle ticket from memory only, because the file
        // stays and RetrieveAsync can reload it. When ExpiresUtc is set, that absolute limit also
        // applies.
        options.SetSlidingExpiration(TimeSpan.FromHours(1));

        _cache.Set(key, ticket, options);

        // The file is rewritten on every renewal with the protected, serialized ticket.
        var ticketBytes = TicketSerializer.Default.Serialize(ticket);

        await WithFileLockAsync(CookiePath(key), async () =>
        {
            await File.WriteAllBytesAsync(CookiePath(key), protector.Protect(ticketBytes));
        });
    }

    public async Task<AuthenticationTicket> RetrieveAsync(string key)
    {
        AuthenticationTicket ticket = null;
        if (!key.StartsWith(KeyPrefix))
            return ticket;

        if (!_cache.TryGetValue(key, out ticket))
        {
            if (File.Exists(CookiePath(key)))
            {
                // Any failure to read, unprotect or deserialize is swallowed and leaves the ticket
                // null, so an unreadable file counts as no session.
                try
                {
                    var ticketBytes = await WithFileLockAsync(CookiePath(key),
                            () => File.ReadAllBytesAsync(CookiePath(key)));

                    ticket = TicketSerializer.Default.Deserialize(protector.Unprotect(ticketBytes));

                    // A reloaded ticket goes back into memory and its file is rewritten, which
                    // restarts the sliding hour.
                    await RenewAsync(key, ticket);
                }
                catch { }
            }
        }

        return ticket;
    }

    /// <summary>
    /// Remove a tickets created for a particlurar user from the ticket store defined by <param name="personId"></param>
    /// </summary>
    /// <param name="personId">Identified of the Person</param>
    public async Task RemoveByUserId(Guid personId)
    {
        var path = GetUserMappingFilePath(personId);

        // Holding the mapping lock keeps AppendUserSessionCacheAsync from adding a key between
        // this read and the delete.
        await WithMappingFileLockAsync(path, async () =>
        {
            if (!File.Exists(path))
            {
                return;
            }

            var content = await File.ReadAllTextAsync(path);

            // Keys are stored comma-separated. For example, "A,,B,A" yields A and B.
            var keys = content.Split(',', StringSplitOptions.RemoveEmptyEntries)
                              .Distinct();

            foreach (var sessionKey in keys)
            {
                await RemoveAsync(sessionKey);
            }

            File.Delete(path);
        });
    }

    public async Task RemoveAsync(string key)
    {
        // Removes the ticket from both memory and disk. The lock entry is dropped only if the file
        // existed.
        _cache.Remove(key);

        await WithFileLockAsync(CookiePath(key), async () =>
        {
            if (File.Exists(CookiePath(key)))
            {
                File.Delete(CookiePath(key));
                _fileLocks.TryRemove(CookiePath(key), out _);
            }
        });
    }

    string CookiePath(string key)
    {
        return Path.Combine(_cachePath, key + ".bin");
    }


    /// <summary>
    /// Removes all cookie files from cache directory <see cref="_cachePath"/>, that have last access time past 6 months.
    /// </summary>
    private void RemoveOldFiles()
    {
        // remove expired cookies
        var files = Directory.EnumerateFiles(_cachePath, "*.bin");
        // Deletes cookie files last accessed more than six months ago, by local time. Delete
        // errors are ignored so construction continues.
        foreach (var file in files)
        {
            var fileInfo = new FileInfo(file);
            if (fileInfo.LastAccessTime < DateTime.Now.AddMonths(-6))
            {
                try
                {
                    fileInfo.Delete();
                }
                catch { }
            }
        }

        // remove expired sessions
        var mappingFiles = Directory.EnumerateFiles(_userMappingPath, "*.dat");
        // Mapping files follow the same six-month rule.
        foreach (var mappingFile in mappingFiles)
        {
            var fileInfo = new FileInfo(mappingFile);
            if (fileInfo.LastAccessTime < DateTime.Now.AddMonths(-6))
            {
                try
                {
                    fileInfo.Delete();
                }
                catch { }
            }
        }
    }

    private SemaphoreSlim GetFileLock(string filePath)
    {
        return _fileLocks.GetOrAdd(filePath, _ => new SemaphoreSlim(1, 1));
    }

    private async Task WithFileLockAsync(string filePath, Func<Task> action)
    {
        // The release in finally keeps an exception in the action from leaving the path locked.
        var fileLock = GetFileLock(filePath);
        await fileLock.WaitAsync();
        try { await action(); }
        finally { fileLock.Release(); }
    }

    private async Task<T> WithFileLockAsync<T>(string filePath, Func<Task<T>> action)
    {
        var fileLock = GetFileLock(filePath);
        await fileLock.WaitAsync();
        try { return await action(); }
        finally { fileLock.Release(); }
    }


    /// <summary>
    /// Mapping files use a separate lock table from cookie files, so RemoveByUserId can take cookie
    /// locks while it holds a mapping lock.
    /// </summary>
    private SemaphoreSlim GetMappingFileLock(string filePath)
    {
        return _mappingFileLocks.GetOrAdd(filePath, _ => new SemaphoreSlim(1, 1));
    }
    private async Task<T> WithMappingFileLockAsync<T>(string filePath, Func<Task<T>> action)
    {
        var fileLock = GetMappingFileLock(filePath);
        await fileLock.WaitAsync();
        try { return await action(); }
        finally { fileLock.Release(); }
    }
    private async Task WithMappingFileLockAsync(string filePath, Func<Task> action)
    {
        var fileLock = GetMappingFileLock(filePath);
        await fileLock.WaitAsync();
        try { await action(); }
        finally { fileLock.Release(); }
    }

    string GetUserMappingFilePath(Guid personId)
    {
        return Path.Combine(_userMappingPath, $"mappings-{personId}.dat");
    }

    /// <summary>
    /// Rewrites the mapping file with the new key plus the old keys whose cookie files still exist,
    /// with duplicates removed. For example, "K1,K2" where only K1.bin exists becomes "K1,K3" when
    /// K3 is added.
    /// </summary>
    private async Task AppendUserSessionCacheAsync(Guid personId, string sessionKey)
    {
        var path = GetUserMappingFilePath(personId);
        await WithMappingFileLockAsync(path, async () =>
        {
            // cleanup just in case
            List<string> usertMap = new List<string>();

            if (File.Exists(path))
            {
                var file = (await File.ReadAllTextAsync(path)).Split(',', StringSplitOptions.RemoveEmptyEntries);
                usertMap = file.Where(sessionKey => File.Exists(CookiePath(sessionKey)))
                               .Distinct()
                               .ToList();
            }

            usertMap.Add(sessionKey);
            await File.WriteAllTextAsync(path, string.Join(',', usertMap));
        });
    }
}
