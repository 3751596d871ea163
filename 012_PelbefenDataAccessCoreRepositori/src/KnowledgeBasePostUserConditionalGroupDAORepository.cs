/*
 * Queries the conditional user groups attached to knowledge base posts through the generic CRUD
 * base, which works on the set GetEntityRepository returns; the per-post lookup filters by post id
 * and hands the query to the base GetAllAsync.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;

public class KnowledgeBasePostUserConditionalGroupDAORepository :
    CRUDDAORepository<KnowledgeBasePostUserConditionalGroup, KnowledgeBasePostUserConditionalGroupEF>
{
    public KnowledgeBasePostUserConditionalGroupDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override DbSet<KnowledgeBasePostUserConditionalGroupEF> GetEntityRepository() => _context.KnowledgeBasePostUserConditionalGroup;

    public virtual Task<DataAccessResult<KnowledgeBasePostUserConditionalGroup>> GetAllForPostAsNoTrackingAsync(Guid postId)
    {
        // Rows come back untracked, so callers must reattach them before any change can be saved.
        var q = GetEntityRepository().Where(x => x.KnowledgeBasePostId == postId).AsNoTracking();
        return GetAllAsync(q, new DataQuery());
    }
}
