/*
 * Syncs an issue's knowledge base post links to a requested set of post ids and returns an
 * attribute change record for each link added or removed. Current relations are loaded and diffed
 * against the request, then the affected posts are fetched once so their numbers can label each
 * change. The add, remove and change helpers all build records through ChangeAttribute, which
 * yields a record only when the old and new value ids differ.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Products;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.BusinessLogic.HelpDesk.Services;

public partial class IssueRelationService
{

    public async Task<List<Domain.Entities.CMDB.Attributes.AttributeChange>> UpdateAttributesKnowledgeBasePost(
        Guid issueId, List<Guid> knowledgeBasePostIds)
    {
        List<AttributeChange> changes = [];

        var result = await context.IssueRelationRepository.GetIssueKnowledgeBasePostRelations(issueId);
        var existingKnowledgeBasePosts = result.Data;


        // Example: existing posts {A, B} and requested {B, C} give toAdd {C} and toRemove the
        // relation for A, while B is left untouched.
        var knowledgeBasePostsToAdd = knowledgeBasePostIds
            .Where(id => !existingKnowledgeBasePosts.Any(d => d.KnowledgeBasePostId == id)).ToList();
        var knowledgeBasePostsToRemove = existingKnowledgeBasePosts
            .Where(d => !knowledgeBasePostIds.Any(id => id == d.KnowledgeBasePostId)).ToList();

        // Posts for both new and dropped links are fetched, so the First lookups in each loop can
        // find their numbers.
        var ids = existingKnowledgeBasePosts.Select(d => d.KnowledgeBasePostId.Value)
            .Concat(knowledgeBasePostsToAdd)
            .Concat(knowledgeBasePostsToRemove.Select(d => d.KnowledgeBasePostId.Value)).ToList();

        var allKnowledgeBasePosts = (await context.KnowledgeBasePostRepository.GetAsync(ids, new DataQuery())).Data;

        // Add new ones
        foreach (var kbpId in knowledgeBasePostsToAdd)
        {
            var toAdd = new Domain.Entities.HelpDesk.IssueRelation
            {
                Id = Guid.NewGuid(),
                IssueId = issueId,
                KnowledgeBasePostId = kbpId,
                DralaDexId = context.DralaDexId,
                CreatedDate = DateTime.UtcNow
            };
            await context.IssueRelationRepository.AddAsync(toAdd);

            // First throws if the repository did not return a post for this id.
            var kbp = allKnowledgeBasePosts.First(d => d.Id == kbpId);
            changes.Add(AddAttribute(kbpId, kbp.Number, SystemAttributeCode.IssueKnowledgeBasePost));
        }

        // Remove others
        foreach (var kbp in knowledgeBasePostsToRemove)
        {
            await context.IssueRelationRepository.RemoveAsync(kbp.Id);
            // The lookup uses the post id, but the change record below is built from the relation
            // id.
            var knowledgePost = allKnowledgeBasePosts.First(d => d.Id == kbp.KnowledgeBasePostId);
            changes.Add(RemoveAttribute(kbp.Id, knowledgePost.Number, SystemAttributeCode.IssueKnowledgeBasePost));
        }


        return changes;
    }

    /// <summary>
    /// With no previous value, a record comes back whenever valId is non-null and null when it is
    /// null.
    /// </summary>
    private AttributeChange? RemoveAttribute(Guid? valId, string newValueStr, Guid? systemAttributeCode = null,
        Guid? attributeDefinitionId = null)
    {
        Guid? oldValueId = null;
        return ChangeAttribute(ref oldValueId, valId, newValueStr, AttributeChangeType.Delete, systemAttributeCode,
            attributeDefinitionId);
    }

    private AttributeChange? AddAttribute(Guid? valId, string newValueStr, Guid? systemAttributeCode = null,
        Guid? attributeDefinitionId = null)
    {
        Guid? oldValueId = null;
        return ChangeAttribute(ref oldValueId, valId, newValueStr, AttributeChangeType.Create, systemAttributeCode,
            attributeDefinitionId);
    }

    private AttributeChange? ChangeAttribute(ref Guid? oldValueId, Guid? newValueId, string newValueStr,
        AttributeChangeType changeType,
        Guid? systemAttributeCode = null, Guid? attributeDefinitionId = null)
    {
        // A record is produced only when exactly one id is null or both are set and differ; when
        // both are null or equal, null is returned.
        if ((oldValueId == null && newValueId != null) || (oldValueId != null && newValueId == null) ||
            (oldValueId != null && newValueId != null && !oldValueId.Equals(newValueId)))
        {
            var addValue = new AttributeChange
            {
                SystemAttributeCode = systemAttributeCode,
                AttributeDefinitionId = attributeDefinitionId,
                PreviousValueId = oldValueId,
                ValueId = newValueId,
                ValueText = newValueStr,
                ChangeType = changeType
            };

            // Through ref, the caller's old value becomes the new one, so repeating the call with
            // the same id returns null.
            oldValueId = newValueId;
            return addValue;
        }

        return null;
    }
}
