/*
 * Resolves knowledge base post relation context IDs from their system codes.
 * GetRelationContextIdBySystemCode turns a missing row into null, and
 * GetRequiredRelationContextSetAsync uses it for the contributor, reviewer and editor codes,
 * throwing one exception that names every missing context before it builds the set.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Core.Repositories;

public class KnowledgeBasePostRelationContextDAORepository :
    CRUDDAORepository<KnowledgeBasePostRelationContext, KnowledgeBasePostRelationContextEF>
{
    public KnowledgeBasePostRelationContextDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override DbSet<KnowledgeBasePostRelationContextEF> GetEntityRepository() =>
        _context.KnowledgeBasePostRelationContext;

    /// <summary>
    /// Selecting Id and taking FirstOrDefault gives Guid.Empty when no row matches, which is mapped
    /// to null; a stored row whose Id is Guid.Empty would also read as missing.
    /// </summary>
    public async Task<Guid?> GetRelationContextIdBySystemCode(Guid v)
    {
        var relationContextId = await _context.KnowledgeBasePostRelationContext.Where(x => x.SystemCode == v).Select(x => x.Id)
            .FirstOrDefaultAsync();
        return relationContextId != Guid.Empty ? relationContextId : null;
    }

    public async Task<KnowledgeBasePostRelationContextSet> GetRequiredRelationContextSetAsync()
    {
        // The three lookups are awaited one after another, since one EF context cannot run queries
        // concurrently.
        var contributorId = await GetRelationContextIdBySystemCode(KnowledgeBasePostPersonRelationContextCode.Contributor);
        var reviewerId = await GetRelationContextIdBySystemCode(KnowledgeBasePostPersonRelationContextCode.Reviewer);
        var editorId = await GetRelationContextIdBySystemCode(KnowledgeBasePostPersonRelationContextCode.Editor);

        // All three are checked before throwing so the message lists each missing one, e.g.
        // "Reviewer, Editor".
        if (!contributorId.HasValue || !reviewerId.HasValue || !editorId.HasValue)
        {
            var missingContexts = new List<string>();
            if (!contributorId.HasValue) missingContexts.Add("Contributor");
            if (!reviewerId.HasValue) missingContexts.Add("Reviewer");
            if (!editorId.HasValue) missingContexts.Add("Editor");

            throw new InvalidOperationException(
                $"Missing required KnowledgeBase post relation context IDs for: {string.Join(", ", missingContexts)}.");
        }

        // Arguments go in contributor, reviewer, editor order.
        return new KnowledgeBasePostRelationContextSet(
            contributorId.Value,
            reviewerId.Value,
            editorId.Value
        );
    }
}
