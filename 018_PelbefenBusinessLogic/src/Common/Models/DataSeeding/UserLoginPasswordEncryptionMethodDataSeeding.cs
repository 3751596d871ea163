/*
 * Marks logins as MD5 when the StoreUserPasswordAsMd5 setting reads true. It selects logins that
 * have a non-blank hash but a blank salt; for any other setting value no login is edited and
 * nothing is committed.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class UserLoginPasswordEncryptionMethodDataSeeding : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var storeUserPasswordAsMd5 = await context.Configuration.GetValueByKey(ConfigurationKey.StoreUserPasswordAsMd5, false.ToString());
            // The setting defaults to "False" when missing, and both sides are lowercased, so
            // "TRUE" and "True" also match.
            if (storeUserPasswordAsMd5.ToLower() == true.ToString().ToLower())
            {
                var users = (await context.UserLoginRepository.GetAllAsync()).Data
                    .Where(x => string.IsNullOrWhiteSpace(x.PasswordSalt) && !string.IsNullOrWhiteSpace(x.PasswordHash))
                    .ToList();
                foreach (var user in users)
                {
                    user.PasswordEncryptionMethod = PasswordEncryptionMethod.MD5;
                    await context.UserLoginRepository.EditAsync(user);
                }
                await context.CommitAsync();
            }
        }
    }
}
