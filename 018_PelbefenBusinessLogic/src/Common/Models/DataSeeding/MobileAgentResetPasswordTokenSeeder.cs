/*
 * Adds a MobileAgentResetPasswordToken configuration entry holding a fresh GUID string, but only
 * when that key is absent.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class MobileAgentResetPasswordTokenSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            if (!await context.Configuration.ExistsByKey(ConfigurationKey.MobileAgentResetPasswordToken))
            {
                Configuration mobileConfToken = new Configuration() { Key = ConfigurationKey.MobileAgentResetPasswordToken, Value = Guid.NewGuid().ToString() };
                await context.Configuration.AddAsync(mobileConfToken);
                // The commit sits inside the branch, so a run that finds the key already present
                // writes nothing and keeps the stored token.
                await context.CommitAsync();
            }
        }
    }
}
