/*
 * Lists an asset's attribute display values, ordered by the DisplayOrder of their attribute
 * definitions. The rows are read untracked in one query and then turned into DTOs in memory.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
    {
        /// <summary>
        /// An asset with no attribute values yields an empty list.
        /// </summary>
        public async Task<List<AttributeDisplayValueDto>> GetAssetAttributeDisplayValues(Guid assetId)
        {
            // Ordering through the AttributeDefinition navigation makes the database join the
            // definition table. Values that share a DisplayOrder come back in no set order
            // relative to each other.
            var rows = await (from av in _context.AssetAttributeValue
                              where av.AssetId == assetId
                              orderby av.AttributeDefinition.DisplayOrder
                              select new
                              {
                                  AttributeDefinitionId = av.AttributeDefinitionId,
                                  DisplayValue = av.DisplayValue,
                                  DisplayOrder = av.AttributeDefinition.DisplayOrder,
                                  AttributeName = av.AttributeDefinition.Name
                              })
                              .AsNoTracking()
                              .ToListAsync();

            // Only DisplayValue is copied into the DTO. The order set by DisplayOrder in the query
            // is kept, because Select preserves sequence order.
            return rows.Select(x => new AttributeDisplayValueDto
            {
                Value = Convert.ToString(x.DisplayValue)
            }).ToList();
        }
    }
}
