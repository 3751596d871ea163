/*
 * Turns on remote connection for the workstation asset CI type, found by its system type code, and
 * commits; if no such type is found, nothing is edited or committed.
 */
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AssignWorkStationIsRemoteConnectionPossibleDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Only the first type returned for that code is changed.
        var assetCIType = (await context.AssetCITypesRepository.GetBySystemTypeCodeAsync(SystemAssetCITypeCode.Workstation)).Data.FirstOrDefault();

        if (assetCIType != null)
        {
            assetCIType.IsRemoteConnectionPossible = true;
            await context.AssetCITypesRepository.EditAsync(assetCIType);

            await context.CommitAsync();
        }
    }
}
