/*
 * Seeds nothing: SeedDataAsync has an empty body and completes without touching the context.
 */
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AssetManagementEventDefinitionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
        }
    }
}
