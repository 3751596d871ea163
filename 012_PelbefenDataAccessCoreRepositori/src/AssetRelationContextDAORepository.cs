/*
 * Loads asset relation context records through the shared CRUD base class, which gets the
 * context's AssetRelationContext set from the override below, and adds a lookup by system code.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;

public class AssetRelationContextDAORepository
    : CRUDDAORepository<AssetRelationContext, AssetRelationContextEF>
{
    public AssetRelationContextDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override DbSet<AssetRelationContextEF> GetEntityRepository()
    {
        return _context.AssetRelationContext;
    }

    public Task<DataAccessResult<AssetRelationContext>> GetBySystemCodeAsync(Guid systemCode)
    {
        // Take(1) caps the query at one row, so the result holds one match or none when the code
        // is unknown; a new DataQuery is passed, so no caller options apply.
        return GetAllAsync(GetEntityRepository().Where(x => x.SystemCode == systemCode).Take(1), new DataQuery());
    }
}
