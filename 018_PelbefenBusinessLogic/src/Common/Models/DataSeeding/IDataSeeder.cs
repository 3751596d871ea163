/*
 * Contract for seeding data asynchronously into a given DAOContext.
 */
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public interface IDataSeeder
{
    public Task SeedDataAsync(DAOContext context);
}
