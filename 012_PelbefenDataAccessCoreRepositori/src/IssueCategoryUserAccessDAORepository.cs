/*
 * Stores which issue categories each user may access, one row per user and category pair. Reads
 * and deletes run as direct database queries. Additions are only staged in the context.
 * RemoveForPerson changes the database at once, but AddAllForPerson rows are written only when the
 * context is saved elsewhere.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class IssueCategoryUserAccessDAORepository : CRUDDAORepository<IssueCategoryUserAccess, IssueCategoryUserAccessEF>
    {
        public IssueCategoryUserAccessDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<IssueCategoryUserAccessEF> GetEntityRepository()
        {
            return _context.IssueCategoryUserAccess;
        }

        public async Task<List<Guid>> GetIssueCategoryIdsForPerson(Guid personId)
        {
            return await _context.IssueCategoryUserAccess
                .Where(x => x.UserId == personId)
                .Select(x => x.IssueCategoryId)
                .ToListAsync();
        }

        /// <summary>
        /// ExecuteDeleteAsync deletes the rows in the database at once and does not wait for
        /// SaveChanges. An empty id list deletes nothing.
        /// </summary>
        public async Task RemoveForPerson(Guid personId, List<Guid> issueCategoryIds)
        {
            await _context.IssueCategoryUserAccess
                .Where(x => x.UserId == personId && issueCategoryIds.Contains(x.IssueCategoryId))
                .ExecuteDeleteAsync();
        }

        /// <summary>
        /// Each id becomes a new row with a fresh Id and the context's DralaDexId. An id that
        /// appears twice in the list gives two rows.
        /// </summary>
        public void AddAllForPerson(Guid personId, List<Guid> issueCategoryIds)
        {
            var result = issueCategoryIds.Select(x => new IssueCategoryUserAccessEF()
            {
                Id = Guid.NewGuid(),
                DralaDexId = _context.DralaDexId,
                IssueCategoryId = x,
                UserId = personId,
            }).ToList();

            _context.IssueCategoryUserAccess.AddRange(result);
        }
    }
}
