/*
 * Works one attribute id at a time. It loads the issue's stored asset relations for that attribute
 * with their values, then splits them against the listed asset ids into links to connect, update
 * and remove. Rewriting the values of kept links adds no AttributeChange. The method never calls
 * CommitAsync, so every repository call here is left uncommitted when it returns.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.HelpDesk;

namespace Pelbefen.BusinessLogic.HelpDesk.Services
{
    using IssueRelation = Pelbefen.Domain.Entities.HelpDesk.IssueRelation;

    public partial class IssueRelationService
    {
        /// <summary>
        /// Syncs the assets held in each asset attribute of the issue (attribute id to asset ids):
        /// links missing assets with their relation attribute values, rewrites the values of kept
        /// links and removes links no longer listed. Returns one change per added or removed link.
        /// </summary>
        public async Task<List<AttributeChange>> UpdateAttributesAssets(Guid issueId, Dictionary<Guid, List<Guid>> assetIds, List<AttributeValueForManipulationDto> attributes = null, List<AttributeDefinition> definitions = null)
        {
            var changes = new List<AttributeChange>();
            foreach (var item in assetIds)
            {
                var existingRelations = (await context.IssueRelationRepository.GetIssueAssetRelationsForAttributeWithAttributeValues(issueId, item.Key)).Data;
                // Example: stored assets A and B, listed B and C give toConnect C, toUpdate B and
                // toRemove A; an id listed twice that has no relation yet gets two new relations.
                var toConnect = item.Value.Where(id => !existingRelations.Any(r => r.AssetId == id)).ToList();
                var toRemove = existingRelations.Where(r => !item.Value.Any(id => id == r.AssetId)).ToList();
                var toUpdate = existingRelations.Where(r => item.Value.Any(id => id == r.AssetId)).ToList();

                foreach (var assetId in toConnect)
                {
                    var relation = new IssueRelation
                    {
                        IssueId = issueId,
                        AssetId = assetId,
                        DralaDexId = context.DralaDexId,
                        CreatedDate = DateTime.UtcNow,
                        AttributeId = item.Key
                    };

                    // The values for a new asset come from the first IdValueWithAttributesList
                    // entry, across all attribute DTOs, whose IdValue is that asset id; with no
                    // attributes or no match the relation is added without values.
                    var valueWithAttributes = attributes?.SelectMany(x => x.IdValueWithAttributesList ?? Enumerable.Empty<IdValueWithAttributesDto>()).FirstOrDefault(x => x.IdValue == assetId);
                    if (valueWithAttributes != null)
                    {
                        foreach (var attr in valueWithAttributes.Attributes)
                        {
                            relation.UpdateAttributeValue(definitions?.FirstOrDefault(x => x.Id == attr.AttributeId), attr);
                        }

                        // OrderIndex is numbered 0, 1, 2 in the order of relation.AttributeValues;
                        // this numbering happens only for new links.
                        int orderIndex = 0;
                        foreach (var value in relation.AttributeValues)
                        {
                            value.OrderIndex = orderIndex++;
                            await context.IssueRelationAttributeValueRepository.AddAsync(value);
                        }
                    }

                    await context.IssueRelationRepository.AddAsync(relation);
                    // The change carries the asset id and the asset's name, read with one extra
                    // lookup per added link.
                    changes.Add(AddAttribute(assetId, await context.AssetRepository.GetAssetName(assetId), SystemAttributeCode.IssueAssets, item.Key));
                }

                foreach (var relation in toUpdate)
                {
                    var valueWithAttributes = attributes?.SelectMany(x => x.IdValueWithAttributesList ?? Enumerable.Empty<IdValueWithAttributesDto>()).FirstOrDefault(x => x.IdValue == relation.AssetId);
                    // A kept link with no values sent keeps its stored values untouched.
                    if (valueWithAttributes == null)
                    {
                        continue;
                    }

                    // The stored values are removed by id first, then rebuilt on the relation from
                    // the sent attributes, and every value in relation.AttributeValues is added
                    // again.
                    foreach (var value in relation.AttributeValues)
                        await context.IssueRelationAttributeValueRepository.RemoveAsync(value.Id);

                    foreach (var attr in valueWithAttributes.Attributes)
                    {
                        relation.UpdateAttributeValue(definitions?.FirstOrDefault(x => x.Id == attr.AttributeId), attr);
                    }

                    foreach (var value in relation.AttributeValues)
                        await context.IssueRelationAttributeValueRepository.AddAsync(value);
                }

                foreach (var relation in toRemove)
                {
                    await context.IssueRelationRepository.RemoveAsync(relation.Id);
                    // Here the change carries the relation id, while added links carry the asset
                    // id.
                    changes.Add(RemoveAttribute(relation.Id, await context.AssetRepository.GetAssetName(relation.AssetId.Value), SystemAttributeCode.IssueAssets, item.Key));
                }
            }

            return changes;
        }
    }
}
