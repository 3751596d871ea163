/*
 * Answers questions about user marks on knowledge base posts, stored as rows holding a user
 * identity, a post, an integer mark type and a creation date. Each query starts from the set
 * returned by GetEntityRepository. The favourite checks filter on all three keys, and the latest
 * lookups order by creation date descending and map the row found to the domain model.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Linq;
using System.Threading.Tasks;

using AutoMapper;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class KnowledgeBasePostMarkingDAORepository : CRUDDAORepository<KnowledgeBasePostMarking, KnowledgeBasePostMarkingEF>
    {
        public KnowledgeBasePostMarkingDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        /// <summary>
        /// Each query in this class starts from this set.
        /// </summary>
        protected override DbSet<KnowledgeBasePostMarkingEF> GetEntityRepository()
        {
            return _context.KnowledgeBasePostMarking;
        }

        /// <summary>
        /// True when at least one favourite row exists, so duplicate rows for the same pair still
        /// give true.
        /// </summary>
        public async Task<bool> GetIsFavouriteAsync(Guid identityId, Guid postId)
        {
            return await GetEntityRepository()
                .AnyAsync(x => x.UserIdentityId == identityId && x.KnowledgeBasePostId == postId && x.MarkType == (int)MarkType.Favourite);
        }

        /// <summary>
        /// Returns the id of a matching favourite row, or null when the user has not marked the
        /// post; with several matches, which one comes back is not fixed by the query.
        /// </summary>
        public async Task<Guid?> GetAsync(Guid identityId, Guid postId)
        {
            var mark = await GetEntityRepository()
                .FirstOrDefaultAsync(x => x.UserIdentityId == identityId && x.KnowledgeBasePostId == postId && x.MarkType == (int)MarkType.Favourite);

            return mark?.Id;
        }

        /// <summary>
        /// Newest mark of any type by creation date, or null when there are no marks.
        /// </summary>
        public async Task<KnowledgeBasePostMarking?> GetLatestAsync()
        {
            var result = await GetEntityRepository()
                .OrderByDescending(x => x.CreatedDate)
                .FirstOrDefaultAsync();

            return result != null ? mapper.Map<KnowledgeBasePostMarking>(result) : null;
        }

        /// <summary>
        /// Same as GetLatestAsync but limited to one mark type, compared as its integer value.
        /// </summary>
        public async Task<KnowledgeBasePostMarking?> GetLatestForTypeAsync(MarkType markType)
        {
            var result = await GetEntityRepository()
                .Where(x => x.MarkType == (int)markType)
                .OrderByDescending(x => x.CreatedDate)
                .FirstOrDefaultAsync();

            return result != null ? mapper.Map<KnowledgeBasePostMarking>(result) : null;
        }

    }
}
