/*
 * Runs SetIsEntireNetwork on the network definition repository as a seeding step, with no other
 * logic.
 */
using Pelbefen.DataAccess.Core.Context;
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class NetworkDefinitionIsEntireNetworkUpdateDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            await context.NetworkDefinitionRepository.SetIsEntireNetwork();
        }
    }
}
