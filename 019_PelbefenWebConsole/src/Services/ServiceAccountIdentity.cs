using System.Security.Cryptography;
using System.Text.Json;

namespace Pelbefen.Web.Console.Services;

/// <summary>
/// The console's own service account (id, name, secret) with which it signs in to Web.API for its
/// background connections; made once with a random secret and kept in service-account.json under
/// the console's data folder.
/// </summary>
public class ServiceAccountIdentity
{
    private sealed record Stored(Guid ExternalId, string Name, string Secret);

    public ServiceAccountIdentity(string dataDirectory)
    {
        var path = System.IO.Path.Combine(dataDirectory, "service-account.json");
        Stored? stored = null;
        if (File.Exists(path))
        {
            stored = JsonSerializer.Deserialize<Stored>(File.ReadAllText(path));
        }
        if (stored == null || stored.ExternalId == Guid.Empty || string.IsNullOrEmpty(stored.Secret))
        {
            stored = new Stored(Guid.NewGuid(), $"Web.Console {Environment.MachineName}", Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)));
            Directory.CreateDirectory(dataDirectory);
            File.WriteAllText(path, JsonSerializer.Serialize(stored));
        }
        ExternalId = stored.ExternalId;
        Name = stored.Name;
        Secret = stored.Secret;
    }

    public Guid ExternalId { get; }

    public string Name { get; }

    public string Secret { get; }
}
