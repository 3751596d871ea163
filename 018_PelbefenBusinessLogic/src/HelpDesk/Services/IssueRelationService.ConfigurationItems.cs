/*
 * Syncs an issue's configuration item links with a requested set of CI ids. Existing relations are
 * split into those to add, update and remove. New relations get their attribute values from the
 * supplied input, and existing ones have their values replaced only when input is given for them.
 * Only additions and removals are returned as attribute changes.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.BusinessLogic.HelpDesk.Services;
using IssueRelation = Pelbefen.Domain.Entities.HelpDesk.IssueRelation;

public partial class IssueRelationService
{

    public async Task<List<AttributeChange>> UpdateConfigurationItems(Guid issueId, List<Guid> ciIds, List<AttributeValueForManipulationDto>? attributes = null, List<AttributeDefinition>? definitions = null)
    {
        List<AttributeChange> changes = new();
        // Attribute values are loaded with the relations because the update pass below removes
        // each existing value by id.
        var existingCIRelations = (await context.IssueRelationRepository.GetIssueConfigurationItemsRelationsForAttribute(issueId, null, new DataQuery().AddWith(nameof(IssueRelation.AttributeValues)))).Data;
        // Example: existing links {A, B} and ciIds {B, C} give add {C}, remove {A}, update {B}.
        var ciToAdd = ciIds.Where(id => !existingCIRelations.Any(c => c.ConfigurationItemId == id)).ToList();
        var ciRelationsToRemove = existingCIRelations.Where(c => !ciIds.Any(id => id == c.ConfigurationItemId)).ToList();
        var ciRelationsToUpdate = existingCIRelations.Where(c => ciIds.Any(id => id == c.ConfigurationItemId)).ToList();
        // The removed ids are already among the existing ids, so this list can repeat ids. Its
        // purpose is to fetch CI names for both the add and remove loops.
        var allIds = existingCIRelations.Select(c => c.ConfigurationItemId!.Value).Concat(ciToAdd).Concat(ciRelationsToRemove.Select(c => c.ConfigurationItemId!.Value)).ToList();
        var allCIs = (await context.ConfigurationItemRepository.GetForIds(allIds)).Data;
        foreach (var ciId in ciToAdd)
        {
            var relation = new IssueRelation { Id = Guid.NewGuid(), IssueId = issueId, ConfigurationItemId = ciId, DralaDexId = context.DralaDexId, CreatedDate = DateTime.UtcNow };
            // Entries from every attribute DTO are flattened, and the first entry whose IdValue
            // matches this CI is used.
            var valueWithAttributes = attributes?.Where(x => x.IdValueWithAttributesList is not null).SelectMany(x => x.IdValueWithAttributesList!).FirstOrDefault(x => x.IdValue == ciId);
            if (valueWithAttributes is not null)
            {
                foreach (var attr in valueWithAttributes.Attributes)
                {
                    // definitions must be non-null whenever attribute input matches a CI. A
                    // missing definition is passed on as null.
                    var definition = definitions!.FirstOrDefault(x => x.Id == attr.AttributeId);
                    relation.UpdateAttributeValue(definition, attr);
                }

                foreach (var attributeValue in relation.AttributeValues)
                {
                    await context.IssueRelationAttributeValueRepository.AddAsync(attributeValue);
                }
            }

            await context.IssueRelationRepository.AddAsync(relation);

            // First throws if GetForIds did not return this CI.
            var ci = allCIs.First(d => d.Id == ciId);
            changes.Add(AddAttribute(ciId, ci.Name, SystemAttributeCode.IssueConfigurationItems));
        }

        foreach (var relation in ciRelationsToUpdate)
        {
            var valueWithAttributes = attributes?.Where(x => x.IdValueWithAttributesList is not null).SelectMany(x => x.IdValueWithAttributesList!).FirstOrDefault(x => x.IdValue == relation.ConfigurationItemId);
            // With no matching attribute entry, the relation's stored values are left untouched.
            if (valueWithAttributes is not null)
            {
                // Every stored value is deleted first, so each one is replaced rather than merged.
                foreach (var attributeValue in relation.AttributeValues)
                {
                    await context.IssueRelationAttributeValueRepository.RemoveAsync(attributeValue.Id);
                }

                foreach (var attr in valueWithAttributes.Attributes)
                {
                    var definition = definitions!.FirstOrDefault(x => x.Id == attr.AttributeId);
                    relation.UpdateAttributeValue(definition, attr);
                }

                foreach (var attributeValue in relation.AttributeValues)
                {
                    await context.IssueRelationAttributeValueRepository.AddAsync(attributeValue);
                }
            }
        }

        // Each removal is logged under the relation's id and the CI's name, whereas each addition
        // is logged under the CI id.
        foreach (var relation in ciRelationsToRemove)
        {
            await context.IssueRelationRepository.RemoveAsync(relation.Id);

            var ci = allCIs.First(c => c.Id == relation.ConfigurationItemId);
            changes.Add(RemoveAttribute(relation.Id, ci.Name, SystemAttributeCode.IssueConfigurationItems));
        }

        // Updated relations contribute no entries.
        return changes;
    }
}
