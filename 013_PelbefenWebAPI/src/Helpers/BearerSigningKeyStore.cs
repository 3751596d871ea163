/*
 * Holds one symmetric bearer signing key per GUID in a concurrent map. Register fills the map and
 * the lookup methods read from it. The service-account key is the entry with the lowest GUID.
 */
using Microsoft.IdentityModel.Tokens;
using Pelbefen.BusinessLogic.Common.Services;
using System.Collections.Concurrent;
using System.Text;

namespace Pelbefen.Web.API.Helpers
{

    public sealed class BearerSigningKeyStore : IBearerSigningKeyRegistry
    {
        private readonly ConcurrentDictionary<Guid, SymmetricSecurityKey> signingKeys = new();

        public void Register(Guid dralaDexId, string secret)
        {
            // Rejects a null, empty or whitespace-only secret before any key is stored.
            ArgumentException.ThrowIfNullOrWhiteSpace(secret);
            // Registering an existing id replaces its key. The secret is converted with ASCII
            // encoding, so any non-ASCII character becomes a '?' byte.
            this.signingKeys[dralaDexId] = new SymmetricSecurityKey(Encoding.ASCII.GetBytes(secret))
            {
                KeyId = dralaDexId.ToString("D")
            };
        }

        public SymmetricSecurityKey GetSigningKey(Guid dralaDexId)
        {
            return this.signingKeys.TryGetValue(dralaDexId, out SymmetricSecurityKey? signingKey)
                ? signingKey
                : throw new InvalidOperationException($"The bearer signing key for horizon '{dralaDexId}' has not been initialized.");
        }

        public bool TryGetSigningKey(Guid dralaDexId, out SymmetricSecurityKey signingKey)
        {
            return this.signingKeys.TryGetValue(dralaDexId, out signingKey);
        }

        public SymmetricSecurityKey GetServiceAccountSigningKey()
        {
            // Ordering by GUID gives the same result on every call, whatever the insertion order.
            // An empty store throws.
            return this.signingKeys
                   .OrderBy(x => x.Key)
                   .Select(x => x.Value)
                   .FirstOrDefault()
               ?? throw new InvalidOperationException("No bearer signing key has been initialized.");
        }
    }
}
