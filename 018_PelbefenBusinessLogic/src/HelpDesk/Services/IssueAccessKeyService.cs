using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.IdentityModel.Tokens;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Shared.Cryptography;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.HelpDesk.Services
{
    public static class IssueAccessKeyService
    {
        private const string KeyPrefix = "v2-";
        private const string MacPurpose = "pelbefen:issue-access-key:v1";
        private const int MacSize = 16; // 128-bit tag

        // Token secret of legacy access keys. A token that cannot be read resolves to "issue not found".
        private const string LegacyTokenPassword = "<legacy-token-password>";
        private const string AnonymousUsername = "anonymous.user";

        /// <summary>
        /// Generates an issue access key: [0-15] issue id, [16-31] keyed MAC over (tenant, issue).
        /// </summary>
        public static string Generate(Guid tenantId, Guid issueId)
        {
            var bytes = new byte[32];
            issueId.TryWriteBytes(bytes.AsSpan(0, MacSize));
            // The MAC covers tenant and issue, so a key generated for one tenant fails in another
            // even for the same issue id.
            ComputeMac(tenantId, issueId).AsSpan(0, MacSize).CopyTo(bytes.AsSpan(MacSize));
            return KeyPrefix + Base64UrlEncoder.Encode(bytes);
        }

        /// <summary>
        /// Resolves an access key to an issue id: v2 keys via the keyed MAC, legacy tokens via the anonymous user and creation date.
        /// </summary>
        public static async Task<Guid?> ResolveIssueIdAsync(DAOContext context, Guid tenantId, string accessKey)
        {
            if (string.IsNullOrWhiteSpace(accessKey))
                return null;

            // Keys with the "v2-" prefix never reach the legacy path, so a bad v2 key cannot fall
            // back to a creation-time lookup.
            return accessKey.StartsWith(KeyPrefix, StringComparison.Ordinal)
                ? Resolve(tenantId, accessKey)
                : await ResolveLegacyAsync(context, accessKey);
        }

        private static Guid? Resolve(Guid tenantId, string accessKey)
        {
            byte[] bytes;
            try
            {
                // Malformed base64 resolves to null rather than throwing, the same result as a key
                // with a wrong MAC.
                bytes = Base64UrlEncoder.DecodeBytes(accessKey[KeyPrefix.Length..]);
            }
            catch (Exception exception) when (exception is FormatException or ArgumentException)
            {
                return null;
            }

            // Fail closed when the secret is not initialized — nothing validates then.
            if (bytes.Length != 32 || !SecretCryptography.IsInitialized)
                return null;

            // Only the first 16 bytes are the issue id; any 32-byte payload parses, so the id is
            // trusted only after the MAC check below.
            var issueId = new Guid(bytes.AsSpan(0, MacSize));
            var expectedMac = ComputeMac(tenantId, issueId);

            // Only the first 16 bytes of the MAC are kept and compared, matching the truncation in
            // Generate; the fixed-time compare keeps timing independent of where the bytes differ.
            return CryptographicOperations.FixedTimeEquals(expectedMac.AsSpan(0, MacSize), bytes.AsSpan(MacSize))
                ? issueId
                : null;
        }

        // Legacy fallback: decrypt the token to the issue creation date, resolve the anonymous user,
        // and look up the issue by creator + creation date.
        private static async Task<Guid?> ResolveLegacyAsync(DAOContext context, string accessKey)
        {
            DateTime creationTime;
            try
            {
                creationTime = IssueAccessToken.GetIssueCreationTime(accessKey, LegacyTokenPassword);
            }
            catch (Exception)
            {
                // Any failure to read the token, whatever its type, resolves to "issue not found".
                return null;
            }

            var dataQuery = new DataQuery().AddWith("DefaultUserIdentity");
            var anonymous = (await context.UserLoginRepository
                .GetAllByUsernameWithDefaultIdentityAndDomainController(AnonymousUsername, dataQuery)).Data?.FirstOrDefault();

            var anonymousPersonId = anonymous?.DefaultUserIdentity?.PersonId;
            // Without a person linked to the anonymous user's default identity, no legacy key can
            // resolve.
            if (!anonymousPersonId.HasValue)
                return null;

            return await context.IssueRepository.GetIssueIdByIssueCreationDateAsync(creationTime, anonymousPersonId.Value);
        }

        private static byte[] ComputeMac(Guid tenantId, Guid issueId) =>
            SecretCryptography.ComputeMac(MacPurpose, Encoding.UTF8.GetBytes($"{tenantId:N}:{issueId:N}"));
    }
}
