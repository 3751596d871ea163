/*
 * Forces the Enable2FactorAuthenticationUsers configuration key to "False". Each key in the
 * dictionary is looked up and then either edited or created, and everything is saved in one commit
 * at the end.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Configurations;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class Enable2FactorAuthenticationUsersDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // false.ToString() gives "False", so that exact string is stored.
            var configsToSeed = new Dictionary<string, string>
            {
                ["Enable2FactorAuthenticationUsers"] = false.ToString(),
            };

            foreach (var (key, value) in configsToSeed)
            {
                var existing = await context.Configuration.GetByKey(key);
                // The null-conditional check treats a null Data the same as an empty one, so both
                // lead to an insert.
                if (existing.Data?.Any() == true)
                {
                    // Only the first matching entry is overwritten. Any value already set,
                    // including "True", is replaced with "False".
                    existing.Data[0].Value = value;
                    await context.Configuration.EditAsync(existing.Data[0]);
                }
                else
                {
                    var newConfig = new Configuration
                    {
                        Key = key,
                        Value = value,
                    };
                    await context.Configuration.AddAsync(newConfig);
                }
            }
            // One commit covers every key in the loop.
            await context.CommitAsync();
        }
    }
}
