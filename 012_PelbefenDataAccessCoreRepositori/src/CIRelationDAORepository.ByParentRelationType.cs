/*
 * Adds to the CI relation repository a query that loads enabled relations of one relation type
 * whose child configuration item has a given CI type. Each matching database row is projected into
 * a domain CIRelation together with its attribute values.
 */
using System.Linq.Expressions;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Web.DTO.CMDB.CIRelation;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class CIRelationDAORepository : CRUDDAORepository<CIRelation, ConfigurationItemRelationEF>
    {
        /// <summary>
        /// Returns all enabled relations of a specific relation type whose child configuration item is of a given type.
        /// The parent CI can be of any type.
        /// </summary>
        public async Task<List<CIRelation>> GetConfigurationItemsByParentRelationType(Guid ciType, Guid relationTypeId)
        {

            // The filter combines three conditions: the relation is not disabled, its child item's
            // CITypeId equals ciType, and its relation type equals relationTypeId. Each match
            // becomes a new CIRelation, with every attribute value wrapped in a
            // CIRelationAttributeValue.
            var result = await _context.ConfigurationItemRelation
                .Include(x => x.AttributeValues)
                .Where(x => !x.Disabled && x.ChildConfigurationItem.CITypeId == ciType && x.ConfigurationItemRelationTypeId == relationTypeId)
                .Select(x => new CIRelation()
                {
                    Id = x.Id,
                    ParentCIId = x.ParentConfigurationItemId,
                    ChildCIId = x.ChildConfigurationItemId,
                    RelationTypeId = x.ConfigurationItemRelationTypeId,
                    AttributeValues = x.AttributeValues.Select(av => new CIRelationAttributeValue(av)).ToList(),
                    CreatedDate = x.CreatedDate,
                    CreatedBy = x.CreatedBy,
                    CreatedByUserId = x.CreatedByUserId
                })
                .ToListAsync();

            // ToListAsync yields an empty list, not null, when no relation matches.
            return result;
        }
    }
}
