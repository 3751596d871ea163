/*
 * Reads issue tags from the IssueTags set and hands them to the shared CRUD base, which maps
 * IssueTagEF rows to IssueTag results. Both listing methods narrow the set to one issue's tags
 * before the base applies the caller's DataQuery, and differ only in change tracking.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Tags;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Tags;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class IssueTagDAORepository : CRUDDAORepository<IssueTag, IssueTagEF>
    {
        public IssueTagDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<IssueTagEF> GetEntityRepository()
        {
            return this._context.IssueTags;
        }

        /// <summary>
        /// The issue filter is built into the source query, so any paging or sorting in dataQuery
        /// works within that issue's tags only.
        /// </summary>
        public Task<DataAccessResult<IssueTag>> GetAllForIssueAsync(Guid issueId,
                                                             DataQuery dataQuery)
        {
            return base.GetAllAsync(_context.IssueTags
                                            .Where(x => x.IssueId == issueId),
                                    dataQuery);
        }

        public Task<DataAccessResult<IssueTag>> GetAllForIssueNoTrackingAsync(Guid issueId,
                                                                               DataQuery dataQuery)
        {
            // AsNoTracking means edits made to these rows are not saved by the context.
            return base.GetAllAsync(_context.IssueTags
                                            .AsNoTracking()
                                            .Where(x => x.IssueId == issueId),
                                    dataQuery);
        }
    }
}
