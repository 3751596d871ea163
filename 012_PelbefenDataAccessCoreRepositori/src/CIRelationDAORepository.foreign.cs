/*
 * Runs read-only queries over configuration item relations for diagrams, access-permission
 * listings and access-permission protocol entries. Each method starts from the relation set and
 * keeps relations where the given item, person or issues sit on either side. Where access levels
 * are given, it also applies the access-level specification. It then projects inside the query,
 * caps the row count with Take and materialises the result with ToListAsync. The protocol methods
 * turn the grouped keys into DTOs in memory, putting the queried id on the person side and the
 * opposite end on the asset side. The mapper from the primary constructor is used inside one
 * projection to map relation types.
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
    /// Returns the relations that touch configurationItemId in either direction, with the parent as
    /// source and the child as target, limited to those the access levels allow. Type names and
    /// relation type names take the first en-US translation entry and are null when no en-US entry
    /// exists.
    /// </summary>
    public async Task<List<DiagramCIRelationDto>> GetDiagramCIRelations(Guid configurationItemId, List<ConfigurationItemRelationDataAccessLevel> accessLevels)
    {
        // Both directions are kept, so a relation in which the item is the child appears with the
        // item as target.
        var q = _context.ConfigurationItemRelation.Where(x => x.ParentConfigurationItemId == configurationItemId || x.ChildConfigurationItemId == configurationItemId);
        // The specification is turned into an expression so it can be composed into the Where
        // below as part of the same query.
        var specifications = new ConfigurationItemRelationAccessibleSpecification(accessLevels).ToExpression();

        // Sorting by the child name happens before Take, so the cap of 5000 keeps the first
        // relations alphabetically rather than an arbitrary set.
        var relations = await q.Where(specifications)
                               .OrderBy(x => x.ChildConfigurationItem.Name)
                               .Select(x => new DiagramCIRelationDto
                               {
                                   ConfigurationItemRelationId = x.Id,
                                   SourceName = x.ParentConfigurationItem.Name,
                                   SourceId = x.ParentConfigurationItem.Id,
                                   SourceType = x.ParentConfigurationItem.ConfigurationItemType.Name.Entries.Where(y => y.LanguageCode == "en-US").Select(x => x.Text).FirstOrDefault(),
                                   TargetName = x.ChildConfigurationItem.Name,
                                   TargetId = x.ChildConfigurationItem.Id,
                                   TargetType = x.ChildConfigurationItem.ConfigurationItemType.Name.Entries.Where(y => y.LanguageCode == "en-US").Select(x => x.Text).FirstOrDefault(),
                                   RelationTypeName = x.ConfigurationItemRelationType.Name.Entries.Where(y => y.LanguageCode == "en-US").Select(x => x.Text).FirstOrDefault(),
                                   RelationTypeId = x.ConfigurationItemRelationTypeId,
                                   SourceRelationTypeOrder = x.ParentConfigurationItem.ConfigurationItemType.DefaultRelationOrder,
                                   TargetRelationTypeOrder = x.ChildConfigurationItem.ConfigurationItemType.DefaultRelationOrder,
                               })
                               .Take(5000) // Begrenzung
                               .ToListAsync();

        // The list holds at most 5000 DTOs and is empty when the item has no accessible relations.
        return relations;
    }

    /// <summary>
    /// Loads the access-permission relations of a person as CIRelation domain objects, with their
    /// parent, child, type and attribute values. The parent's ManagementData keeps only the entry
    /// with the highest StatusId, so it holds at most one element. Disabled attribute values are
    /// left out, and each attribute definition name carries only its en-US entries. RelationType is
    /// filled by the constructor's mapper inside the projection, which EF Core can run on the
    /// client in the final Select.
    /// </summary>
    public async Task<List<CIRelation>> GetAccessPermissionRelationsWithAttributesForPerson(Guid personId)
    {
        // Only enabled access-permission relations whose parent item is licensed are returned, and
        // the person may sit on either side. Parents in workflow 102 are dropped; a parent with no
        // workflow is kept. The result is capped at 1000 rows, which is lower than the 5000 used
        // by the other lists.
        var q = _context.ConfigurationItemRelation.Where(x => x.Disabled == false
                               && x.ConfigurationItemRelationType.AccessPermissionType
                               && x.ParentConfigurationItem.IsLicensed == true
                               && (x.ParentConfigurationItemId == personId || x.ChildConfigurationItemId == personId)
                               && (x.ParentConfigurationItem.ConfigurationItemWorkflow == null || x.ParentConfigurationItem.ConfigurationItemWorkflow.Id != 102))

                       .Select(x => new CIRelation
                       {
                           Id = x.Id,
                           ParentCIId = x.ParentConfigurationItemId,
                           ParentCI = new ConfigurationItem()
                           {
                               Id = x.ParentConfigurationItem.Id,
                               Name = x.ParentConfigurationItem.Name,
                               Description = x.ParentConfigurationItem.Description,
                               ConfigurationItemTypeId = x.ParentConfigurationItem.ConfigurationItemTypeId,
                               ConfigurationItemType = new ConfigurationItemType
                               {
                                   Id = x.ParentConfigurationItem.ConfigurationItemType.Id,
                                   Name = new Translation { Entries = x.ParentConfigurationItem.ConfigurationItemType.Name.Entries.Select(x => new TranslationEntryDO { Text = x.Text, LanguageCode = x.LanguageCode }).ToList() },
                               },
                               ManagementData = x.ParentConfigurationItem.ManagementData.Select(x => new ConfigurationItemManagementData
                               {
                                   Id = x.Id,
                                   Status = new Status
                                   {
                                       Id = x.StatusId,
                                       Name = new Translation { Entries = x.Status.Name.Entries.Select(x => new TranslationEntryDO { Text = x.Text, LanguageCode = x.LanguageCode }).ToList() },
                                   }
                               })
                               .OrderByDescending(x => x.StatusId)
                               .Take(1)
                               .ToList()
                           },
                           ChildCIId = x.ChildConfigurationItemId,
                           ChildCI = new ConfigurationItem()
                           {
                               Id = x.ChildConfigurationItem.Id,
                               Name = x.ChildConfigurationItem.Name,
                               Description = x.ChildConfigurationItem.Description,
                               ConfigurationItemTypeId = x.ChildConfigurationItem.ConfigurationItemTypeId,
                               ConfigurationItemType = new ConfigurationItemType
                               {
                                   Id = x.ChildConfigurationItem.ConfigurationItemType.Id,
                                   Name = new Translation { Entries = x.ChildConfigurationItem.ConfigurationItemType.Name.Entries.Select(x => new TranslationEntryDO { Text = x.Text, LanguageCode = x.LanguageCode }).ToList() }
                               }
                           },
                           RelationTypeId = x.ConfigurationItemRelationTypeId,
                           RelationType = mapper.Map<CIRelationType>(x.ConfigurationItemRelationType),
                           AttributeValues = x.ConfigurationItemRelationAttributeValues.Where(x => !x.Disabled).Select(x => new AttributeValue
                           {
                               Id = x.Id,
                               AttributeDefinition = new AttributeDefinition
                               {
                                   Id = x.DefinitionId,
                                   Name = new Translation
                                   {
                                       Entries =
                                       [
                                           ..x.Definition.Name.Entries.Where(y => y.LanguageCode == "en-US")
                                               .Select(y => new TranslationEntryDO
                                               {
                                                   LanguageCode = y.LanguageCode,
                                                   Text = y.Text
                                               })
                                       ]
                                   }
                               },
                               AttributeValueType = x.Definition.ValueType,
                               StringValue = x.StringValue,
                           })
                           .ToList()
                       })
                       .Take(1000);

        // Nothing above runs against the database until this call. Take(1000) applies to the
        // projected rows, so it caps the number of CIRelation objects returned.
        return await q.ToListAsync();
    }

    /// <summary>
    /// Lists one protocol entry for each distinct person–asset pair among the access-permission
    /// relations that touch id, filtered by the access levels. PersonId is always id, and the asset
    /// is whichever end is not id.
    /// </summary>
    public async Task<List<AccessPermissionProtocolDto>> GetAccessPermissionProtocolListForPerson(Guid id, List<ConfigurationItemRelationDataAccessLevel> accessLevels)
    {
        // Unlike the person listing above, this filter has no Disabled or licensing condition.
        // Only the relation type's AccessPermissionType flag and the side match narrow the rows
        // before the access specification is applied.
        var q = _context.ConfigurationItemRelation.Where(x => x.ConfigurationItemRelationType.AccessPermissionType
            && (x.ParentConfigurationItemId == id || x.ChildConfigurationItemId == id));
        var specifications = new ConfigurationItemRelationAccessibleSpecification(accessLevels).ToExpression();

        // Rows are grouped by child and parent but not by relation type. One person–asset pair
        // linked by several access-permission types therefore yields a single record.
        var relations = await q.Where(specifications)
                               .OrderBy(x => x.ChildConfigurationItem.Name)
                               .Select(x => new
                               {
                                   RelationTypeId = x.ConfigurationItemRelationType.Id,
                                   RelationParentId = x.ParentConfigurationItem.Id,
                                   RelationChildId = x.ChildConfigurationItem.Id
                               })
                               .GroupBy(x => new { x.RelationChildId, x.RelationParentId })
                               .Take(5000)
                               .ToListAsync();

        // The Take(5000) above limits the number of groups, not relations, because it is applied
        // after GroupBy.
        var accessPermissionProtocolList = new List<AccessPermissionProtocolDto>();
        foreach (var relation in relations)
        {
            // AssetId is the end that is not id. A relation with parent id and child A gives
            // AssetId A, and one with parent A and child id also gives A. If both ends equal id,
            // the parent side, id itself, is used.
            var accessPermissionProtocol = new AccessPermissionProtocolDto
            {
                PersonId = id,
                AssetId = relation.Key.RelationChildId == id ? relation.Key.RelationParentId : relation.Key.RelationChildId,
            };

            // Each group adds exactly one entry, so the list length equals the number of groups,
            // at most 5000.
            accessPermissionProtocolList.Add(accessPermissionProtocol);
        }

        return accessPermissionProtocolList;
    }

    /// <summary>
    /// Lists protocol entries for access-permission relations that touch any of issueIds on either
    /// side. An empty issueIds matches nothing, because Contains is then false for every row, and
    /// the result is an empty list.
    /// </summary>
    public async Task<List<AccessPermissionProtocolDto>> GetAccessPermissionProtocolListForIssues(List<Guid> issueIds)
    {
        // Unlike the person variant, this query applies no access-level specification and no
        // Disabled filter. The grouping key also includes the relation type, so one issue–asset
        // pair linked by two access-permission types yields two records.
        var relations = await _context.ConfigurationItemRelation.Where(x => x.ConfigurationItemRelationType.AccessPermissionType && (issueIds.Contains(x.ParentConfigurationItemId) || issueIds.Contains(x.ChildConfigurationItemId)))
                               .OrderBy(x => x.ChildConfigurationItem.Name)
                               .Select(x => new
                               {
                                   RelationTypeId = x.ConfigurationItemRelationType.Id,
                                   RelationParentId = x.ParentConfigurationItem.Id,
                                   RelationChildId = x.ChildConfigurationItem.Id
                               })
                               .GroupBy(x => new { x.RelationChildId, x.RelationParentId, x.RelationTypeId })
                               .Take(5000)
                               .ToListAsync();

        // Groups are processed in the order the query returns them. Only the group key is read, so
        // the member rows do not affect the entries.
        var accessPermissionProtocolList = new List<AccessPermissionProtocolDto>();
        foreach (var relation in relations)
        {
            // Whichever side of the relation holds an issue id becomes PersonId, and the other
            // side becomes AssetId. If both sides are issues, the parent wins.
            var accessPermissionProtocol = new AccessPermissionProtocolDto
            {
                PersonId = issueIds.Contains(relation.Key.RelationParentId) ? relation.Key.RelationParentId : relation.Key.RelationChildId,
                AssetId = issueIds.Contains(relation.Key.RelationParentId) ? relation.Key.RelationChildId : relation.Key.RelationParentId,
            };

            accessPermissionProtocolList.Add(accessPermissionProtocol);
        }

        return accessPermissionProtocolList;
    }
    }
