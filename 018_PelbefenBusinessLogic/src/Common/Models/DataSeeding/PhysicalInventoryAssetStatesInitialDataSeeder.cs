/*
 * Creates the two system asset states Damaged and Incomplete, each with names in three languages
 * and its system code, and saves both with one commit.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.PhysicalInventory;
using Pelbefen.Shared.AssetManagement;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class PhysicalInventoryAssetStatesInitialDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // CreateSystem takes the DralaDexId, three localized names in the same language order
            // for both states, and the matching SystemPhysicalInventoryAssetStateCode.
            var damaged = PhysicalInventoryAssetState.CreateSystem(context.DralaDexId, "Damaged", "Uszkodzony", "Beschädigt", SystemPhysicalInventoryAssetStateCode.Damaged);
            var incomplete = PhysicalInventoryAssetState.CreateSystem(context.DralaDexId, "Incomplete", "Niekompletny", "Unvollständig", SystemPhysicalInventoryAssetStateCode.Incomplete);

            await context.PhysicalInventoryAssetStateRepository.AddAsync(damaged);
            await context.PhysicalInventoryAssetStateRepository.AddAsync(incomplete);
            await context.CommitAsync();
        }
    }
}
