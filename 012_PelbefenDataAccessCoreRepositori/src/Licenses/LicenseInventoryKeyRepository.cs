/*
 * Connects LicenseInventoryKey domain objects to their LicenseInventoryKeyEF rows by passing the
 * EntityContext and AutoMapper mapper to CRUDDAORepository and naming which DbSet it uses.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Licenses;
using Pelbefen.Domain.Entities.Licenses;
namespace Pelbefen.DataAccess.Core.Repositories.Licenses;

public class LicenseInventoryKeyRepository : CRUDDAORepository<LicenseInventoryKey, LicenseInventoryKeyEF>
{
    public LicenseInventoryKeyRepository(EntityContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    protected override DbSet<LicenseInventoryKeyEF> GetEntityRepository()
    {
        // Returns the context's own set, so rows come from the injected context.
        return _context.LicenseInventoryKey;
    }
}
