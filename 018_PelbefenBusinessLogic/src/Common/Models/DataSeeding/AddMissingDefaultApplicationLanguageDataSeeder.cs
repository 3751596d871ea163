/*
 * Adds the default application language setting when no configuration row has that key. The value
 * is taken from the context's current user language, stored as its numeric enum value in text.
 * Nothing happens if the key already exists.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Shared;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AddMissingDefaultApplicationLanguageDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // This existence check makes the seeder safe to rerun without creating duplicate keys.
            bool exists = await context.Configuration.ExistsByKey(ConfigurationKey.LocalizationApplicationDefaultLanguage);
            if(!exists)
            {
                // The new row is stamped with the context's DralaDexId and a fresh Guid.
                await context.Configuration.AddAsync(new Configuration()
                {
                    Key = ConfigurationKey.LocalizationApplicationDefaultLanguage,
                    Value = ((int)context.UserLanguage).ToString(),
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                });

                // The commit happens only inside the branch, so a run that finds the key writes
                // nothing.
                await context.CommitAsync();
            }
        }
    }
}
