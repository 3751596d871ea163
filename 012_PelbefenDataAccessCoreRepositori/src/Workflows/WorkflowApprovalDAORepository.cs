/*
 * Gives the shared CRUD repository base the WorkflowApproval set to work on. It also adds a lookup
 * that starts from an issue approval's id and reads the linked workflow approval's Parameters
 * text, running two separate queries on the context the base class holds.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Workflow;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;

namespace Pelbefen.DataAccess.Core.Repositories.Workflows
{
    public class WorkflowApprovalDAORepository : CRUDDAORepository<WorkflowApproval, WorkflowApprovalEF>
    {
        public WorkflowApprovalDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<WorkflowApprovalEF> GetEntityRepository()
        {
            return _context.WorkflowApproval;
        }

        /// <summary>
        /// Takes two round trips: first the issue approval's WorkflowApprovalId, then that
        /// approval's Parameters; the result is null when no workflow approval row matches.
        /// </summary>
        public async Task<string?> GetWorkflowApprovalParams(Guid issueApprovalId)
        {
            var workflowApprovalId = await _context.IssueApproval
                .Where(x => x.Id == issueApprovalId)
                .Select(x => x.WorkflowApprovalId)
                .FirstOrDefaultAsync();

            return await _context.WorkflowApproval
                .Where(x => x.Id == workflowApprovalId)
                .Select(x => x.Parameters)
                .FirstOrDefaultAsync();
        }
    }
}
