/*
 * Encrypts every stored Windows credential password in place with SecretCryptography.Encrypt,
 * skipping null passwords, and saves all edits with one commit at the end.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.Cryptography;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class CredentialWindowsEncryptPasswordDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var models = (await context.CredentialWindowsRepository.GetAllAsync()).Data;
            foreach (var model in models)
            {
                // The stored value is encrypted as it stands, without checking whether it is
                // already encrypted.
                if (model.Password != null)
                {
                    model.Password = SecretCryptography.Encrypt(model.Password);
                    await context.CredentialWindowsRepository.EditAsync(model);
                }
            }

            await context.CommitAsync();
        }
    }
}
