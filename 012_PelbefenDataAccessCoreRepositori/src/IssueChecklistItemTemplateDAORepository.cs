/*
 * CRUD repository that maps IssueChecklistItemTemplate domain objects to rows of the TaskTemplate
 * table.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.IssueChecklistItems;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class IssueChecklistItemTemplateDAORepository : CRUDDAORepository<IssueChecklistItemTemplate, TaskTemplateEF>
    {
        public IssueChecklistItemTemplateDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {

        }

        /// <summary>
        /// Selects TaskTemplate as the table used by every inherited CRUD operation.
        /// </summary>
        protected override DbSet<TaskTemplateEF> GetEntityRepository()
        {
            return _context.TaskTemplate;
        }
    }
}
