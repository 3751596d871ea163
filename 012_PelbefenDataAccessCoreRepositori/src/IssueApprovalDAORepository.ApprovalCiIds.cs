using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using AutoMapper;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueApprovalDAORepository : CRUDDAORepository<IssueApproval, IssueApprovalEF>
    {

        /// <summary>
        /// Returns the ids of the open (neither decided nor canceled) approvals on an Issue for a workflow approval.
        /// When source CI ids are given, only approvals whose related CIs include one of them are returned.
        /// </summary>
        public async Task<List<Guid>> GetIssueApprovalToCiIdsAsync(Guid issueId, Guid workflowApprovalId, IEnumerable<Guid> sourceCiIds)
        {
            // Materialized once so each Contains check in the in-memory filter is a hash lookup;
            // an empty input means no CI filter at all, not "match nothing".
            var sourceSet = sourceCiIds.ToHashSet();

            // Only undecided, uncanceled approvals are read; relations without a configuration
            // item are dropped here so the CI comparison never sees a null.
            var relationApprovalSets = await _context.IssueApproval.Where(x =>
                    x.IssueId == issueId &&
                    x.WorkflowApprovalId == workflowApprovalId &&
                    !x.ApprovedOrRejectedDate.HasValue &&
                    !x.CanceledDate.HasValue)
                .Select(x => new
                {
                    x.Id,
                    CiIds = x.IssueApprovalRelation
                        .Where(r => r.IssueRelation.ConfigurationItemId.HasValue)
                        .Select(r => r.IssueRelation.ConfigurationItemId!.Value)
                })
                .ToListAsync();

            // With no source CIs every open approval is returned, including ones linked to no CI
            // at all.
            if (sourceSet.Count == 0)
            {
                return relationApprovalSets
                    .Select(a => a.Id)
                    .ToList();
            }

            // The CI filter runs in memory after the query; an approval whose relations carry no
            // CI is excluded whenever sources are given.
            return relationApprovalSets
                .Where(a => a.CiIds.Any(ciId => sourceSet.Contains(ciId)))
                .Select(a => a.Id)
                .ToList();
        }
    }
}
