/*
 * Makes sure a signing key pair for agent registration is stored in loose data under the
 * AgentRegistrationCryptography owner. If both keys are present, ValidateKeyPair checks them and
 * they are left unchanged. If neither is present, BravinexCryptoService generates a new pair,
 * which is checked, stored and committed. If exactly one is present, seeding stops with an
 * exception.
 */
using System.Security.Cryptography;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AgentRegistrationCryptographyKeysDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            string? publicKey = await context.LooseData.GetValueByKeyAsync(LooseDataOwner.AgentRegistrationCryptography, "AgentRegistration.Cryptography.PublicKey");
            string? privateKey = await context.LooseData.GetValueByKeyAsync(LooseDataOwner.AgentRegistrationCryptography, "AgentRegistration.Cryptography.PrivateKey");

            if (!string.IsNullOrWhiteSpace(publicKey) && !string.IsNullOrWhiteSpace(privateKey))
            {
                ValidateKeyPair(publicKey, privateKey);
                return;
            }

            // This point is reached with exactly one key non-blank, and whitespace-only counts as
            // blank; throwing here keeps the existing key and never overwrites it with a new pair.
            if (!string.IsNullOrWhiteSpace(publicKey) || !string.IsNullOrWhiteSpace(privateKey))
            {
                throw new InvalidOperationException("The agent registration signing key pair is incomplete. The existing key must not be replaced automatically.");
            }

            (publicKey, privateKey) = BravinexCryptoService.GenerateSigningKeyPair();
            ValidateKeyPair(publicKey, privateKey);

            await context.LooseData.SetValueByKeyAsync(LooseDataOwner.AgentRegistrationCryptography, "AgentRegistration.Cryptography.PublicKey", publicKey);
            await context.LooseData.SetValueByKeyAsync(LooseDataOwner.AgentRegistrationCryptography, "AgentRegistration.Cryptography.PrivateKey", privateKey);
            await context.CommitAsync();
        }

        /// <summary>
        /// Round-trips a fixed probe text by signing it with the private key and verifying the
        /// signature with the public key. It throws CryptographicException when verification fails,
        /// for stored and new keys alike.
        /// </summary>
        private static void ValidateKeyPair(string publicKey, string privateKey)
        {
            string probe = "Pelbefen agent registration key validation";
            string probeSignature = BravinexCryptoService.SignRegistrationChallenge(probe, privateKey);

            if (!BravinexCryptoService.VerifyRegistrationChallenge(probe, probeSignature, publicKey))
            {
                throw new CryptographicException("The generated agent registration signing key pair is not compatible with BravinexCryptoService.");
            }
        }
    }
}
