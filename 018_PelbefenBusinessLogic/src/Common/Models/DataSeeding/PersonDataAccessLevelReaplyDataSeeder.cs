/*
 * Runs PersonDataAccessLevelDataSeeder again only when no access level of the
 * person-with-organization type is found, so its unconditional access level inserts are not
 * repeated once one exists. That seeder makes its own commit.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class PersonDataAccessLevelReaplyDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            #region Arguments

            var accessLevels = await context.UserConditionalDataAccessLevelRepository.GetAllWithAccessLevelType(DataAccessLevelType.PersonWithOrganizationDataAccessLevel, null);

            if (!accessLevels.Any())
            {
                await new PersonDataAccessLevelDataSeeder().SeedDataAsync(context);
            }

            #endregion
        }
    }
}
