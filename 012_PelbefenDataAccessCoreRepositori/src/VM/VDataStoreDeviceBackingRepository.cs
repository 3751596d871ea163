/*
 * Finds device backing records within one data store by UUID, either returning the first mapped
 * match or only testing existence; both compare the UUID case-insensitively by upper-casing both
 * sides.
 */
using AutoMapper;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Virtualization;
using Pelbefen.Domain.Entities.CMDB.VM;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories.VM;

public class VDataStoreDeviceBackingRepository(EntityContext context, IMapper mapper)
    : CRUDDAORepository<VDataStoreDeviceBacking, VDataStoreDeviceBackingEF>(context, mapper)
{
    protected override DbSet<VDataStoreDeviceBackingEF> GetEntityRepository() => _context.VDataStoreDeviceBacking;

    public async Task<VDataStoreDeviceBacking?> GetAsyncByDataStoreUuid(Guid dataStoreId, string uuid)
    {
        var query = GetEntityRepository().Where(x => x.VDataStoreId == dataStoreId && x.Uuid.ToUpper() == uuid.ToUpper());
        // The filtered query goes through the inherited GetAllAsync with a new DataQuery, and only
        // the first mapped result is kept, or null when none match.
        return (await GetAllAsync(query, new DataQuery())).Data.FirstOrDefault();
    }

    public async Task<bool> ExistsByDataStoreUuid(Guid dataStoreId, string uuid)
    {
        return await GetEntityRepository().AnyAsync(x => x.VDataStoreId == dataStoreId && x.Uuid.ToUpper() == uuid.ToUpper());
    }
}
