/*
 * Gives data access to the links between issue approvals and issue relations through the shared
 * CRUD base, which works on the set that GetEntityRepository returns. Beyond that it adds only an
 * existence check.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using AutoMapper;


namespace Pelbefen.DataAccess.Core.Repositories
{
    public class IssueApprovalRelationDAORepository : CRUDDAORepository<IssueApprovalRelation, IssueApprovalRelationEF>
    {
        public IssueApprovalRelationDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<IssueApprovalRelationEF> GetEntityRepository()
        {
            return _context.IssueApprovalRelation;
        }

        public async Task<bool> Exists(Guid issueRelationId, Guid approvalPersonId, Guid? workflowApprovalId)
        {
            // The person and workflow filters reach through each link to its approval, and a null
            // workflowApprovalId is compared as a value rather than skipped as a filter.
            return await _context.IssueApprovalRelation
                .AnyAsync(x => x.IssueRelationId == issueRelationId
                            && x.IssueApproval.ApprovalById == approvalPersonId
                            && x.IssueApproval.WorkflowApprovalId == workflowApprovalId
                );
        }
    }
}
