/*
 * Seeds the default password policy for user login into the configuration store, one key-value row
 * per rule. Each key is looked up first and added only when absent, so running the seeder again
 * leaves existing values untouched, including ones changed later. All values are stored as
 * strings: a minimum length of 12, a maximum of 128, at least one of each character class, and the
 * popular-password search turned off. Every pending add is saved by the single commit at the end.
 */
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class UserLoginPasswordPolicyConfigurationDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        if (!await context.Configuration.ExistsByKey(ConfigurationKey.UserLogin_PasswordPolicy_MinPasswordLength))
            await context.Configuration.AddAsync(new Configuration { Key = ConfigurationKey.UserLogin_PasswordPolicy_MinPasswordLength, Value = "12" });
        if (!await context.Configuration.ExistsByKey(ConfigurationKey.UserLogin_PasswordPolicy_MaxPasswordLength))
            await context.Configuration.AddAsync(new Configuration { Key = ConfigurationKey.UserLogin_PasswordPolicy_MaxPasswordLength, Value = "128" });
        if (!await context.Configuration.ExistsByKey(ConfigurationKey.UserLogin_PasswordPolicy_MinUpperCase))
            await context.Configuration.AddAsync(new Configuration { Key = ConfigurationKey.UserLogin_PasswordPolicy_MinUpperCase, Value = "1" });
        if (!await context.Configuration.ExistsByKey(ConfigurationKey.UserLogin_PasswordPolicy_MinLowerCase))
            await context.Configuration.AddAsync(new Configuration { Key = ConfigurationKey.UserLogin_PasswordPolicy_MinLowerCase, Value = "1" });
        if (!await context.Configuration.ExistsByKey(ConfigurationKey.UserLogin_PasswordPolicy_MinNumeric))
            await context.Configuration.AddAsync(new Configuration { Key = ConfigurationKey.UserLogin_PasswordPolicy_MinNumeric, Value = "1" });
        if (!await context.Configuration.ExistsByKey(ConfigurationKey.UserLogin_PasswordPolicy_MinSymbols))
            await context.Configuration.AddAsync(new Configuration { Key = ConfigurationKey.UserLogin_PasswordPolicy_MinSymbols, Value = "1" });
        if (!await context.Configuration.ExistsByKey(ConfigurationKey.UserLogin_PasswordPolicy_MinLetters))
            await context.Configuration.AddAsync(new Configuration { Key = ConfigurationKey.UserLogin_PasswordPolicy_MinLetters, Value = "1" });
        // false.ToString() yields "False" with a capital F, and that exact text is what gets
        // stored.
        if (!await context.Configuration.ExistsByKey(ConfigurationKey.UserLogin_PasswordPolicy_SearchInTopPopularPasswords))
            await context.Configuration.AddAsync(new Configuration { Key = ConfigurationKey.UserLogin_PasswordPolicy_SearchInTopPopularPasswords, Value = false.ToString() });

        // Nothing added above is saved until this commit. A run that stops before it leaves the
        // store without the new keys, and the existence checks let a later run add them again.
        await context.CommitAsync();
    }
}
