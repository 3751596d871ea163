/*
 * Runs IssueCategoryTranslationsDataSeeder a second time as a separate seeder; only categories
 * whose FullPathName is still null get one.
 */
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Runs IssueCategoryTranslationsDataSeeder once more.
/// </summary>
public class IssueCategoryTranslationsDataSeederReapply : IDataSeeder
{
    public Task SeedDataAsync(DAOContext context)
    {
        return new IssueCategoryTranslationsDataSeeder().SeedDataAsync(context);
    }
}
