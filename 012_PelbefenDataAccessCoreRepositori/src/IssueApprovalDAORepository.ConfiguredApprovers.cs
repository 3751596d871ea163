/*
 * Maps each approver to the issues where they hold a pending approval, for a given list of issue
 * ids. Pending means neither canceled nor approved or rejected. One method counts only the most
 * recently created pending approvals of each issue, and the other counts all pending ones. Each
 * runs as one database query grouped by approver.
 */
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
    /// An empty or unmatched issueIds list gives an empty dictionary.
    /// </summary>
    public async Task<Dictionary<Guid, List<Guid>>> GetConfiguredApprovedByIdsForAllIssueApproval(List<Guid> issueIds)
    {
        // The inner subquery finds the latest CreatedDate among each issue's pending approvals, so
        // only that level survives. For example, pending rows created at 09:00 and 10:00 leave
        // only the 10:00 row, and all rows tied on that date are kept.
        var result = await GetEntityRepository()
            .Where(x => x.IssueId.HasValue
                && issueIds.Contains(x.IssueId.Value)
                && x.CanceledDate == null
                && x.ApprovedOrRejectedDate == null)
            .Where(x => x.CreatedDate == _context.IssueApproval
                .Where(a => a.IssueId == x.IssueId && a.CanceledDate == null && a.ApprovedOrRejectedDate == null)
                .Select(a => a.CreatedDate)
                .Max())
            .GroupBy(x => x.ApprovalById)
            .Select(x => new
            {
                x.Key,
                IssueIds = x.Select(y => y.IssueId.Value).ToList()
            })
            .ToDictionaryAsync(x => x.Key, x => x.IssueIds);

        return result;
    }

    public async Task<Dictionary<Guid, List<Guid>>> GetConfiguredApprovalOrderIdsForAllIssueApproval(List<Guid> issueIds)
    {
        // Without the latest-date filter every pending row counts, so an approver with two pending
        // rows on one issue gets that issue id twice.
        var result = await GetEntityRepository()
            .Where(x => x.IssueId.HasValue
                && issueIds.Contains(x.IssueId.Value)
                && x.CanceledDate == null
                && x.ApprovedOrRejectedDate == null)
            .GroupBy(x => x.ApprovalById)
            .Select(x => new
            {
                x.Key,
                IssueIds = x.Select(y => y.IssueId.Value).ToList()
            })
            .ToDictionaryAsync(x => x.Key, x => x.IssueIds);

        return result;
    }
}
