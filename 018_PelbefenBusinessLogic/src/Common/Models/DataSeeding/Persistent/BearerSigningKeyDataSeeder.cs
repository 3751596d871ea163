using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding.Persistent
{
    /// <summary>
    /// Pilnuje, by dla każdego deploymentu istniał w LooseData jego tajny (first-party) klucz podpisu bearer tokenów
    /// oraz by była on załadowana do rejestru (<see cref="IBearerSigningKeyRegistry"/>).
    /// Jeżeli klucza brak - generowany jest losowy, zachowywany w LooseData i rejestrowany.
    /// </summary>
    public sealed class BearerSigningKeyDataSeeder : IDataSeederWithDependencies
    {
        public async Task SeedDataAsync(DAOContext context, IServiceProvider? serviceProvider = null)
        {
            var storedSecret = await context.LooseData.GetValueByKeyAsync(LooseDataOwner.BearerTokenIssuer, "BearerTokenIssuer.AppSecret");
            string secret;
            // An empty or whitespace value counts as missing, so a new secret is made and
            // overwrites it.
            if (string.IsNullOrWhiteSpace(storedSecret))
            {
                secret = BravinexCryptoService.CreateRandomToken(32);
                // Only the encrypted form is stored; the plain secret stays in memory for
                // registration.
                await context.LooseData.SetValueByKeyAsync(LooseDataOwner.BearerTokenIssuer, "BearerTokenIssuer.AppSecret", SecretCryptography.Encrypt(secret));
                // Committed before registering, so the key used to sign tokens is the one that is
                // persisted.
                await context.CommitAsync();
            }
            else
            {
                secret = SecretCryptography.Decrypt(storedSecret);
            }

            // With no provider or no registry, the secret is stored but not registered for this
            // DralaDexId.
            serviceProvider?.GetService<IBearerSigningKeyRegistry>()?.Register(context.DralaDexId, secret);
        }
    }
}
