/*
 * Lists issue templates through the CRUD base, optionally restricted to one issue type.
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
    public class IssueTemplateDAORepository : CRUDDAORepository<IssueTemplate, IssueTemplateEF>
    {
        public IssueTemplateDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<IssueTemplateEF> GetEntityRepository()
        {
            return _context.IssueTemplate;
        }

        /// <summary>
        /// A null issueTypeId returns every template through the base overload. Otherwise a
        /// template is kept only when its linked Issue has that IssueTypeId, so type A keeps a
        /// template whose issue is of type A and drops one whose issue is of type B.
        /// </summary>
        public Task<DataAccessResult<IssueTemplate>> GetAllAsync(Guid? issueTypeId,
                                                                  DataQuery? dataQuery)
        {
            if (issueTypeId != null)
            {
                return GetAllAsync(_context.IssueTemplate.Where(x => x.Issue.IssueTypeId == issueTypeId),
                                   dataQuery);
            }

            return GetAllAsync(dataQuery);
        }
    }
}
