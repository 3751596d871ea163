/*
 * Synchronizes an issue's asset relations, per attribute, with the asset ids given in a dictionary
 * keyed by attribute id. For each attribute it loads the stored relations with their attribute
 * values. It then adds relations for newly listed assets, rewrites the attribute values of
 * relations still listed, and removes relations whose asset is no longer listed. Attribute values
 * come from the IdValueWithAttributesDto whose IdValue equals the asset id. Each added or removed
 * relation is recorded as an AttributeChange in the returned list.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json.Linq;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Products;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.DataAccess.Core;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.BusinessLogic.HelpDesk.Services;
using IssueRelation = Pelbefen.Domain.Entities.HelpDesk.IssueRelation;

public partial class IssueRelationService
{
	public async Task<List<AttributeChange>?> AddUpdateRemoveAssetRelationToAttribute(
	Guid issueId,
	Dictionary<Guid, List<Guid>> attributeWithAssetIds,
	List<AttributeValueForManipulationDto>? attributes,
	List<AttributeDefinition> definitions)
	{
		var attributeChanges = new List<AttributeChange>();

		foreach (var attibuteId in attributeWithAssetIds)
		{
			var result = await context.IssueRelationRepository.GetIssueAssetRelationsForAttributeWithAttributeValues(issueId, attibuteId.Key);

			var existingAssetRelations = result.Data;

			// Set difference by asset id: with stored assets {A, B} and requested {B, C}, C is
			// added, A is removed and B falls into the update set.
			var assetRelationsForAdding = attibuteId.Value.Where(assetId => !existingAssetRelations.Exists(rel => rel.AssetId == assetId)).ToList();

			var assetRelationsForRemoving = existingAssetRelations.Where(rel => !attibuteId.Value.Exists(assetId => assetId == rel.AssetId)).ToList();

			//asset(ci)object Rel add
			foreach (var id in assetRelationsForAdding)
			{
				var assetRelation = new IssueRelation()
				{
					IssueId = issueId,
					AssetId = id,
					CreatedDate = DateTime.UtcNow,
					AttributeId = attibuteId.Key,
				};

				//medzi asset rel a entity select box sa prenesu atributy z dto
				var attrValues = attributes?.SelectMany(x => x.IdValueWithAttributesList ?? Enumerable.Empty<IdValueWithAttributesDto>()).FirstOrDefault(x => x.IdValue == id);

				// When no DTO entry matches the asset, the relation is still added, just without
				// attribute values.
				if (attrValues is not null)
				{
					foreach (var attr in attrValues.Attributes)
					{
						// FirstOrDefault yields null when no definition has this id, and that null
						// is passed on as is.
						var definition = definitions.FirstOrDefault(x => x.Id == attr.AttributeId);

						assetRelation.UpdateAttributeValue(definition, attr);
					}

					// OrderIndex numbers the values 0, 1, 2… in the order they sit on the new
					// relation; the update path below sets no OrderIndex.
					var order = 0;
					foreach(var val in assetRelation.AttributeValues)
					{
						val.OrderIndex = order++;
						await context.IssueRelationAttributeValueRepository.AddAsync(val);
					}
				}

				await context.IssueRelationRepository.AddAsync(assetRelation);

				var assetName = await context.AssetRepository.GetAssetName(id);
				attributeChanges.Add(AddAttribute(id, assetName, SystemAttributeCode.IssueAssets, attibuteId.Key));
			}

			var issueAssetRelationsForUpdate = existingAssetRelations.Where(rel => attibuteId.Value.Exists(assetId => assetId == rel.AssetId)).ToList();

			foreach (var r in issueAssetRelationsForUpdate)
			{
				//medzi asset rel a entity select box sa prenesu atributy z dto
				var attrValues = attributes?.SelectMany(x => x.IdValueWithAttributesList ?? Enumerable.Empty<IdValueWithAttributesDto>()).FirstOrDefault(x => x.IdValue == r.AssetId);

				if (attrValues is not null)
				{
					// Stored values are deleted by id before the DTO values are reapplied;
					// relations without a matching DTO entry keep their values unchanged.
					foreach (var val in r.AttributeValues)
					{
						await context.IssueRelationAttributeValueRepository.RemoveAsync(val.Id);
					}

					foreach (var attr in attrValues.Attributes)
					{
						var definition = definitions.FirstOrDefault(x => x.Id == attr.AttributeId);

						r.UpdateAttributeValue(definition, attr);
					}

					foreach (var val in r.AttributeValues)
					{
						await context.IssueRelationAttributeValueRepository.AddAsync(val);
					}
				}

			}

			//asset(ci)object Rel remove
			foreach (var r in assetRelationsForRemoving)
			{
				await context.IssueRelationRepository.RemoveAsync(r.Id);

				var assetName = await context.AssetRepository.GetAssetName(r.AssetId!.Value);

				// The removal entry carries the relation id, whereas the add entry above carries
				// the asset id.
				attributeChanges.Add(RemoveAttribute(r.Id, assetName, SystemAttributeCode.IssueAssets, attibuteId.Key));
			}
		}

		// An empty dictionary yields an empty list.
		return attributeChanges;
	}
}
