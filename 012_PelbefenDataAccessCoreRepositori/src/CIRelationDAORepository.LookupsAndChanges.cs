/*
 * Reads and updates configuration-item relation rows through the EF context. Lookups by relation
 * id return one column each, list queries return parent or child ids filtered by relation type and
 * disabled state, and GetAllForGridAsync projects filtered relations into grid DTOs. Relation-type
 * and CI-type names come from the localized entry whose LanguageCode equals the context's
 * UserLanguage. DisableAsync and RemoveAsync load the tracked entity, stamp who and when, then
 * call SaveChangesAsync. GetAsync and GetAllForGridAsync build their queries here and hand them,
 * with the DataQuery, to the base repository.
 */
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using Pelbefen.Web.DTO.CMDB.CIRelation.Queries;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class CIRelationDAORepository : CRUDDAORepository<CIRelation, ConfigurationItemRelationEF>
{


    /// <summary>
    /// Only enabled relations match. The parent, child and type must all match in the given
    /// direction, so a relation stored with parent and child swapped is not found.
    /// </summary>
    public async Task<Guid?> GetCIRelationId(Guid childId, Guid parentId, Guid relationTypeId)
    {

        Guid Id = await _context.ConfigurationItemRelation
            .Where(x => !x.Disabled && x.ConfigurationItemRelationTypeId == relationTypeId && x.ChildConfigurationItemId == childId && x.ParentConfigurationItemId == parentId)
            .Select(x => x.Id)
            .FirstOrDefaultAsync();

        // FirstOrDefaultAsync yields Guid.Empty when no row matches, and that is turned into null
        // here. A row whose own Id were Guid.Empty would also come back as null.
        if (Id == default)
        {
            return null;
        }

        return Id;
    }

    /// <summary>
    /// Disabled relations are not filtered out. An unknown id gives Guid.Empty rather than null,
    /// and the same holds for GetChildCIId and GetParentCIId.
    /// </summary>
    public async Task<Guid> GetCIRelationTypeId(Guid id)
    {
        return await _context.ConfigurationItemRelation
            .Where(x => x.Id == id)
            .Select(x => x.ConfigurationItemRelationTypeId).FirstOrDefaultAsync();
    }

    public async Task<Guid> GetChildCIId(Guid id)
    {
        return await _context.ConfigurationItemRelation
            .Where(x => x.Id == id)
            .Select(x => x.ChildConfigurationItemId).FirstOrDefaultAsync();
    }

    public async Task<Guid> GetParentCIId(Guid id)
    {
        return await _context.ConfigurationItemRelation
            .Where(x => x.Id == id)
            .Select(x => x.ParentConfigurationItemId).FirstOrDefaultAsync();
    }

    /// <summary>
    /// Returns null when no relation has this id.
    /// </summary>
    public async Task<string> GetParentCIName(Guid id)
    {
        return await _context.ConfigurationItemRelation
            .Where(x => x.Id == id)
            .Select(x => x.ParentConfigurationItem.Name).FirstOrDefaultAsync();
    }

    public async Task<string> GetChildCIName(Guid id)
    {
        return await _context.ConfigurationItemRelation
            .Where(x => x.Id == id)
            .Select(x => x.ChildConfigurationItem.Name).FirstOrDefaultAsync();
    }

    /// <summary>
    /// Returns null when the relation type has no entry for the user's language. Unlike the grid
    /// projection below, there is no fallback to NameOld.
    /// </summary>
    public async Task<string> GetRelationName(Guid id)
    {
        return await _context.ConfigurationItemRelation
            .Where(x => x.Id == id)
            .Select(x => x.ConfigurationItemRelationType.Name.Entries.Where(e => e.LanguageCode == _context.UserLanguage).Select(e => e.Text).FirstOrDefault()).FirstOrDefaultAsync();
    }

    public async Task<string> GetRelationInverseName(Guid id)
    {
        return await _context.ConfigurationItemRelation
            .Where(x => x.Id == id)
            .Select(x => x.ConfigurationItemRelationType.InverseName.Entries.Where(e => e.LanguageCode == _context.UserLanguage).Select(e => e.Text).FirstOrDefault()).FirstOrDefaultAsync();
    }

    /// <summary>
    /// Only enabled relations are included. The list is not deduplicated, so a child linked twice
    /// by enabled rows of the same type appears twice.
    /// </summary>
    public async Task<List<Guid>> GetAllChildIdsForParent(Guid parentId, Guid relationTypeId)
    {
        return await _context.ConfigurationItemRelation
               .Where(x => !x.Disabled)
               .Where(x => x.ParentConfigurationItemId == parentId)
               .Where(x => x.ConfigurationItemRelationTypeId == relationTypeId)
               .Select(x => x.ChildConfigurationItemId)
               .ToListAsync();
    }

    public async Task<List<Guid>> GetAllParentIdsForChild(Guid childId, Guid relationTypeId)
    {
        return await _context.ConfigurationItemRelation
               .Where(x => !x.Disabled)
               .Where(x => x.ChildConfigurationItemId == childId)
               .Where(x => x.ConfigurationItemRelationTypeId == relationTypeId)
               .Select(x => x.ParentConfigurationItemId)
               .ToListAsync();
    }

    /// <summary>
    /// Same as the overload above, but the parent item must also have the given CITypeId.
    /// </summary>
    public async Task<List<Guid>> GetAllParentIdsForChild(Guid childId, Guid parentCITypeId, Guid relationTypeId)
    {
        return await _context.ConfigurationItemRelation
               .Where(x => !x.Disabled)
               .Where(x => x.ChildConfigurationItemId == childId)
               .Where(x => x.ParentConfigurationItem.CITypeId == parentCITypeId)
               .Where(x => x.ConfigurationItemRelationTypeId == relationTypeId)
               .Select(x => x.ParentConfigurationItemId)
               .ToListAsync();
    }


    /// <summary>
    /// The bound is inclusive (&gt;= t). Relations created after t but already disabled are
    /// excluded.
    /// </summary>
    public async Task<List<Guid>> GetAllParentIdsCreatedAfter(Guid relationTypeId, DateTime t)
    {
        return await _context.ConfigurationItemRelation
               .Where(x => !x.Disabled)
               .Where(x => x.ConfigurationItemRelationTypeId == relationTypeId)
               .Where(x => x.CreatedDate >= t)
               .Select(x => x.ParentConfigurationItemId)
               .ToListAsync();
    }

    /// <summary>
    /// Matches on the Disabled flag plus DisabledDate &gt;= t. DisableAsync writes DisabledDate
    /// with DateTime.UtcNow, so t has to be in UTC to line up with those values.
    /// </summary>
    public async Task<List<Guid>> GetAllParentIdsDisabledAfter(Guid relationTypeId, DateTime t)
    {
        return await _context.ConfigurationItemRelation
               .Where(x => x.Disabled)
               .Where(x => x.ConfigurationItemRelationTypeId == relationTypeId)
               .Where(x => x.DisabledDate >= t)
               .Select(x => x.ParentConfigurationItemId)
               .ToListAsync();
    }

    /// <summary>
    /// Looks in both directions: the item as child yields its parents' user groups, and as parent
    /// yields its children's. Items without a UserGroupId are skipped, and disabled relations are
    /// not filtered out.
    /// </summary>
    public async Task<List<Guid>> GetUserGroupIdsRelatedToConfigurationItemWithRelationType(Guid configurationItemId, Guid relationTypeId)
    {
        var resultQ1 = await _context.ConfigurationItemRelation
            .Where(x => x.ParentConfigurationItem.UserGroupId != null && x.ChildConfigurationItemId == configurationItemId && x.ConfigurationItemRelationTypeId == relationTypeId)
            .Select(x => x.ParentConfigurationItem.UserGroupId.Value)
            .ToListAsync();
        var result = await _context.ConfigurationItemRelation
            .Where(x => x.ChildConfigurationItem.UserGroupId != null && x.ParentConfigurationItemId == configurationItemId && x.ConfigurationItemRelationTypeId == relationTypeId)
            .Select(x => x.ChildConfigurationItem.UserGroupId.Value)
            .ToListAsync();
        
        // Union runs in memory after both queries and drops duplicates, e.g. [A, B] and [B, C]
        // give [A, B, C].
        return resultQ1.Union(result).ToList();
    }


    /// <summary>
    /// Optional includes are applied before the base lookup, so the entity is loaded with them in
    /// one query.
    /// </summary>
    public override async Task<DataAccessResult<CIRelation>> GetAsync(Guid id, DataQuery dataQuery)
    {
        IQueryable<ConfigurationItemRelationEF> query = _context.ConfigurationItemRelation;
        query = ApplyWith(query,dataQuery);

        return await base.GetAsync(query, id, dataQuery);
    }

    /// <summary>
    /// Remove both tests for the "AttributeValues.Attribute" token and takes it out of
    /// dataQuery.With, so whatever later reads With no longer sees it. When With is null, the ?.
    /// gives null and nothing is included.
    /// </summary>
    private IQueryable<ConfigurationItemRelationEF> ApplyWith(IQueryable<ConfigurationItemRelationEF> query, DataQuery dataQuery)
    {
        if (dataQuery.With?.Remove("AttributeValues.Attribute") == true)
        {
            query = query.Include(c => c.AttributeValues)
                .ThenInclude(x => x.Definition);
        }

        return query;
    }

    /// <summary>
    /// Matches the pair in either direction: (parent=P, child=C) finds rows stored as P→C and also
    /// as C→P. Disabled relations are included, so callers can inspect the Disabled fields.
    /// </summary>
    public async Task<List<CIRelation>> GetAllAsync(Guid parentId, Guid relationTypeId, Guid childId)
    {
        var result = await _context.ConfigurationItemRelation
            .Where(x => x.ParentConfigurationItemId == parentId && x.ConfigurationItemRelationTypeId == relationTypeId && x.ChildConfigurationItemId == childId
                     || x.ParentConfigurationItemId == childId && x.ConfigurationItemRelationTypeId == relationTypeId && x.ChildConfigurationItemId == parentId)
            .Select(x => new CIRelation
            {
                Id = x.Id,
                ParentCIId = x.ParentConfigurationItemId,
                ChildCIId = x.ChildConfigurationItemId,
                RelationTypeId = x.ConfigurationItemRelationTypeId,
                CreatingIssueId = x.CreatingIssueId,
                CreatingIssueRelationId = x.CreatingIssueRelationId,
                CreatedBy = x.CreatedBy,
                CreatedByUserId = x.CreatedByUserId,
                CreatedDate = x.CreatedDate,
                DisablingIssueId = x.DisablingIssueId,
                DisablingIssueRelationId = x.DisablingIssueRelationId,
                Disabled = x.Disabled,
                DisabledBy = x.DisabledBy,
                DisabledByUserId = x.DisabledByUserId,
                DisabledDate = x.DisabledDate
            })
            .ToListAsync();
        return result;
    }

    /// <summary>
    /// Returns null when there is no value row for this relation and attribute, or when the row's
    /// DateTimeValue is null. If several rows match, only the first is read.
    /// </summary>
    public async Task<DateTime?> GetDateTimeAttributeValue(Guid relationId, Guid attributeId)
    {
        return await _context.ConfigurationItemRelationAttributeValue.Where(x => x.ParentId == relationId && x.DefinitionId == attributeId)
            .Select(x => x.DateTimeValue)
            .FirstOrDefaultAsync();
    }

    
    /// <summary>
    /// FindAsync returns a tracked entity, so the property changes below are written by the
    /// SaveChangesAsync call at the end. The return value is the count SaveChangesAsync reports.
    /// </summary>
    public async Task<int> DisableAsync(Guid configurationItemRelationId, Guid personId, Guid? identityId, Guid? issueId = null, Guid? issueRelationId = null)
    {
        ConfigurationItemRelationEF entity = await GetEntityRepository().FindAsync(configurationItemRelationId);
        entity.Disabled = true;
        // A Guid.Empty personId leaves DisabledBy unchanged rather than clearing it.
        if (personId != default)
        {
            entity.DisabledBy = await QueryGetPersonFullName(personId);
        }
        // Both a missing identityId and Guid.Empty leave DisabledByUserId unchanged.
        if (identityId.HasValue && identityId != default(Guid))
        {
            entity.DisabledByUserId = identityId;
        }
        entity.DisabledDate = DateTime.UtcNow;
        // The issue ids are always overwritten, so omitting them sets both to null.
        entity.DisablingIssueId = issueId;
        entity.DisablingIssueRelationId = issueRelationId;
        return await _context.SaveChangesAsync();
    }
    /// <summary>
    /// Only stamps the Removed* fields and saves. The row is not deleted, and its Disabled state is
    /// left as it was.
    /// </summary>
    public async Task<int> RemoveAsync(Guid configurationItemRelationId, Guid personId, Guid? identityId)
    {
        ConfigurationItemRelationEF entity = await GetEntityRepository().FindAsync(configurationItemRelationId);
        if (personId != default)
        {
            entity.RemovedBy = await QueryGetPersonFullName(personId);
        }
        if (identityId.HasValue && identityId != default(Guid))
        {
            entity.RemovedByUserId = identityId;
        }
        entity.RemovedDate = DateTime.UtcNow;
        return await _context.SaveChangesAsync();
    }


    /// <summary>
    /// Relations of a configuration item (as parent or child) that the user may see, as grid rows;
    /// with AccessPermissionType, only relations of access-permission types (or only the others).
    /// </summary>
    public async Task<DataAccessResult<CIRelationGridInlineDto>> GetAllForGridAsync(GetCIRelationGridInlineListQuery dataQuery, List<ConfigurationItemRelationDataAccessLevel> accessLevels)
    {
        // The language is read into a local before the query is built, so the expression captures
        // a plain value.
        var language = _context.UserLanguage;
        IQueryable<ConfigurationItemRelationEF> query = _context.ConfigurationItemRelation.AsNoTracking();

        // A null accessLevels list applies no access filter at all.
        if (accessLevels != null)
        {
            // The specification's expression is added as an ordinary Where clause, so the
            // filtering is done by the database query.
            query = query.Where(new Pelbefen.Domain.Specifications.ConfigurationItems.ConfigurationItemRelationAccessibleSpecification(accessLevels).ToExpression());
        }
        if (dataQuery.ParentChildConfigurationItemId != null)
        {
            // The id is copied into a local so the expression captures a plain Guid rather than
            // the nullable property.
            var ciId = dataQuery.ParentChildConfigurationItemId.Value;
            // Relations where the item is parent and relations where it is child are both
            // returned.
            query = query.Where(x => x.ParentConfigurationItemId == ciId || x.ChildConfigurationItemId == ciId);
        }
        if (dataQuery.AccessPermissionType != null)
        {
            var accessPermissionType = dataQuery.AccessPermissionType.Value;
            // With a value, only relation types whose AccessPermissionType equals it are kept.
            // Without one, relation types of every AccessPermissionType are included.
            query = query.Where(x => x.ConfigurationItemRelationType.AccessPermissionType == accessPermissionType);
        }

        // Only the projection is defined here; nothing enumerates it before the hand-off below.
        // The relation-type Name and InverseName fall back to NameOld and InverseNameOld when
        // there is no entry for the language, but CITypeName has no fallback and stays null.
        // Structure names and issue numbers are null when the navigation is absent.
        var rows = query.Select(x => new CIRelationGridInlineDto
        {
            Id = x.Id,
            ConfigurationItemRelationType = new Pelbefen.Web.DTO.CMDB.CIRelationType.CIRelationTypeGridInlineDto
            {
                Id = x.ConfigurationItemRelationType.Id,
                Name = x.ConfigurationItemRelationType.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() ?? x.ConfigurationItemRelationType.NameOld,
                InverseName = x.ConfigurationItemRelationType.InverseName.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() ?? x.ConfigurationItemRelationType.InverseNameOld,
                Description = x.ConfigurationItemRelationType.Description,
            },
            ParentConfigurationItem = new Pelbefen.Web.DTO.CMDB.ConfigurationItem.ConfigurationItemGridInlineDto
            {
                Id = x.ParentConfigurationItem.Id,
                Name = x.ParentConfigurationItem.Name,
                Description = x.ParentConfigurationItem.Description,
                CITypeName = x.ParentConfigurationItem.CIType.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault(),
                CITypeIcon = x.ParentConfigurationItem.CIType.Icon,
                CITypeIconFileResourceId = x.ParentConfigurationItem.CIType.IconFileResourceId,
                Disabled = x.ParentConfigurationItem.Disabled,
            },
            ChildConfigurationItem = new Pelbefen.Web.DTO.CMDB.ConfigurationItem.ConfigurationItemGridInlineDto
            {
                Id = x.ChildConfigurationItem.Id,
                Name = x.ChildConfigurationItem.Name,
                Description = x.ChildConfigurationItem.Description,
                CITypeName = x.ChildConfigurationItem.CIType.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault(),
                CITypeIcon = x.ChildConfigurationItem.CIType.Icon,
                CITypeIconFileResourceId = x.ChildConfigurationItem.CIType.IconFileResourceId,
                Disabled = x.ChildConfigurationItem.Disabled,
            },
            ParentConfigurationItemOrganizationalStructureFullPathName = x.ParentConfigurationItem.OrganizationalStructure != null ? x.ParentConfigurationItem.OrganizationalStructure.FullPathName : null,
            ChildConfigurationItemOrganizationalStructureFullPathName = x.ChildConfigurationItem.OrganizationalStructure != null ? x.ChildConfigurationItem.OrganizationalStructure.FullPathName : null,
            ParentConfigurationItemLocationStructureFullPathName = x.ParentConfigurationItem.LocationStructure != null ? x.ParentConfigurationItem.LocationStructure.FullPathName : null,
            ChildConfigurationItemLocationStructureFullPathName = x.ChildConfigurationItem.LocationStructure != null ? x.ChildConfigurationItem.LocationStructure.FullPathName : null,
            OrganizationalStructureName = x.OrganizationalStructure != null ? x.OrganizationalStructure.Name : null,
            LocationStructureName = x.LocationStructure != null ? x.LocationStructure.Name : null,
            CreatingIssueNumber = x.CreatingIssue != null ? x.CreatingIssue.Number : null,
            DisablingIssueNumber = x.DisablingIssue != null ? x.DisablingIssue.Number : null,
            CreatedBy = x.CreatedBy,
            CreatedDate = x.CreatedDate,
            Disabled = x.Disabled,
            DisabledBy = x.DisabledBy,
            DisabledDate = x.DisabledDate,
        });

        // The projected query and dataQuery are passed to the base GetAllAsync. Since nothing
        // above enumerates the query, it is not run before this call.
        return await GetAllAsync(rows, dataQuery);
    }
}
