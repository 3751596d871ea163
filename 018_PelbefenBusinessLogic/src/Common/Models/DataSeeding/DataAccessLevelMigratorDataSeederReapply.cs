/*
 * Runs the DataAccessLevelMigratorDataSeeder migration again on the same context, under its own
 * seeder type.
 */
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DataAccessLevelMigratorDataSeederReapply : IDataSeeder
{
    public Task SeedDataAsync(DAOContext context)
    {
        return new DataAccessLevelMigratorDataSeeder().SeedDataAsync(context);
    }
}
