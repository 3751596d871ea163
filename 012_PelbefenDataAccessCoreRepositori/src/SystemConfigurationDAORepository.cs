/*
 * Keeps named configuration values as key and value rows and reads and writes them for other code.
 * One row holds a server encryption key, which generic writes may not touch. That key is created
 * on first request as 32 random bytes in base64. Every read of it checks that it decodes to
 * exactly 32 bytes. If another caller creates the key at the same time, the insert fails, and the
 * stored row is read back instead.
 */
using Microsoft.EntityFrameworkCore;

using Pelbefen.DataAccess.Entities.Models;

using System.Security.Cryptography;

namespace Pelbefen.DataAccess.Core.Repositories;

public sealed class SystemConfigurationDAORepository
{
    public const string CryptographyKeyName = "CryptographyKey";

    private readonly EntityContext context;

    public SystemConfigurationDAORepository(EntityContext context)
    {
        this.context = context;
    }

    /// <summary>
    /// SingleOrDefaultAsync throws if several rows share the key. When no row exists or its value
    /// is null, the defaultValue is returned.
    /// </summary>
    public async Task<string?> GetValueByKey(string key, string? defaultValue = null, CancellationToken cancellationToken = default)
    {
        return await context.SystemConfiguration
            .AsNoTracking()
            .Where(e => e.Key == key)
            .Select(e => e.Value)
            .SingleOrDefaultAsync(cancellationToken) ?? defaultValue;
    }

    public async Task<int> AddOrUpdateConfiguration(string key, string value, CancellationToken cancellationToken = default)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(key);
        ArgumentNullException.ThrowIfNull(value);

        // The comparison ignores case, so "cryptographykey" is rejected too.
        if (string.Equals(key, CryptographyKeyName, StringComparison.OrdinalIgnoreCase))
        {
            throw new InvalidOperationException("The server encryption key is managed during startup and cannot be overwritten.");
        }

        // The row is loaded with tracking, so setting Value below is written by SaveChangesAsync.
        var configuration = await context.SystemConfiguration
            .SingleOrDefaultAsync(e => e.Key == key, cancellationToken);

        if (configuration is null)
        {
            context.SystemConfiguration.Add(new SystemConfigurationEF
            {
                Id = Guid.NewGuid(),
                Key = key,
                Value = value
            });
        }
        else
        {
            configuration.Value = value;
        }

        // Returns the number of state entries written, normally one.
        return await context.SaveChangesAsync(cancellationToken);
    }

    public async Task<string> GetOrCreateCryptographyKeyAsync(CancellationToken cancellationToken = default)
    {
        var configuration = await context.SystemConfiguration
            .SingleOrDefaultAsync(e => e.Key == CryptographyKeyName, cancellationToken);

        if (configuration is null)
        {
            configuration = new SystemConfigurationEF
            {
                Id = Guid.NewGuid(),
                Key = CryptographyKeyName,
                Value = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32))
            };
            context.SystemConfiguration.Add(configuration);

            try
            {
                await context.SaveChangesAsync(cancellationToken);
            }
            catch (DbUpdateException)
            {
                // Detaching the failed entity keeps later saves on this context from trying the
                // insert again. The key is then re-read, for example because another caller stored
                // it first.
                context.Entry(configuration).State = EntityState.Detached;
                configuration = await context.SystemConfiguration
                    .SingleOrDefaultAsync(e => e.Key == CryptographyKeyName, cancellationToken);

                if (configuration is null)
                {
                    // If the key is still absent, the failure had another cause, so the original
                    // exception is rethrown.
                    throw;
                }
            }
        }

        return ReadKey(configuration);
    }

    public async Task<string> GetCryptographyKeyAsync(CancellationToken cancellationToken = default)
    {
        var configuration = await context.SystemConfiguration
            .AsNoTracking()
            .SingleOrDefaultAsync(e => e.Key == CryptographyKeyName, cancellationToken);

        return ReadKey(configuration);
    }

    /// <summary>
    /// Validates the stored value and returns the base64 string itself, not the decoded bytes. A
    /// missing row raises an error saying the settings are not initialized.
    /// </summary>
    private static string ReadKey(SystemConfigurationEF? configuration)
    {
        if (configuration is null)
        {
            throw new InvalidOperationException("System encryption settings have not been initialized.");
        }

        byte[] key;

        try
        {
            key = Convert.FromBase64String(configuration.Value ?? string.Empty);
        }
        catch (FormatException)
        {
            // A value that is not base64 is reported as an invalid key instead of a format error.
            throw new CryptographicException("The stored encryption key is invalid.");
        }

        try
        {
            if (key.Length != 32)
            {
                throw new CryptographicException("The stored encryption key is invalid.");
            }

            return configuration.Value!;
        }
        finally
        {
            // The decoded copy of the key is cleared on every path, including the failed length
            // check.
            CryptographicOperations.ZeroMemory(key);
        }
    }
}
