/*
 * Gives data access for asset CI type form attributes on top of the shared CRUD base, which pairs
 * domain objects with their EF entities through AutoMapper. Each query method filters the
 * AssetCITypeFormAttribute set, then passes it with the caller's DataQuery to the base
 * GetAllAsync.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class AssetCITypeFormAttributeDAORepository : CRUDDAORepository<AssetCITypeFormAttribute, AssetCITypeFormAttributeEF>
    {
        public AssetCITypeFormAttributeDAORepository(EntityContext context, IMapper mapper)
            : base(context, mapper) { }
        /// <summary>
        /// Supplies the base class with the EF set it works against.
        /// </summary>
        protected override DbSet<AssetCITypeFormAttributeEF> GetEntityRepository()
        {
            return _context.AssetCITypeFormAttribute;
        }

        public Task<DataAccessResult<AssetCITypeFormAttribute>> GetAllForCITypeAsync(Guid id, DataQuery dataQuery)
        {
            return GetAllAsync(_context.AssetCITypeFormAttribute.Where(x => x.AssetCITypeId == id), dataQuery);
        }

        /// <summary>
        /// Matches through the related Attribute's SystemAttributeCode, with no CI type filter, so
        /// results can span several CI types.
        /// </summary>
        public Task<DataAccessResult<AssetCITypeFormAttribute>> GetBySystemCodeAsync(Guid systemCode, DataQuery dataQuery)
        {
            return GetAllAsync(_context.AssetCITypeFormAttribute.Where(x => x.Attribute.SystemAttributeCode == systemCode), dataQuery);
        }
    }
}
