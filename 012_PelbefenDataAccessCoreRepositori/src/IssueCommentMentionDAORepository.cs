/*
 * Finds who was mentioned last in the newest comment of a help desk issue, on top of the generic
 * CRUD repository bound to the context's mention set. It runs two queries in order: the first
 * picks the comment by creation date, and the second reads that comment's mentions.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class IssueCommentMentionDAORepository : CRUDDAORepository<IssueCommentMention, IssueCommentMentionEF>
    {
        public IssueCommentMentionDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<IssueCommentMentionEF> GetEntityRepository()
        {
            return _context.IssueCommentMentions;
        }

        /// <summary>
        /// Returns null when nothing is found for the issue.
        /// </summary>
        public async Task<Guid?> GetLastMentionedPersonId(Guid issueId)
        {
            var lastCommentId = await _context.IssueComments
                .Where(x => x.IssueId == issueId)
                .OrderByDescending(x => x.CreatedDate)
                .Select(x => x.Id)
                .FirstOrDefaultAsync();

            // Ascending order followed by LastOrDefault yields the latest-created mention. If the
            // issue had no comments, this query runs with the default id returned by the first
            // query.
            var lastMentionedPersonId = await GetEntityRepository()
                .Where(x => x.IssueCommentId == lastCommentId)
                .OrderBy(x => x.CreatedDate)
                .Select(x => x.PersonId)
                .LastOrDefaultAsync();

            // A default person id, which means nothing was found, is returned as null instead.
            return lastMentionedPersonId != default ? lastMentionedPersonId : null;
        }
    }
}
