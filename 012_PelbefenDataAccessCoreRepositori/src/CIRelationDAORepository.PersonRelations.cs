/*
 * Fetches the relations whose parent configuration item belongs to a given person, together with
 * each relation's attribute values. A query on the shared _context filters and projects the rows
 * in the database. After they are materialized, each row is mapped in memory to a domain
 * CIRelation.
 */
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Shared;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using Pelbefen.Web.DTO.CMDB.CIRelation.Queries;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class CIRelationDAORepository : CRUDDAORepository<Domain.Entities.CMDB.Relations.CIRelation, ConfigurationItemRelationEF>
{

    /// <summary>
    /// Keeps only relations that are not disabled, whose relation type has AccessPermissionType
    /// set, and whose parent item's PersonId equals personId. If nothing matches, the result is an
    /// empty list, not null.
    /// </summary>
    public async Task<List<CIRelation>> GetCIRelationListByPersonIdAsync(Guid personId)
    {

        // The anonymous projection is translated by the query provider and runs up to ToListAsync.
        // The trailing Select then builds CIRelation objects on the already-loaded rows, reusing
        // each row's attribute list as is.
        return (await (from t in _context.ConfigurationItemRelation
                                   .Where(x => !x.Disabled && x.ConfigurationItemRelationType.AccessPermissionType
        && x.ParentConfigurationItem.PersonId.HasValue && x.ParentConfigurationItem.PersonId == personId)
                       select new { 
                           // Attribute values are sorted by OrderIndex before mapping, so values
                           // stored with indexes 2, 0, 1 come back in the order 0, 1, 2.
                           Id = (Guid)t.Id,
                           ParentCIId = t.ParentConfigurationItemId,
                           ChildCIId = t.ChildConfigurationItemId,
                           RelationTypeId = t.ConfigurationItemRelationTypeId,
                           AttributeValues = t.AttributeValues
                           .OrderBy(x => x.OrderIndex)
                           .Select(a => new CIRelationAttributeValue
                           {
                               Id = (Guid)a.Id,
                               DralaDexId = (Guid)a.DralaDexId,
                               DataType = (AttributeDataType)a.DataType,
                               BitValue = a.BitValue,
                               DateTimeValue = a.DateTimeValue,
                               NumericValue = a.NumericValue,
                               DecimalValue = a.DecimalValue,
                               StringValue = a.StringValue,
                               DictionaryValueId = a.DictionaryValueId,
                               AttributeId = a.DefinitionId,
                               OrderIndex = a.OrderIndex,
                           }).ToList()
                       })
                           .ToListAsync())
                           .Select(t => new CIRelation {
                           Id = (Guid)t.Id,
                           ParentCIId = t.ParentCIId,
                           ChildCIId = t.ChildCIId,
                           RelationTypeId = t.RelationTypeId,
                           AttributeValues = t.AttributeValues})
                           .ToList();

    }
}
