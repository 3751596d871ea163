/*
 * For each liquidated or archived asset that has a configuration item, copies the asset's
 * archiving and liquidation user and date onto that item. Assets without a linked item are
 * skipped.
 */
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class ArchiveAndLiquidateCIForArchivedAndLiquidatedAssetDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            List<Guid> ids = await context.AssetRepository.GetAllLiquidateOrArchivedIdsAsync();
            foreach (var id in ids)
            {
                var ciId = await context.ConfigurationItemRepository.GetConfigurationItemIdByAssetId(id);
                if (ciId != null)
                {
                    // Makes one extra no-tracking read per matched asset.
                    var assetRes = await context.AssetRepository.GetAsNoTrackingAsync(id);
                    var asset = assetRes.Data.FirstOrDefault();
                    await context.ConfigurationItemRepository.EditCIArchivedLiquidated(ciId.Value, asset!.ArchivingById, asset!.ArchivingDate, asset!.LiquidatedById, asset!.LiquidatedDate);
                }
            }

        }
    }
}
