/*
 * Repository for workflow form records, reusing the CRUD base over the context's WorkflowForm set
 * and adding a lookup from a workflow form id to its form definition id.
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
    public class WorkflowFormDAORepository : CRUDDAORepository<WorkflowForm, WorkflowFormEF>
    {
        public WorkflowFormDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }


        protected override DbSet<WorkflowFormEF> GetEntityRepository() => _context.WorkflowForm;


        public async Task<Guid?> GetFormIdByWorkflowFormId(Guid id)
        {
            Guid formid = await GetEntityRepository().Where(x => x.Id == id).Select(x => x.FormDefinitionId).FirstOrDefaultAsync();


            // With no matching row, FirstOrDefaultAsync yields default(Guid), so that case and a
            // stored empty id both return null.
            return formid == Guid.Empty ? null : formid;

        }
    }

}
