using System.Linq.Expressions;

using Microsoft.EntityFrameworkCore;

using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Web.DTO.HelpDesk.Workflow;


namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueApprovalDAORepository : CRUDDAORepository<IssueApproval, IssueApprovalEF>
{

    /// <summary>
    /// Returns the order level the caller's groups may act on next, or 0 when they have nothing
    /// left to act on. Throws when the issue has no approvals at all.
    /// </summary>
    public async Task<double> CheckIfWorkflowApprovalIsEligibleForApprovalByUserGroups(Guid issueId, Guid[] userGroupIds)
    {
        var exists = await GetEntityRepository()
                         .Where(x => x.IssueId == issueId)
                         .ToListAsync();

        if (!exists.Any())
            throw new IssueApprovalNotExistsException($"IssueApproval does not exist for IssueId {0}", issueId);

        var lastApproved = exists
                           .Where(x => x.ApproverUserGroupId != null)
                           .Where(x => userGroupIds.Contains(x.ApproverUserGroupId.Value))
                           .Where(x => x.ApprovedOrRejected == ApproveOrRejectSetting.Approve)
                           .Max(x => x?.WorkflowApproval?.Order);

        var lastRejected = exists
                           .Where(x => x.ApproverUserGroupId != null)
                           .Where(x => userGroupIds.Contains(x.ApproverUserGroupId.Value))
                           .Where(x => x.ApprovedOrRejected == ApproveOrRejectSetting.Reject)
                           .Max(x => x?.WorkflowApproval?.Order);

        // Defaults to 0 when none of the caller's groups has approved yet, so the lookup below
        // goes to level 0.
        var nextInLine = new double();
        var lastApproveOnLastInLine = new bool();

        if (lastApproved != null)
        {
            nextInLine = ((double)lastApproved) + 1;

            // Counts all of the issue's rows, not only the caller's groups. With 3 rows, a last
            // approval at order 2 gives 3 and ends the chain.
            if (nextInLine == exists.Count())
                lastApproveOnLastInLine = true;
        }

        // Returns 0 when the groups' latest approval is at the top order, when a later rejection
        // supersedes it, or when the chain is exhausted.
        if (lastApproved != null
            && (lastApproved == exists.Max(x => x.WorkflowApproval.Order) || lastRejected > lastApproved || lastApproveOnLastInLine))
        {
            return 0;
        }

        var currentInLineUserGroup = exists
                                     .Where(x => x.ApproverUserGroupId != null)
                                     .Where(x => userGroupIds.Contains(x.ApproverUserGroupId.Value))
                                     .FirstOrDefault(x => x.ApprovalOrderLevel == nextInLine);

        if (currentInLineUserGroup == null)
            throw new IssueAproverNotAssignedInIssueException($"ApproverUserGroupId in IssueId {issueId} with ApprovalOrderLevel {nextInLine}");

        // Under an Anyone setting, a single decision on this level already settles it.
        if (currentInLineUserGroup.ApproveOrRejectSetting == ApproveOrRejectSetting.Anyone
            && (currentInLineUserGroup.ApprovedOrRejected == ApproveOrRejectSetting.Approve || currentInLineUserGroup.ApprovedOrRejected == ApproveOrRejectSetting.Reject))
        {
            return 0;
        }

        return nextInLine;
    }
}
