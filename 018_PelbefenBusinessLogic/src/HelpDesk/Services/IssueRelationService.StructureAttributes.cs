/*
 * Brings an issue's relations to configuration items, location structures and organizational
 * structures in line with requested id lists, one attribute at a time. Each method walks a
 * dictionary that maps an attribute id to the wanted target ids. For each attribute it loads the
 * issue's existing relations, diffs them by target id, and calls add or remove on the repositories
 * of the shared context. Every added or removed relation also yields an AttributeChange built by
 * AddAttribute or RemoveAttribute with the target's name, and these changes are returned together.
 * Only the configuration-item method also writes per-relation attribute values, taken from the
 * supplied DTOs and definitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acc = Pelbefen.DataAccess.Entities.Models;
using CMDBD = Pelbefen.Domain.Entities.CMDB;
using Dom = Pelbefen.Domain.Entities;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.HelpDesk;



namespace Pelbefen.BusinessLogic.HelpDesk.Services
{
    using IssueRelation = Pelbefen.Domain.Entities.HelpDesk.IssueRelation;
    public partial class IssueRelationService
    {
        // ATTRIBUTE CONNECTIONS SECTION BEGIN

        public async Task<List<CMDBD.Attributes.AttributeChange>> UpdateAttributesConfigurationItems(Guid issueId, Dictionary<Guid, List<Guid>> ciIds, List<AttributeValueForManipulationDto> attributes = null, List<CMDBD.Attributes.AttributeDefinition> definitions = null)
        {
            // Changes from every attribute in the dictionary go into this one list, so an empty
            // dictionary returns an empty list and touches nothing.
            var changes = new List<CMDBD.Attributes.AttributeChange>();
            foreach (KeyValuePair<Guid, List<Guid>> item in ciIds)
            {
                // load existing issue relations only for current attribute
                var ciExistingRelationsResult = await context.IssueRelationRepository.GetIssueConfigurationItemsRelationsForAttribute((Guid)issueId, item.Key, new DataQuery().AddWith("AttributeValues"));
                // The diff is by ConfigurationItemId. If existing relations are {A,B} and the
                // request is {B,C}, then C is connected, A is removed and B is updated. A
                // requested id listed twice that is not yet related passes the filter twice and
                // gets two new relations.
                var existingCIRelations = ciExistingRelationsResult.Data;
                // ids of new connections
                var ciRelationsToConnect = item.Value.Where(id => !existingCIRelations.Any(c => c.ConfigurationItemId == id)).ToList();
                // existing connections, which will be removed
                var ciRelationsToRemove = existingCIRelations.Where(c => !item.Value.Any(id => id == c.ConfigurationItemId)).ToList();
                // existing connections, which will be updated
                var ciRelationsToUpdate = existingCIRelations.Where(c => item.Value.Any(id => id == c.ConfigurationItemId)).ToList();

                //create new relations
                foreach (var ciId in ciRelationsToConnect)
                {
                    var relation = new IssueRelation
                    {
                        IssueId = issueId,
                        ConfigurationItemId = ciId,
                        DralaDexId = context.DralaDexId,
                        CreatedDate = DateTime.UtcNow,
                        AttributeId = item.Key
                    };

                    // Flattens the lists of every DTO, treating a null list as empty, and takes
                    // the first entry whose IdValue matches this item. With no match, or with
                    // attributes null, the relation is still created but carries no attribute
                    // values.
                    var valueWithAttributes = attributes?.SelectMany(x => x.IdValueWithAttributesList ?? Enumerable.Empty<IdValueWithAttributesDto>()).FirstOrDefault(x => x.IdValue == ciId);
                    if (valueWithAttributes != null)
                    {
                        foreach (var attr in valueWithAttributes.Attributes)
                        {
                            // The definition is matched by attribute id, and FirstOrDefault gives
                            // null when none matches; that result goes to UpdateAttributeValue as
                            // is.
                            var attributeDefinition = definitions.FirstOrDefault(x => x.Id == attr.AttributeId);

                            relation.UpdateAttributeValue(attributeDefinition, attr);
                        }

                        // Values get consecutive OrderIndex numbers in the order
                        // relation.AttributeValues yields them, so three values get 0, 1 and 2.
                        // Each value is added to its own repository before the relation itself.
                        int orderIndex = 0;
                        foreach (var ci in relation.AttributeValues)
                        {
                            ci.OrderIndex = orderIndex++;
                            await context.IssueRelationAttributeValueRepository.AddAsync(ci);
                        }
                    }

                    await context.IssueRelationRepository.AddAsync(relation);

                    // The name is looked up only to build the change record, which is tagged with
                    // the IssueConfigurationItems code and the current attribute id.
                    var ciName = await context.ConfigurationItemRepository.GetConfigurationItemName(ciId);
                    changes.Add(AddAttribute(ciId, ciName, SystemAttributeCode.IssueConfigurationItems, item.Key));
                }

                //update existing relations
                foreach (var r in ciRelationsToUpdate)
                {
                    // An existing relation's values are replaced only when the request carries a
                    // payload for its item. Otherwise the stored values stay untouched, and
                    // updates never add to the returned changes.
                    var valueWithAttributes = attributes?.SelectMany(x => x.IdValueWithAttributesList ?? Enumerable.Empty<IdValueWithAttributesDto>()).FirstOrDefault(x => x.IdValue == r.ConfigurationItemId);
                    if (valueWithAttributes != null)
                    {
                        // Every stored value is removed by id first. After UpdateAttributeValue
                        // applies the incoming attributes, every value then in r.AttributeValues
                        // is added again.
                        foreach (var av in r.AttributeValues)
                            await context.IssueRelationAttributeValueRepository.RemoveAsync(av.Id);

                        foreach (var attr in valueWithAttributes.Attributes)
                        {
                            var attributeDefinition = definitions.FirstOrDefault(x => x.Id == attr.AttributeId);

                            r.UpdateAttributeValue(attributeDefinition, attr);
                        }

                        foreach (var ci in r.AttributeValues)
                            await context.IssueRelationAttributeValueRepository.AddAsync(ci);
                    }
                }

                //remove issue relations that are not used anymore
                foreach (var relation in ciRelationsToRemove)
                {
                    // A relation whose item is no longer requested is removed by its own id, and
                    // that same relation id is passed to RemoveAttribute in the change record.
                    await context.IssueRelationRepository.RemoveAsync(relation.Id);

                    var ciName = await context.ConfigurationItemRepository.GetConfigurationItemName((Guid)relation.ConfigurationItemId);
                    changes.Add(RemoveAttribute(relation.Id, ciName, SystemAttributeCode.IssueConfigurationItems, item.Key));
                }
            }

            return changes;
        }

        /// <summary>
        /// Follows the same per-attribute diff for location structures, but has no update step and
        /// writes no attribute values. Its change records carry the IssueLocationStructure code
        /// without an attribute id.
        /// </summary>
        public async Task<List<CMDBD.Attributes.AttributeChange>> UpdateAttributesLocationStructures(Guid issueId, Dictionary<Guid, List<Guid>> attributeWithLocationStructuresIds)
        {
            var changes = new List<CMDBD.Attributes.AttributeChange>();

            foreach (KeyValuePair<Guid, List<Guid>> item in attributeWithLocationStructuresIds)
            {
                var lsExistingRelationsResult = await context.IssueRelationRepository.GetIssueLocationStructureRelationsForAttributeWithAttributeValues(issueId, item.Key);
                var existingLSRelations = lsExistingRelationsResult.Data;

                // The diff is by LocationStructureId. If existing relations are {X,Y} and the
                // request is {Y}, X is removed and nothing is added, while Y stays untouched.
                var lsRelationsToConnect = item.Value.Where(id => !existingLSRelations.Any(x => x.LocationStructureId == id)).ToList();
                var lsRelationsToRemove = existingLSRelations.Where(x => !item.Value.Any(id => id == x.LocationStructureId)).ToList();

                foreach (var id in lsRelationsToConnect)
                {
                    var relation = new IssueRelation
                    {
                        IssueId = issueId,
                        LocationStructureId = id,
                        CreatedDate = DateTime.UtcNow,
                        AttributeId = item.Key
                    };
                    // The new relation is added first, and then the structure's name is fetched
                    // for the change entry.
                    await context.IssueRelationRepository.AddAsync(relation);

                    var lsName = await context.LocationStructureRepository.GetName(id);
                    changes.Add(AddAttribute(id, lsName, SystemAttributeCode.IssueLocationStructure));
                }

                foreach (var relation in lsRelationsToRemove)
                {
                    // The relation is removed by id, and the name comes from its
                    // LocationStructureId, which is cast to Guid.
                    await context.IssueRelationRepository.RemoveAsync(relation.Id);

                    var lsName = await context.LocationStructureRepository.GetName((Guid)relation.LocationStructureId);
                    changes.Add(RemoveAttribute(relation.Id, lsName, SystemAttributeCode.IssueLocationStructure));
                }
            }


            // Contains one add or remove entry for each relation changed, across all attributes.
            return changes;
        }

        /// <summary>
        /// Mirrors the location-structure method for organizational structures. Targets are matched
        /// by OrganizationalStructureId, and names come from GetOUName.
        /// </summary>
        public async Task<List<CMDBD.Attributes.AttributeChange>> UpdateAttributesOrganizationalStructures(Guid issueId, Dictionary<Guid, List<Guid>> attributeWithOrganizationalStructureIds)
        {
            var changes = new List<CMDBD.Attributes.AttributeChange>();

            foreach (KeyValuePair<Guid, List<Guid>> item in attributeWithOrganizationalStructureIds)
            {
                var osExistingRelationsResult = await context.IssueRelationRepository.GetIssueOrganizationalStructureRelationsForAttributeWithAttributeValues(issueId, item.Key);
                var existingOSRelations = osExistingRelationsResult.Data;

                // Ids that are requested but not yet related are connected, and relations whose id
                // is absent from the request are removed. Relations whose id is requested are left
                // as they are.
                var osRelationsToConnect = item.Value.Where(id => !existingOSRelations.Any(x => x.OrganizationalStructureId == id)).ToList();
                var osRelationsToRemove = existingOSRelations.Where(x => !item.Value.Any(id => id == x.OrganizationalStructureId)).ToList();

                foreach (var id in osRelationsToConnect)
                {
                    var relation = new IssueRelation
                    {
                        IssueId = issueId,
                        OrganizationalStructureId = id,
                        CreatedDate = DateTime.UtcNow,
                        AttributeId = item.Key
                    };
                    await context.IssueRelationRepository.AddAsync(relation);

                    // The change entry uses the IssueOrganizationalStructure code and, as in the
                    // location method, no attribute id.
                    var osName = await context.OrganizationalStructuresRepository.GetOUName(id);
                    changes.Add(AddAttribute(id, osName, SystemAttributeCode.IssueOrganizationalStructure));
                }

                foreach (var relation in osRelationsToRemove)
                {
                    await context.IssueRelationRepository.RemoveAsync(relation.Id);

                    // The name is looked up after the removal call, using the relation's
                    // OrganizationalStructureId cast to Guid.
                    var osName = await context.OrganizationalStructuresRepository.GetOUName((Guid)relation.OrganizationalStructureId);
                    changes.Add(RemoveAttribute(relation.Id, osName, SystemAttributeCode.IssueOrganizationalStructure));
                }
            }

            // Returns the accumulated adds and removes, which is empty when no attribute's
            // relations differ from the request.
            return changes;
        }

        // ATTRIBUTE CONNECTIONS SECTION END
    }
}
