/*
 * Brings an issue's file-attachment and asset relations in line with a requested list of ids and
 * returns the attribute changes that describe each link added or removed. UpdateFileAttachments
 * and UpdateAssets each load the issue's existing relations, split the requested ids into ones to
 * add and relations to remove, and batch-load the linked file resources or assets to get their
 * names. They then queue additions and removals through the repositories on the shared context.
 * UpdateAssets also rewrites per-relation attribute values for assets kept in the list.
 * AddFileAttachmentToIssue adds one attachment link without comparing against existing relations.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.Services;

public partial class IssueRelationService
{
    public async Task<List<Domain.Entities.CMDB.Attributes.AttributeChange>> UpdateFileAttachments(Guid issueId
        , List<Guid> fileAttachmentsIds, bool contentAttachments = false)
    {

        // A null context id stands for plain attachments. If content attachments are requested but
        // no matching context is found, the id stays null and the method works on the plain
        // attachments instead.
        Guid? issueRelationContextId = null;
        if (contentAttachments)
        {
            var contentRelationCategory = await context.IssueRelationContextRepository.GetBySystemCodeAsync(IssueAttachmentRelationContextCode.ContentAttachment);
            issueRelationContextId = contentRelationCategory.Data?.FirstOrDefault()?.Id;
        }
        List<Domain.Entities.CMDB.Attributes.AttributeChange> changes = new List<Domain.Entities.CMDB.Attributes.AttributeChange>();
        var existingFileAttachmentsBase = await context.IssueRelationRepository.GetIssueFileAttachmentRelations(issueId);
        // Only relations in the chosen context are compared, so syncing content attachments never
        // removes plain attachments of the same issue, and syncing plain attachments never removes
        // content attachments.
        List<Domain.Entities.HelpDesk.IssueRelation> existingFileAttachments = existingFileAttachmentsBase.Data.Where(x => x.IssueRelationContextId == issueRelationContextId).ToList() ;
        // CALCULATE CHANGES
        var fileAttachmentsToAdd = fileAttachmentsIds.Where(id => !existingFileAttachments.Any(d => d.FileAttachmentId == id)).ToList();
        var fileAttachmentsToRemove = existingFileAttachments
            .Where(d => !fileAttachmentsIds.Any(id => id == d.FileAttachmentId)).ToList();

        // EXECUTE CHANGES
        List<Guid> fileAttachmentIdsForQuery = existingFileAttachments
            .Select(d => d.FileAttachmentId!.Value)
            .Concat(fileAttachmentsToAdd)
            .Concat(fileAttachmentsToRemove.Select(d => d.FileAttachmentId!.Value)).ToList();
        // One batch lookup supplies names for both loops below.
        List<Domain.Entities.FileResource> allFileAttachments = await context.FileResourceRepository.GetAllAsync(fileAttachmentIdsForQuery);
        foreach (var fileAttachmentId in fileAttachmentsToAdd)
        {
            // If a requested id has no file resource in the lookup, First throws, and additions
            // queued earlier in this loop stay queued.
            var fileAttachment = allFileAttachments.First(d => d.Id == fileAttachmentId);
            // The relation is built here so that it carries the same context as the compared
            // relations; the file name comes from the batch lookup above.
            Domain.Entities.HelpDesk.IssueRelation fileAttachmentRelation = new Domain.Entities.HelpDesk.IssueRelation()
            {
                Id = Guid.NewGuid(),
                IssueId = issueId,
                FileAttachmentId = fileAttachmentId,
                IssueRelationContextId = issueRelationContextId,
                DralaDexId = context.DralaDexId,
                CreatedDate = DateTime.UtcNow
            };
            await context.IssueRelationRepository.AddAsync(fileAttachmentRelation);
            // Added entries are keyed by the file attachment id.
            changes.Add(AddAttribute(fileAttachmentId, fileAttachment.Name, SystemAttributeCode.IssueAttachments));
        }
        foreach (Domain.Entities.HelpDesk.IssueRelation fileAttachment in fileAttachmentsToRemove)
        {
            // Removed entries are keyed by the relation's own id, not by the file id used for
            // additions; the name still comes from the file resource.
            await context.IssueRelationRepository.RemoveAsync(fileAttachment.Id);
            var fileAttachmentEntity = allFileAttachments.First(d => d.Id == fileAttachment.FileAttachmentId!.Value);
            changes.Add(
                RemoveAttribute(fileAttachment.Id
                , fileAttachmentEntity.Name
                , SystemAttributeCode.IssueAttachments));
        }
        return changes;
    }
    /// <summary>
    /// Adds the link unconditionally and with no relation context, so a file that is already linked
    /// gets a second relation. The name lookup runs only when the caller does not pass a name.
    /// </summary>
    public async Task<Domain.Entities.CMDB.Attributes.AttributeChange> AddFileAttachmentToIssue(Guid issueId, Guid fileAttachmentId, string? fileName = null)
    {
        if (fileName == null)
        {
            fileName = await context.FileResourceRepository.GetFileResourceName(fileAttachmentId);
        }
        Domain.Entities.HelpDesk.IssueRelation fileAttachmentRelation = new Domain.Entities.HelpDesk.IssueRelation()
        {
            Id = Guid.NewGuid(),
            IssueId = issueId,
            FileAttachmentId = fileAttachmentId,
            DralaDexId = context.DralaDexId,
            CreatedDate = DateTime.UtcNow
        };
        await context.IssueRelationRepository.AddAsync(fileAttachmentRelation);
        return AddAttribute(fileAttachmentId, fileName, SystemAttributeCode.IssueAttachments);
    }

    /// <summary>
    /// Works like UpdateFileAttachments but sorts assets into three groups. Example: existing {X,
    /// Y}, requested {Y, Z}: Z is added, Y is updated, and X is removed. Only additions and
    /// removals appear in the returned changes.
    /// </summary>
    public async Task<List<Domain.Entities.CMDB.Attributes.AttributeChange>> UpdateAssets(Guid issueId, List<Guid> assetIds, List<AttributeValueForManipulationDto>? attributes = null, List<AttributeDefinition>? definitions = null)
    {
        List<Domain.Entities.CMDB.Attributes.AttributeChange> changes = new List<Domain.Entities.CMDB.Attributes.AttributeChange>();
        // Attribute values are loaded with the relations because the update loop removes and
        // re-adds them.
        var existingAssetRelations = await context.IssueRelationRepository.GetIssueAssetsRelations(issueId, new DataQuery().AddWith(nameof(Domain.Entities.HelpDesk.IssueRelation.AttributeValues)));
        // CALCULATE CHANGES
        var assetsToAdd = assetIds.Where(id => !existingAssetRelations.Data.Any(c => c.AssetId == id)).ToList();
        var assetRelationsToRemove = existingAssetRelations.Data
            .Where(c => !assetIds.Any(id => id == c.AssetId)).ToList();
        var assetRelationsToUpdate = existingAssetRelations.Data
            .Where(c => assetIds.Any(id => id == c.AssetId)).ToList();
        // EXECUTE CHANGES
        List<Guid> assetIdsForQuery = existingAssetRelations.Data
            .Select(c => c.AssetId!.Value)
            .Concat(assetsToAdd)
            .Concat(assetRelationsToRemove.Select(c => c.AssetId!.Value)).ToList();
        // An id in assetsToAdd with no matching asset makes First at the end of the add loop
        // throw.
        List<Asset> allAssets = (await context.AssetRepository.GetAsync(assetIdsForQuery)).Data;
        foreach (var assetId in assetsToAdd)
        {
            Domain.Entities.HelpDesk.IssueRelation issueRelation = new Domain.Entities.HelpDesk.IssueRelation()
            {
                Id = Guid.NewGuid(),
                IssueId = issueId,
                AssetId = assetId,
                DralaDexId = context.DralaDexId,
                CreatedDate = DateTime.UtcNow
            };
            // All IdValueWithAttributesList entries from every payload item are flattened, and the
            // first one for this asset wins; later entries for the same asset are ignored.
            var attributeValues = attributes?.Where(x => x.IdValueWithAttributesList != null)
                               .SelectMany(x => x.IdValueWithAttributesList)
                               .FirstOrDefault(x => x.IdValue == assetId);
            if (attributeValues != null)
            {
                foreach (var attr in attributeValues.Attributes)
                {
                    // The definition is matched by attribute id and passed to UpdateAttributeValue
                    // as found, including when no definition matches.
                    var definition = definitions.FirstOrDefault(x => x.Id == attr.AttributeId);
                    issueRelation.UpdateAttributeValue(definition, attr);
                }
                // The attribute values built on the new relation are queued through their own
                // repository before the relation itself is added.
                foreach (var attributeValue in issueRelation.AttributeValues)
                {
                    await context.IssueRelationAttributeValueRepository.AddAsync(attributeValue);
                }
            }
            // New relations are added whether or not attribute values were supplied for them.
            await context.IssueRelationRepository.AddAsync(issueRelation);
            var assetEntity = allAssets.First(c => c.Id == assetId);
            changes.Add(AddAttribute(assetId, assetEntity.Name, SystemAttributeCode.IssueAssets));
        }
        foreach (Domain.Entities.HelpDesk.IssueRelation issueRelation in assetRelationsToUpdate)
        {
            var valueWithAttributes = attributes?.Where(x => x.IdValueWithAttributesList != null)
                               .SelectMany(x => x.IdValueWithAttributesList)
                               .FirstOrDefault(x => x.IdValue == issueRelation.AssetId);
            // A kept asset with no entry in the payload keeps its attribute values unchanged.
            if (valueWithAttributes != null)
            {
                // remove all existing attribute values of the relation
                foreach (var attributeValue in issueRelation.AttributeValues)
                {
                    // Every existing value is removed and the full set is re-added below, so
                    // values missing from the payload depend on what UpdateAttributeValue leaves
                    // in the collection.
                    await context.IssueRelationAttributeValueRepository.RemoveAsync(attributeValue.Id);
                }
                // update values of the attributes
                foreach (var attr in valueWithAttributes.Attributes)
                {
                    var definition = definitions.FirstOrDefault(x => x.Id == attr.AttributeId);
                    issueRelation.UpdateAttributeValue(definition, attr);
                }
                // and save all including updated
                foreach (var attributeValue in issueRelation.AttributeValues)
                {
                    await context.IssueRelationAttributeValueRepository.AddAsync(attributeValue);
                }
            }
        }
        // Removal drops the relation by id; its attribute values are not removed one by one here.
        foreach (Domain.Entities.HelpDesk.IssueRelation issueRelation in assetRelationsToRemove)
        {
            await context.IssueRelationRepository.RemoveAsync(issueRelation.Id);
            var assetEntity = allAssets.First(c => c.Id == issueRelation.AssetId!.Value);
            changes.Add(
                RemoveAttribute(issueRelation.Id
                , assetEntity.Name
                , SystemAttributeCode.IssueAssets));
        }
        // The list holds additions first, then removals, in the order of the input ids and the
        // existing relations.
        return changes;
    }

}
