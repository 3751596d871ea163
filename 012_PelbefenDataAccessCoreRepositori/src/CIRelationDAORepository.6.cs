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

/// <summary>
/// Repository for relations between configuration items. It reads `_context` and maps relation rows
/// to `CIRelation` and `CIRelationGridInlineDto`. Every query here drops disabled relations and
/// relation types whose `AccessPermissionType` is false.
/// </summary>
public partial class CIRelationDAORepository : CRUDDAORepository<Domain.Entities.CMDB.Relations.CIRelation, ConfigurationItemRelationEF>
{

    /// <summary>
    /// Relations whose parent item belongs to `personId`, without paging. Unlike the grid, a
    /// relation owned only on the child side is not returned.
    /// </summary>
    public async Task<List<CIRelation>> GetCIRelationListByPersonIdAsync(Guid personId)
    {

        // The `HasValue` check keeps items with no owner out even before the equality test. The
        // query materialises first, then maps into `CIRelation` in memory.
        return (await (from t in _context.ConfigurationItemRelation
                                   .Where(x => !x.Disabled && x.ConfigurationItemRelationType.AccessPermissionType
        && x.ParentConfigurationItem.PersonId.HasValue && x.ParentConfigurationItem.PersonId == personId)
                       select new { 
                           // Names, icons and type flags are not loaded, so those members stay at
                           // their defaults in the result.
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


    /// <summary>
    /// Relations of one type leaving every item of type `ciType` that belongs to `personId`.
    /// </summary>
    public async Task<List<CIRelation>> GetCIRelationListByObjectIdAsync(Guid personId, Guid ciType, Guid relationTypeId)
    {

        // Group join with `DefaultIfEmpty`, so each matching item produces at least one row even
        // when it has no relation of that type. Items with several relations produce one row per
        // relation.
        return (await (from ci in _context.ConfigurationItem.AsNoTracking()

                       join t in _context.ConfigurationItemRelation.AsNoTracking()
                                     .Where(x => !x.Disabled && x.ConfigurationItemRelationType.AccessPermissionType
                         && x.ConfigurationItemRelationTypeId == relationTypeId)
                           on ci.Id equals t.ParentConfigurationItemId into relations
                       where ci.PersonId == personId && ci.ConfigurationItemTypeId == ciType
                       from t in relations.DefaultIfEmpty()
                       
                       select new
                       {
                           // Only ids and attribute values are loaded. Names and type flags stay
                           // at their defaults on the returned `CIRelation`.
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
                           .Select(t => new CIRelation
                           {
                               Id = (Guid)t.Id,
                               ParentCIId = t.ParentCIId,
                               ChildCIId = t.ChildCIId,
                               RelationTypeId = t.RelationTypeId,
                               AttributeValues = t.AttributeValues
                           })
                           .ToList();

    }
}
