/*
 * Resets the stored UI view configuration of the VMHost and VirtualMachine CI types to their base
 * view data. Each type id is first looked up by its system type code.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.UserConfiguration;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;

public class UIConfigurationResetVMHostCIViewDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // VMHost
        var vmHostId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.VMHost);
        var virtualMachineId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.VirtualMachine);

        // A null id means that CI type was not found, so only its reset is skipped and the other
        // type is still handled.
        if (vmHostId != null)
            await context.UIViewDefinition.ResetUIConfigurationValue(vmHostId.Value, BaseUIViewData.UIViewConfigurationCIType_VMHost);
        
        if (virtualMachineId != null)
            await context.UIViewDefinition.ResetUIConfigurationValue(virtualMachineId.Value, BaseUIViewData.UIViewConfigurationCIType_VirtualMachine);
   }

}
