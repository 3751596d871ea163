/*
 * Persists workflow history records by binding the shared CRUD base class to the context's
 * WorkflowHistory set through the GetEntityRepository override; context and mapper are handed
 * unchanged to the base, which supplies every query and write.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Workflow;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Utilities.DataQueries;
using AutoMapper;
namespace Pelbefen.DataAccess.Core.Repositories.Workflows
{
    public class WorkflowHistoryDAORepository : CRUDDAORepository<WorkflowHistory, WorkflowHistoryEF>
    {
        public WorkflowHistoryDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }


        protected override DbSet<WorkflowHistoryEF> GetEntityRepository() => _context.WorkflowHistory;


    }

}
