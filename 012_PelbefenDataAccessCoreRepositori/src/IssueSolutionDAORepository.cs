/*
 * Repository over the IssueSolution entity set. It lists the solution rows that link one issue to
 * one knowledge base post, using the base class paging and mapping.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class IssueSolutionDAORepository : CRUDDAORepository<IssueSolution, IssueSolutionEF>
    {
        public IssueSolutionDAORepository(
            EntityContext context,
            IMapper mapper) : base(context, mapper)
        {

        }

        protected override DbSet<IssueSolutionEF> GetEntityRepository()
        {
            return _context.IssueSolution;
        }

        /// <summary>
        /// dataQuery defaults to null and is passed unchanged to GetAllAsync, so the base class
        /// decides how a missing query is handled.
        /// </summary>
        public Task<DataAccessResult<IssueSolution>> GetAllForIssueAsync(Guid issueId, Guid knowledgeBasePostId, DataQuery dataQuery = null)
        {
            // Reads _context.IssueSolution directly. This is the same set GetEntityRepository
            // returns.
            return GetAllAsync(_context.IssueSolution.Where(x => x.IssueId == issueId && x.KnowledgeBasePostId == knowledgeBasePostId), dataQuery);
        }
    }
}
