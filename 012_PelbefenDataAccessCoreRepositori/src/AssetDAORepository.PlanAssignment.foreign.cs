using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.Extensions;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
{

    private async Task<int> AssignMaintenanceCalendarPlanAsync(Guid asssetId, Guid? identityId, Guid personId)
    {
        var personFullName = await QueryGetPersonFullName(personId);
        // Bulk update straight in the database: it bypasses the change tracker, so tracked Asset
        // instances keep stale values. Returns the number of rows changed, 0 when the id matches
        // nothing.
        var assetState = await GetEntityRepository()
            .Where(x => x.Id == asssetId)
            .ExecuteUpdateAsync(x => x.SetProperty(x => x.AssetStateId, (short)AssetState.WorkInProgress)
                .SetProperty(x => x.ExpectedUsageFrom, DateTime.Now)
                .SetProperty(x => x.ExpectedUsageTo, DateTime.Now.AddMinutes(3))
                .SetProperty(x => x.ExpectedHandoverDate, DateTime.Now)
                .SetProperty(x => x.ExpectedHandoverPerson, personFullName)
                .SetProperty(x => x.ExpectedHandoverPersonId, identityId));
        return assetState;
    }
    /// <summary>
    /// Same update as the single-asset version, applied to every asset of the inventory item;
    /// returns the affected row count.
    /// </summary>
    public async Task<int> AssignLicenseInventoryPlanAsync(Guid licenseInventoryId, Guid? identityId, Guid personId)
    {
        var personFullName = await QueryGetPersonFullName(personId);
        var assetState = await GetEntityRepository()
            .Where(x => x.LicenseInventoryId == licenseInventoryId)
            .ExecuteUpdateAsync(x => x.SetProperty(x => x.AssetStateId, (short)AssetState.WorkInProgress)
                .SetProperty(x => x.ExpectedUsageFrom, DateTime.Now)
                .SetProperty(x => x.ExpectedUsageTo, DateTime.Now.AddMinutes(3))
                .SetProperty(x => x.ExpectedHandoverDate, DateTime.Now)
                .SetProperty(x => x.ExpectedHandoverPerson, personFullName)
                .SetProperty(x => x.ExpectedHandoverPersonId, identityId));

        return assetState;
    }
}
