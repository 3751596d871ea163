/*
 * Repository for asset attribute values, stored as AttributeValueEF rows whose parent is an asset.
 * It adds a query for the values of one asset.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Specifications;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class AssetAttributeValueDAORepository : CRUDDAORepository<AssetAttributeValue, AttributeValueEF<AssetEF>>
    {
        public AssetAttributeValueDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<AttributeValueEF<AssetEF>> GetEntityRepository()
        {
            return _context.AssetAttributeValue;
        }

        /// <summary>
        /// The rows are first restricted to those whose ParentId is the given asset id. The base
        /// GetAllAsync then applies the caller's DataQuery within that asset only.
        /// </summary>
        public Task<DataAccessResult<AssetAttributeValue>> GetAllForAssetAsync(Guid id, DataQuery dataQuery)
        {
            return GetAllAsync(_context.AssetAttributeValue.Where(x => x.ParentId == id), dataQuery);
        }
    }
}
