/*
 * Reads and checks links between parent and child configuration items, each with a relation type,
 * through the Entity Framework Core context, on top of a generic CRUD repository whose GetAllAsync
 * several methods reuse. Most queries project rows straight into CIRelation objects or DTOs
 * holding only the fields needed, while a few load whole entities and map them with AutoMapper.
 * Lists of access levels become a specification expression that filters relations inside the
 * database query. GetAllForConfigurationItemAsync works in two passes: it reads the relations,
 * then loads the items at both ends through a ConfigurationItemDAORepository built on the same
 * context and attaches them. Further methods build access-permission lists for a person or for
 * issues.
 */
using AutoMapper;

using Microsoft.EntityFrameworkCore;

using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;

using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Specifications.ConfigurationItems;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using Pelbefen.Web.DTO.CMDB.Protocol;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class CIRelationDAORepository(EntityContext context, IMapper mapper) : CRUDDAORepository<CIRelation, ConfigurationItemRelationEF>(context, mapper)
{
    /// <summary>
    /// Dotted navigation path built with nameof, giving "ConfigurationItemRelationType.Name" here
    /// and "ConfigurationItemRelationType.InverseName" on the next line, so both strings follow any
    /// rename of those properties.
    /// </summary>
    private readonly string RelationTypeName = $"{nameof(ConfigurationItemRelationEF.ConfigurationItemRelationType)}.{nameof(ConfigurationItemRelationTypeEF.Name)}";
    private readonly string RelationTypeInverseName = $"{nameof(ConfigurationItemRelationEF.ConfigurationItemRelationType)}.{nameof(ConfigurationItemRelationTypeEF.InverseName)}";

    /// <summary>
    /// Supplies the relation table to the base repository; IsInheritedFromUserGroup and IsDisabled
    /// query through it too.
    /// </summary>
    protected override DbSet<ConfigurationItemRelationEF> GetEntityRepository() =>
        _context.ConfigurationItemRelation;

    /// <summary>
    /// True when a relation other than ciRelationId already holds this exact string for the
    /// attribute definition, so a relation checked against its own stored value does not count as a
    /// clash. Example: relation A holds "X"; with ciRelationId = A the result is false unless some
    /// second relation also holds "X". Disabled relations are not excluded.
    /// </summary>
    public async Task<bool> ExistsAttribute(Guid ciRelationId, Guid attributeId, string value) =>
        await _context.ConfigurationItemRelationAttributeValue.AnyAsync(x => x.ParentId != ciRelationId && x.DefinitionId == attributeId && x.StringValue == value);

    /// <summary>
    /// True if any enabled relation of this type has this child, whatever its parent.
    /// </summary>
    public async Task<bool> ExistsCIRelation(Guid childId, Guid relationTypeId) =>
        await _context.ConfigurationItemRelation.AnyAsync(x => !x.Disabled && x.ConfigurationItemRelationTypeId == relationTypeId && x.ChildConfigurationItemId == childId);

    /// <summary>
    /// Same as the overload above, but the parent must match as well.
    /// </summary>
    public async Task<bool> ExistsCIRelation(Guid childId, Guid parentId, Guid relationTypeId) =>
        await _context.ConfigurationItemRelation.AnyAsync(x => !x.Disabled && x.ConfigurationItemRelationTypeId == relationTypeId && x.ChildConfigurationItemId == childId && x.ParentConfigurationItemId == parentId);

    /// <summary>
    /// False both for a relation that is not inherited and for an id that does not exist.
    /// </summary>
    public async Task<bool> IsInheritedFromUserGroup(Guid id) =>
        await GetEntityRepository().Where(x => x.Id == id && x.InheritedFromUserGroup).AnyAsync();

    /// <summary>
    /// An unknown id also gives false, so a missing relation cannot be told apart from an enabled
    /// one here.
    /// </summary>
    public async Task<bool> IsDisabled(Guid id) =>
       await GetEntityRepository().Where(x => x.Id == id && x.Disabled).AnyAsync();

    public async Task<DataAccessResult<CIRelation>> GetAllDisabled()
    {
        var q = _context.ConfigurationItemRelation.Where(x => x.Disabled);
        // Passes a new DataQuery instead of one from a caller, so this filter is the only
        // restriction the method adds.
        return await base.GetAllAsync(q, new DataQuery());
    }

    public async Task<DataAccessResult<CIRelation>> GetAllRemoved()
    {
        // Selects by RemovedDate alone; the Disabled flag is not checked.
        var q = _context.ConfigurationItemRelation.Where(x => x.RemovedDate != null);
        return await base.GetAllAsync(q, new DataQuery());
    }

    public async Task<DataAccessResult<CIRelation>> GetAllForConfigurationItemAsync(Guid id, DataQuery dataQuery, List<ConfigurationItemRelationDataAccessLevel> accessLevels)
    {
        dataQuery = new DataQuery { With = new List<string> { nameof(ConfigurationItemRelationEF.ConfigurationItemRelationType) } };

        // The item may sit on either side of the relation.
        var q = _context.ConfigurationItemRelation.Where(x => x.ParentConfigurationItemId == id || x.ChildConfigurationItemId == id);
        // Turns the access levels into an expression the database can run, so relations the user
        // may not see never leave the query.
        var specifications = new ConfigurationItemRelationAccessibleSpecification(accessLevels).ToExpression();

        // Disabled relations are kept; the Disabled flag is copied so the caller can tell them
        // apart. ChildCI and ParentCI stay empty here and are filled in after the items are
        // loaded.
        var relations = await q.Where(specifications)
                               .Select(x => new CIRelation
                               {
                                   Id = x.Id,
                                   ParentCIId = x.ParentConfigurationItemId,
                                   ChildCIId = x.ChildConfigurationItemId,
                                   RelationTypeId = x.ConfigurationItemRelationTypeId,
                                   RelationType = new CIRelationType
                                   {
                                       Id = x.ConfigurationItemRelationTypeId,
                                       Name = new Translation
                                       {
                                           Entries =
                                           x.ConfigurationItemRelationType.Name.Entries.Select(y => new TranslationEntryDO
                                           {
                                               LanguageCode = y.LanguageCode,
                                               Text = y.Text
                                           }).ToList()
                                       },
                                       InverseName = new Translation
                                       {
                                           Entries =
                                           x.ConfigurationItemRelationType.InverseName.Entries.Select(y => new TranslationEntryDO
                                           {
                                               LanguageCode = y.LanguageCode,
                                               Text = y.Text
                                           }).ToList()
                                       }
                                   },
                                   Disabled = x.Disabled
                               })
                               .ToListAsync();

        // Unique CI IDs
        var uniqueConfigurationItemIds = new List<Guid>();
        // Gathers each item id at either end only once, child before parent. Example: for item A
        // with relations A→B and C→A this gives [B, A, C], and A itself is included.
        relations.ForEach(x =>
        {
            if (!uniqueConfigurationItemIds.Contains(x.ChildCIId))
            {
                uniqueConfigurationItemIds.Add(x.ChildCIId);
            }
            if (!uniqueConfigurationItemIds.Contains(x.ParentCIId))
            {
                uniqueConfigurationItemIds.Add(x.ParentCIId);
            }
        });

        // Shares this repository's context and mapper, so the item reads run on the same context
        // as the relation reads.
        var configurationItemDAORepository = new ConfigurationItemDAORepository(_context, mapper);
        // Loads every collected item in one call, asking for its CIType as well.
        var urDAOResult = await configurationItemDAORepository.GetAllForUniqueConfigurationItemIds(uniqueConfigurationItemIds, new DataQuery().AddWith("CIType"));

        var configurationItems = urDAOResult.Data;
        // Attaches the loaded items by id; when no item with a given id came back, ChildCI or
        // ParentCI stays null.
        foreach (var rr in relations)
        {
            rr.ChildCI = configurationItems.Where(x => x.Id == rr.ChildCIId).FirstOrDefault();
            rr.ParentCI = configurationItems.Where(x => x.Id == rr.ParentCIId).FirstOrDefault();
        }

        return new DataAccessResult<CIRelation>(relations);
    }

    /// <summary>
    /// Only enabled relations of access-permission types where the item is the parent, sorted by
    /// child name; the result carries ids alone, with no relation type or items.
    /// </summary>
    public async Task<List<CIRelation>> GetAccessPermissionRelations(Guid configurationItemId) =>
     await _context.ConfigurationItemRelation.Where(x => !x.Disabled && x.ConfigurationItemRelationType.AccessPermissionType && x.ParentConfigurationItem.Id == configurationItemId)
                                             .OrderBy(x => x.ChildConfigurationItem.Name)
                                             .Select(x => new CIRelation
                                             {
                                                 Id = x.Id,
                                                 ParentCIId = x.ParentConfigurationItemId,
                                                 ChildCIId = x.ChildConfigurationItemId,
                                                 RelationTypeId = x.ConfigurationItemRelationTypeId,
                                             })
                                             .ToListAsync();

    /// <summary>
    /// Parent, child and relation type are mapped with AutoMapper, while attribute values are
    /// copied field by field; the list is capped at 5000 relations with no sort before the cap.
    /// </summary>
    public async Task<List<CIRelation>> GetAccessPermissionRelationsWithAttributes(Guid configurationItemId, bool? inheritedFromUserGroup = false)
    {
        // The filter compares InheritedFromUserGroup with a bool?. The default false matches only
        // non-inherited relations, and true matches only inherited ones. Disabled relations are
        // not filtered out; each relation comes with all its attribute values.
        var result = await _context.ConfigurationItemRelation
                        .Where(x => x.ParentConfigurationItemId == configurationItemId
                               && x.InheritedFromUserGroup == inheritedFromUserGroup)
                        .Select(x => new CIRelation
                        {
                            Id = x.Id,
                            ParentCIId = x.ParentConfigurationItemId,
                            ParentCI = mapper.Map<ConfigurationItem>(x.ParentConfigurationItem),
                            ChildCIId = x.ChildConfigurationItemId,
                            ChildCI = mapper.Map<ConfigurationItem>(x.ChildConfigurationItem),
                            RelationTypeId = x.ConfigurationItemRelationTypeId,
                            RelationType = mapper.Map<CIRelationType>(x.ConfigurationItemRelationType),
                            AttributeValues = x.AttributeValues.Select(v => new CIRelationAttributeValue
                            {
                                Id = v.Id,
                                AttributeId = v.DefinitionId,
                                DataType = v.DataType,
                                BitValue = v.BitValue,
                                DateTimeValue = v.DateTimeValue,
                                NumericValue = v.NumericValue,
                                DecimalValue = v.DecimalValue,
                                StringValue = v.StringValue,
                                DictionaryValueId = v.DictionaryValueId,
                                OrderIndex = v.OrderIndex,
                            })
                            .ToList()
                        })
                        .Take(5000)
                        .ToListAsync();

        return result;
    }

    public async Task<List<CIRelation>> GetAllForChildConfigurationItems(Guid childId, Guid relationTypeId)
    {
        // The three chained Where calls combine as AND: enabled, this child, this relation type,
        // the same test ExistsCIRelation(childId, relationTypeId) makes, here returning the rows
        // with ids only.
        var q = await _context.ConfigurationItemRelation
                            .Where(x => !x.Disabled)
                            .Where(x => x.ChildConfigurationItemId == childId)
                            .Where(x => x.ConfigurationItemRelationTypeId == relationTypeId)
                            .Select(x => new CIRelation
                            {
                                Id = x.Id,
                                ParentCIId = x.ParentConfigurationItemId,
                                ChildCIId = x.ChildConfigurationItemId,
                                RelationTypeId = x.ConfigurationItemRelationTypeId
                            })
                            .ToListAsync();

        return q;
    }

    /// <summary>
    /// An empty or null createdBy skips the creator filter; any other value must match CreatedBy
    /// exactly. Example: createdBy = "" returns every enabled relation of this child and type.
    /// </summary>
    public async Task<List<CIRelation>> GetAllForChildConfigurationItemAsNoTracking(Guid childId, Guid relationTypeId, string createdBy = "")
    {
        // Read without change tracking, so the returned relations are not tied to the context.
        var q = _context.ConfigurationItemRelation.AsNoTracking()
                .Where(x => !x.Disabled
                && x.ChildConfigurationItemId == childId
                && x.ConfigurationItemRelationTypeId == relationTypeId
                && (string.IsNullOrEmpty(createdBy) || x.CreatedBy == createdBy)
                );

        var dar = await base.GetAllAsync(q, new DataQuery());
        return dar.Data.ToList();
    }

    public async Task<List<CIRelation>> GetAllForParentConfigurationItem(Guid parentId, Guid relationTypeId)
    {
        // Declared as IQueryable, not as the DbSet, so each Where result can be assigned back to
        // q.
        IQueryable<ConfigurationItemRelationEF> q = _context.ConfigurationItemRelation;

        q = q.Where(x => !x.Disabled);
        q = q.Where(x => x.ParentConfigurationItemId == parentId);
        q = q.Where(x => x.ConfigurationItemRelationTypeId == relationTypeId);

        // Runs the filtered query through the base GetAllAsync with a new DataQuery and returns
        // its data as a list.
        var dar = await base.GetAllAsync(q, new DataQuery());
        return dar.Data.ToList();
    }

    /// <summary>
    /// A relation matches only when its parent is in parentIds and its child is in childIds; an
    /// empty list on either side gives an empty result.
    /// </summary>
    public async Task<List<CIRelation>> GetAllForParentConfigurationItems(List<Guid> parentIds, List<Guid> childIds, Guid relationTypeId) =>
         await _context.ConfigurationItemRelation.Where(x => parentIds.Contains(x.ParentConfigurationItemId) && x.ConfigurationItemRelationTypeId == relationTypeId && childIds.Contains(x.ChildConfigurationItemId))
                                          .Where(x => !x.Disabled)
                                          .Select(x => new CIRelation
                                          {
                                              Id = x.Id,
                                              ParentCIId = x.ParentConfigurationItemId,
                                              ChildCIId = x.ChildConfigurationItemId,
                                              RelationTypeId = x.ConfigurationItemRelationTypeId
                                          })
                                          .AsNoTracking()
                                          .ToListAsync();

    /// <summary>
    /// Matches on the CI type of the child item, not on the child itself, for enabled relations of
    /// the given relation type.
    /// </summary>
    public async Task<List<CIRelation>> GetByChildCITypeAndRelationType(Guid ciType, Guid relationTypeId)
    {
        var query = _context.ConfigurationItemRelation
        .Where(cir => cir.ChildConfigurationItem.CITypeId == ciType &&
                      cir.ConfigurationItemRelationTypeId == relationTypeId &&
                      !cir.Disabled);

        // Loads whole relation entities, then builds the CIRelation objects in memory, here also
        // carrying CreatedBy and CreatedDate.
        var results = await query.ToListAsync();

        var ciRelations = results.Select(x => new CIRelation
        {
            Id = x.Id,
            CreatedBy = x.CreatedBy,
            CreatedDate = x.CreatedDate,
            ParentCIId = x.ParentConfigurationItemId,
            ChildCIId = x.ChildConfigurationItemId,
            RelationTypeId = x.ConfigurationItemRelationTypeId
        }).ToList();

        return ciRelations;
    }

    /// <summary>
    /// Ids with no matching row are simply absent from the result, and disabled relations are
    /// returned as well.
    /// </summary>
    public async Task<List<CIRelation>> GetAllByIds(List<Guid> ids)
    {
        var q = _context.ConfigurationItemRelation.Where(x => ids.Contains(x.Id));

        return await q.Select(x => new CIRelation
        {
            Id = x.Id,
            ParentCIId = x.ParentConfigurationItemId,
            ChildCIId = x.ChildConfigurationItemId,
            RelationTypeId = x.ConfigurationItemRelationTypeId
        })
            .ToListAsync();
    }

    /// <summary>
    /// Runs any query built by the caller and returns only the ids of its rows.
    /// </summary>
    public async Task<List<Guid>> GetAllIdsAsync(IQueryable<ConfigurationItemRelationEF> q) =>
        await q.Select(x => x.Id).ToListAsync();
    /// <summary>
    /// Relations of the configuration item (as parent or child) the user may see, for its
    /// diagram; by child name, at most 5000.
    /// </summary>
    public async Task<List<DiagramCIRelationDto>> GetDiagramCIRelations(Guid configurationItemId, List<ConfigurationItemRelationDataAccessLevel> accessLevels)
    {
        // The user's language read from the context, used below to pick one translation per name.
        var language = _context.UserLanguage;
        var q = _context.ConfigurationItemRelation.Where(x => x.ParentConfigurationItemId == configurationItemId || x.ChildConfigurationItemId == configurationItemId);
        var specifications = new ConfigurationItemRelationAccessibleSpecification(accessLevels).ToExpression();

        // Access filtering happens before sorting by child name and the 5000 cap, so the cap only
        // counts visible relations; disabled relations are not filtered out.
        return await q.Where(specifications)
            .OrderBy(x => x.ChildConfigurationItem.Name)
            .Select(x => new DiagramCIRelationDto
            {
                Id = x.Id,
                CIRelationTypeId = x.ConfigurationItemRelationTypeId,
                RelationName = x.ConfigurationItemRelationType.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() ?? x.ConfigurationItemRelationType.NameOld,
                RelationInverseName = x.ConfigurationItemRelationType.InverseName.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() ?? x.ConfigurationItemRelationType.InverseNameOld,
                ChildCIId = x.ChildConfigurationItemId,
                ChildTypeCIId = x.ChildConfigurationItem.CITypeId,
                ChildCIName = x.ChildConfigurationItem.Name,
                ChildCIImportance = x.ChildConfigurationItem.CIType.Importance,
                ParentCIId = x.ParentConfigurationItemId,
                ParentTypeCIId = x.ParentConfigurationItem.CITypeId,
                ParentCIName = x.ParentConfigurationItem.Name,
                ParentCIImportance = x.ParentConfigurationItem.CIType.Importance,
            })
            .Take(5000)
            .ToListAsync();
    }
    /// <summary>
    /// The enabled access-permission relations of the person (the person's configuration item on
    /// either side), with both items, the relation type and the relation attribute values; at
    /// most 1000.
    /// </summary>
    public async Task<List<CIRelation>> GetAccessPermissionRelationsWithAttributesForPerson(Guid personId)
    {
        // personId matches either an item's own id or the PersonId stored on an item, on the
        // parent or the child side.
        var relations = await _context.ConfigurationItemRelation.AsNoTracking()
            .Where(x => !x.Disabled && x.ConfigurationItemRelationType.AccessPermissionType
                && (x.ParentConfigurationItemId == personId || x.ChildConfigurationItemId == personId
                    || x.ParentConfigurationItem.PersonId == personId || x.ChildConfigurationItem.PersonId == personId))
            .Include(x => x.ParentConfigurationItem)
            .Include(x => x.ChildConfigurationItem)
            .Include(x => x.ConfigurationItemRelationType)
            .Include(x => x.AttributeValues).ThenInclude(x => x.Definition)
            .Include(x => x.AttributeValues).ThenInclude(x => x.DictionaryValue)
            .AsSplitQuery()
            .Take(1000)
            .ToListAsync();

        // AutoMapper converts the loaded entities, with their included navigations, into
        // CIRelation objects.
        return mapper.Map<List<CIRelation>>(relations);
    }
    /// <summary>
    /// Access permissions of the person for protocols: the items on the other side of the
    /// person's enabled access-permission relations the user may see, by name, at most 5000.
    /// </summary>
    public async Task<List<AccessPermissionProtocolDto>> GetAccessPermissionProtocolListForPerson(Guid id, List<ConfigurationItemRelationDataAccessLevel> accessLevels)
    {
        // Same person match as GetAccessPermissionRelationsWithAttributesForPerson: the item's own
        // id or its PersonId, on either side of an enabled access-permission relation.
        var q = _context.ConfigurationItemRelation.AsNoTracking()
            .Where(x => !x.Disabled && x.ConfigurationItemRelationType.AccessPermissionType
                && (x.ParentConfigurationItemId == id || x.ChildConfigurationItemId == id
                    || x.ParentConfigurationItem.PersonId == id || x.ChildConfigurationItem.PersonId == id));
        // A null list skips access filtering entirely, so every matching relation is returned.
        if (accessLevels != null)
        {
            q = q.Where(new ConfigurationItemRelationAccessibleSpecification(accessLevels).ToExpression());
        }

        // Only names, descriptions, type ids, the system relation code and which side is the
        // person are read; the cap of 5000 is applied in the database before the sort, which then
        // runs in memory.
        var rows = await q
            .Select(x => new
            {
                ParentIsPerson = x.ParentConfigurationItemId == id || x.ParentConfigurationItem.PersonId == id,
                Parent = new { x.ParentConfigurationItem.Name, x.ParentConfigurationItem.Description, x.ParentConfigurationItem.CITypeId },
                Child = new { x.ChildConfigurationItem.Name, x.ChildConfigurationItem.Description, x.ChildConfigurationItem.CITypeId },
                RelationCode = x.ConfigurationItemRelationType.SystemRelationCode,
            })
            .Take(5000)
            .ToListAsync();

        // Keeps the item on the side that is not the person. Example: for relation X→P, where P
        // belongs to the person, ParentIsPerson is false and X is listed. Rows are then sorted by
        // that item's name.
        return rows
            .Select(x => x.ParentIsPerson ? (Item: x.Child, x.RelationCode) : (Item: x.Parent, x.RelationCode))
            .OrderBy(x => x.Item.Name)
            .Select(x => new AccessPermissionProtocolDto
            {
                Name = x.Item.Name,
                Description = x.Item.Description,
                CITypeId = x.Item.CITypeId.ToString(),
                RelationCode = x.RelationCode?.ToString(),
            })
            .ToList();
    }

    /// <summary>
    /// Access permissions the issues ask for, for protocols: the configuration items related to
    /// each issue, by name, at most 5000.
    /// </summary>
    public async Task<List<AccessPermissionProtocolDto>> GetAccessPermissionProtocolListForIssues(List<Guid> issueIds)
    {
        // Rows lacking an issue or an item are skipped, so IssueId.Value is only read after the
        // null check; an empty issueIds list returns nothing. Sorting by item name runs before the
        // cap of 5000, and RelationCode is left unset.
        return await _context.IssueRelation.AsNoTracking()
            .Where(x => x.IssueId != null && issueIds.Contains(x.IssueId.Value) && x.ConfigurationItemId != null)
            .OrderBy(x => x.ConfigurationItem.Name)
            .Select(x => new AccessPermissionProtocolDto
            {
                IssueId = x.IssueId,
                Name = x.ConfigurationItem.Name,
                Description = x.ConfigurationItem.Description,
                CITypeId = x.ConfigurationItem.CITypeId.ToString(),
            })
            .Take(5000)
            .ToListAsync();
    }
}
