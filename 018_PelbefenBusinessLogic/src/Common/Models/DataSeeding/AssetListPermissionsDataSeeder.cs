using Pelbefen.BusinessLogic.Common.Constants;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Entities.Enums;
using Pelbefen.DataAccess.Entities.Models.Permissions;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds the asset inventory list filter permissions under permission 606 and then grants them to
/// the admin role.
/// </summary>
public class AssetListPermissionsDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // If no permission has code 606, parentId is null and the first parentId.Value throws
        // InvalidOperationException before anything is added.
        Guid? parentId = await context.Permissions.GetPermissionIdByCode(606);

        // Each child permission is keyed by its enum value and named by its enum member name, so
        // renaming a member changes the stored name.
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListCountryCode, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListContinentCode, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListAircraftSeatsCountMin, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListAircraftSeatsCountMax, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListAircraftAge, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListLifeCycleStatusId, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListManufacturerId, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListAircraftTypeId, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListAircraftSerial, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListAircraftMSN, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListAircraftLineNumber, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListAircraftInitialEngineType, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListDateFrameConstruction, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListDateFrameDelivery, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListDateFrameFinalAssembly, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListOperatorId, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListRegistry, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListRegistrationStateCode, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListEngineId, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListEnginesCountMin, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListEnginesCountMax, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListEngineAge, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListEngSerialMin, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListEngSerialMax, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListEngTotalCyclesMin, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListEngTotalCyclesMax, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListEngTotalCyclesSpanMin, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListEngTotalCyclesSpanMax, parentId.Value, context));
        // This list and the admin grant list below must hold the same codes; a code added here but
        // not there is created yet not granted to the admin role.
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AssetInvetoryListEngTotalHoursMin, parentId.Value, context));

        // The commit must come before the role grant so the new permissions exist in the store
        // when the grant runs.
        await context.CommitAsync();
        // The codes are passed as ints, matching the int code each permission was created with.
        await MissingRolePermissionsService.AddForAdminRole(context, new List<int>()
        {
            (int)PermissionCode.AssetInvetoryListCountryCode,
            (int)PermissionCode.AssetInvetoryListContinentCode,
            (int)PermissionCode.AssetInvetoryListAircraftSeatsCountMin,
            (int)PermissionCode.AssetInvetoryListAircraftSeatsCountMax,
            (int)PermissionCode.AssetInvetoryListAircraftAge,
            (int)PermissionCode.AssetInvetoryListLifeCycleStatusId,
            (int)PermissionCode.AssetInvetoryListManufacturerId,
            (int)PermissionCode.AssetInvetoryListAircraftTypeId,
            (int)PermissionCode.AssetInvetoryListAircraftSerial,
            (int)PermissionCode.AssetInvetoryListAircraftMSN,
            (int)PermissionCode.AssetInvetoryListAircraftLineNumber,
            (int)PermissionCode.AssetInvetoryListAircraftInitialEngineType,
            (int)PermissionCode.AssetInvetoryListDateFrameConstruction,
            (int)PermissionCode.AssetInvetoryListDateFrameDelivery,
            (int)PermissionCode.AssetInvetoryListDateFrameFinalAssembly,
            (int)PermissionCode.AssetInvetoryListOperatorId,
            (int)PermissionCode.AssetInvetoryListRegistry,
            (int)PermissionCode.AssetInvetoryListRegistrationStateCode,
            (int)PermissionCode.AssetInvetoryListEngineId,
            (int)PermissionCode.AssetInvetoryListEnginesCountMin,
            (int)PermissionCode.AssetInvetoryListEnginesCountMax,
            (int)PermissionCode.AssetInvetoryListEngineAge,
            (int)PermissionCode.AssetInvetoryListEngSerialMin,
            (int)PermissionCode.AssetInvetoryListEngSerialMax,
            (int)PermissionCode.AssetInvetoryListEngTotalCyclesMin,
            (int)PermissionCode.AssetInvetoryListEngTotalCyclesMax,
            (int)PermissionCode.AssetInvetoryListEngTotalCyclesSpanMin,
            (int)PermissionCode.AssetInvetoryListEngTotalCyclesSpanMax,
            (int)PermissionCode.AssetInvetoryListEngTotalHoursMin
        });
    }

    /// <summary>
    /// Builds a child permission of parentId under the context's DralaDexId; the caller adds
    /// it to the context and commits.
    /// </summary>
    private static Permission MakeNewPermission(PermissionCode code, Guid parentId, DAOContext context)
    {
        // The code is cast to int for the stored code, and ToString gives the member name, for
        // example AssetInvetoryListAircraftAge.
        return new Permission((int)code, code.ToString(), context.DralaDexId, null)
        {
            ParentId = parentId
        };
    }
}
