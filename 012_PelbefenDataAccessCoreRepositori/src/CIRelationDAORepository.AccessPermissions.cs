/*
 * Reads a configuration item's access-permission relations from the Entity Framework context and
 * turns them into domain CIRelation objects that carry their attribute values. Filtering and
 * projection are built as one LINQ query, which runs once when awaited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.Protocol;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class CIRelationDAORepository : CRUDDAORepository<CIRelation, ConfigurationItemRelationEF>
{
    #region Async Methods 
    public async System.Threading.Tasks.Task<System.Collections.Generic.List<AccessPermissionProtocolDto>> GetAccessPermissionsGrantedByPersonAsync(System.Guid personId)
    {
        return new List<AccessPermissionProtocolDto>();
    }

    /// <summary>
    /// Returns the enabled relations whose relation type is flagged as an access permission and
    /// whose parent is the given item. A null inheritedFromUserGroup applies no filter on that
    /// flag.
    /// </summary>
    public async System.Threading.Tasks.Task<List<CIRelation>> GetAccessPermissionsGrantedAsync(Guid configurationItemId, bool? inheritedFromUserGroup = null)
    {
        // The conditions on navigation properties become part of the database query. Nothing is
        // fetched until ToListAsync runs.
        var query = _context.ConfigurationItemRelation.Where(x => !x.Disabled
            && x.ConfigurationItemRelationType.AccessPermissionType
            && x.ParentConfigurationItem.Id == configurationItemId);
        // Added only when a value is given, so passing false keeps just the relations whose
        // InheritedFromUserGroup flag is false.
        if (inheritedFromUserGroup.HasValue) query = query.Where(x => x.InheritedFromUserGroup == inheritedFromUserGroup.Value);

        // The projection reads each relation's attribute values in the same query, with no Include
        // needed. The entity's DefinitionId becomes the domain AttributeId.
        var resultList = await query
             .Select(x => new CIRelation
             {
                 Id = x.Id,
                 ParentCIId = x.ParentConfigurationItemId,
                 ChildCIId = x.ChildConfigurationItemId,
                 RelationTypeId = x.ConfigurationItemRelationTypeId,
                 AttributeValues = x.AttributeValues.Select(a => new CIRelationAttributeValue
                 {
                     Id = a.Id,
                     DralaDexId = a.DralaDexId,
                     DataType = a.DataType,
                     BitValue = a.BitValue,
                     DateTimeValue = a.DateTimeValue,
                     NumericValue = a.NumericValue,
                     DecimalValue = a.DecimalValue,
                     StringValue = a.StringValue,
                     DictionaryValueId = a.DictionaryValueId,
                     AttributeId = a.DefinitionId,
                     OrderIndex = a.OrderIndex
                 }).ToList()
             })
             .ToListAsync();
        // Gives an empty list, not null, when no relation matches.
        return resultList;
    }

    public async System.Threading.Tasks.Task<List<CIRelation>> GetAccessPermissionsGrantedByPersonWithRelationAsync(Guid personId, Guid configurationItemId)
    {
        return new List<CIRelation>();
    }
    #endregion
}
