/*
 * Gives CRUD access to the conditions attached to issue comment templates by binding the generic
 * base repository to the context's condition set. It adds one list query that narrows conditions
 * to a single template before the base class applies the caller's query.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Queries;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class IssueCommentTemplateConditionDAORepository : CRUDDAORepository<IssueCommentTemplateCondition, IssueCommentTemplateConditionEF>
    {
        public IssueCommentTemplateConditionDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<IssueCommentTemplateConditionEF> GetEntityRepository()
        {
            return _context.IssueCommentTemplateCondition;
        }

        /// <summary>
        /// Filters by template id first, then hands the narrowed query and the request to the
        /// inherited GetAllAsync, which builds the returned DataAccessResult.
        /// </summary>
        public async Task<DataAccessResult<IssueCommentTemplateCondition>> GetAllAssociatedWithIssueCommentTemplate(Guid id, GetIssueCommentTemplateConditionListQuery request)
        {
            return await GetAllAsync(_context.IssueCommentTemplateCondition
                .Where(c => c.IssueCommentTemplateId == id),
                request
            );
        }
    }
}
