/*
 * Gives CRUD access to issue comment templates through the generic base repository. It adds a
 * listing limited by the caller's access levels and an id lookup by author. The access filter
 * comes from a domain specification, so the rule is written once and turned into a query
 * expression.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Specifications.IssueCommentTemplates;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class IssueCommentTemplateDAORepository : CRUDDAORepository<IssueCommentTemplate, IssueCommentTemplateEF>
    {
        public IssueCommentTemplateDAORepository(EntityContext context, IMapper mapper)
            : base(context, mapper)
        {
        }

        protected override DbSet<IssueCommentTemplateEF> GetEntityRepository()
        {
            return _context.IssueCommentTemplate;
        }

        /// <summary>
        /// The access-level filter is applied before the inherited listing logic runs, so that
        /// logic only sees templates the levels allow.
        /// </summary>
        public Task<DataAccessResult<IssueCommentTemplate>> GetAllAsync(List<IssueCommentTemplateDataAccessLevel> accessLevels, Utilities.DataQueries.DataQuery dataQuery)
        {
            // The specification's expression goes into Where, so the database evaluates it as part
            // of the query.
            var filteredQuery = _context.IssueCommentTemplate.Where(new IssueCommentTemplateAccessibleSpecification(accessLevels).ToExpression());
            return base.GetAllAsync(filteredQuery, dataQuery);
        }

        /// <summary>
        /// Fetches only template ids, not whole entities. The list is empty when the user authored
        /// no templates.
        /// </summary>
        public Task<List<Guid>> GetAllIdsByAuthorAsync(Guid userId)
        {
            return _context.IssueCommentTemplate.Where(x => x.AuthorId == userId).Select(x => x.Id).ToListAsync();
        }
    }
}
