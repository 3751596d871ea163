/*
 * Answers read-only questions about issue approvals and soft-deletes them by id, each call running
 * its own database query against the approval entities or the shared context. An approval counts
 * as pending when it has neither an approved-or-rejected date nor a canceled date, and most checks
 * filter on that state together with the issue, workflow approval and iteration number. Several
 * lookups return the type's default (empty Guid, zero, false) when no row matches, and the Guid
 * lookups turn an empty Guid into null.
 */
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Settings;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueApprovalDAORepository : CRUDDAORepository<IssueApproval, IssueApprovalEF>
    {
        /// <summary>
        /// When no approval has this id, FirstOrDefaultAsync yields Guid.Empty, which the method
        /// reports as null so callers can test for absence.
        /// </summary>
        public async Task<Guid?> GetIssueIdByApprovalId(Guid approvalId)
        {
            var id = await this.GetEntityRepository().Where(x => x.Id == approvalId).Select(x => x.IssueId).FirstOrDefaultAsync();
            return id == Guid.Empty ? null : id;
        }


        /// <summary>
        /// Follows each approval relation to its issue relation, drops relations without a
        /// configuration item and removes duplicates, so a CI linked twice appears once.
        /// </summary>
        public async Task<List<Guid>> GetRelatedConfigurationItemIds(Guid approvalId)
        {
            return await _context.IssueApprovalRelation.Where(x => x.IssueApprovalId == approvalId)
                .Select(x => x.IssueRelation.ConfigurationItemId)
                .Where(x => x.HasValue).Select(x => x.Value).Distinct()
                .ToListAsync();
        }

        /// <summary>
        /// Reads the asset id through the approval's first relation only; any further relations are
        /// not considered.
        /// </summary>
        public async Task<Guid?> GetIssueApprovalFirstAssetId(Guid id)
        {
            return await this.GetEntityRepository().Where(x => x.Id == id).Select(x => x.IssueApprovalRelation.FirstOrDefault().IssueRelation.AssetId).FirstOrDefaultAsync();
        }


        /// <summary>
        /// Among this issue's pending approvals, the most recently created one decides the result;
        /// with none pending the empty Guid is mapped to null.
        /// </summary>
        public async Task<Guid?> GetLastAddedPendingWorkflowApprovalId(Guid issueId)
        {
            var id = await _context.IssueApproval.Where(x => x.IssueId == issueId && !x.ApprovedOrRejectedDate.HasValue && !x.CanceledDate.HasValue).OrderByDescending(x => x.CreatedDate).Select(x => x.WorkflowApprovalId).FirstOrDefaultAsync();
            return id == Guid.Empty ? null : id;
        }

        /// <summary>
        /// Same selection as the pending workflow lookup, but returns the iteration number; with no
        /// pending approval the result is 0.
        /// </summary>
        public async Task<int> GetLastAddedPendingWorkflowNodeApprovalIterationNumber(Guid issueId)
        {
            return await _context.IssueApproval.Where(x => x.IssueId == issueId && !x.ApprovedOrRejectedDate.HasValue && !x.CanceledDate.HasValue).OrderByDescending(x => x.CreatedDate).Select(x => x.WorkflowNodeApprovalIterationNumber).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Unlike the pending lookups, this includes finished and canceled approvals, taking the
        /// newest for the workflow approval; 0 when none exist.
        /// </summary>
        public async Task<int> GetLastWorkflowNodeIterationNumber(Guid issueId, Guid workflowApprovalId)
        {
            return await _context.IssueApproval.Where(x => x.IssueId == issueId && x.WorkflowApprovalId == workflowApprovalId).OrderByDescending(x => x.CreatedDate).Select(x => x.WorkflowNodeApprovalIterationNumber).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Returns the pending approvals of this workflow approval whose configuration items all
        /// lie within the given source set.
        /// </summary>
        public async Task<List<Guid>> GetPendingApprovalIdsCoveredByCiSet(
            Guid issueId,
            Guid workflowApprovalId,
            IEnumerable<Guid> sourceCiIds)
        {
            // Duplicates are removed once up front; each coverage test then scans this list.
            var sourceIds = sourceCiIds.Distinct().ToList();

            // Step 1: load pending approvals + their CI ids.
            var pendingApprovals = await _context.IssueApproval
                .Where(a => a.IssueId == issueId
                    && a.WorkflowApprovalId == workflowApprovalId
                    && !a.ApprovedOrRejectedDate.HasValue
                    && !a.CanceledDate.HasValue)
                .Select(a => new
                {
                    a.Id,
                    CiIds = a.IssueApprovalRelation
                        .Select(r => r.IssueRelation.ConfigurationItemId)
                        .ToList()
                })
                .ToListAsync();

            // Short-circuits before any in-memory work when nothing is pending.
            if (pendingApprovals.Count == 0)
                return new List<Guid>();

            var covered = new List<Guid>();
            foreach (var a in pendingApprovals)
            {
                // Relations without a configuration item are ignored, and repeated CIs collapse to
                // one.
                var ciSet = a.CiIds.Where(x => x.HasValue)
                                    .Select(x => x.Value)
                                    .Distinct()
                                    .ToList();
                // Approvals without any configuration item are skipped, because All over an empty
                // set is true and would mark them covered. Example: CIs {A,B} with source {A,B,C}
                // is covered; CIs {A,D} is not.
                if (ciSet.Count == 0) continue;

                if (IsCoveredByExpansion(ciSet, sourceIds))
                    covered.Add(a.Id);
            }

            return covered;
        }

        /// <summary>
        /// An approval's configuration items are covered when every one of them is in the source set.
        /// </summary>
        private static bool IsCoveredByExpansion(List<Guid> ciSet, List<Guid> sourceIds) => ciSet.All(sourceIds.Contains);

        /// <summary>
        /// Reads the approval's flag; a missing id yields false.
        /// </summary>
        public async Task<bool> GetApprovalCancelOthersPendingAfterApproveOrReject(Guid id)
        {
            return await this.GetEntityRepository().Where(x => x.Id == id).Select(x => x.CancelOthersPendingAfterApproveOrReject).FirstOrDefaultAsync();
        }


        /// <summary>
        /// True when this workflow approval still has an undecided, uncanceled approval in the
        /// given iteration.
        /// </summary>
        public async Task<bool> AnyPendingApproval(Guid issueId, Guid workflowApprovalId, int iterationNumber)
        {
            return await _context.IssueApproval.AnyAsync(x => x.IssueId == issueId && x.WorkflowApprovalId == workflowApprovalId && !x.ApprovedOrRejectedDate.HasValue && !x.CanceledDate.HasValue && x.WorkflowNodeApprovalIterationNumber == iterationNumber);
        }


        public async Task<bool> AnyPendingApproval(Guid issueId)
        {
            return await _context.IssueApproval.AnyAsync(x => x.IssueId == issueId && !x.ApprovedOrRejectedDate.HasValue && !x.CanceledDate.HasValue);
        }


        /// <summary>
        /// Checks for a rejection in the given iteration regardless of cancel state.
        /// </summary>
        public async Task<bool> AnyRejectApproval(Guid issueId, Guid workflowApprovalId, int iterationNumber)
        {
            return await _context.IssueApproval.AnyAsync(x => x.IssueId == issueId && x.WorkflowApprovalId == workflowApprovalId && x.ApprovalResult == false && x.WorkflowNodeApprovalIterationNumber == iterationNumber);
        }


        /// <summary>
        /// True when any rejected approval on the issue is linked, through a relation, to this
        /// configuration item.
        /// </summary>
        public async Task<bool> AnyRejectCIApproval(Guid issueId, Guid configurationItemId)
        {
            return await _context.IssueApproval
              .AnyAsync(x => x.IssueId == issueId
              && x.ApprovalResult == false
              && x.IssueApprovalRelation.Where(x => x.IssueRelation.ConfigurationItemId == configurationItemId).Any());
        }

        /// <summary>
        /// Finds approvals by this person that carry no relation at all, that is, approvals not
        /// tied to any configuration item or asset.
        /// </summary>
        public async Task<bool> AnyApprovalWithoutRelations(Guid issueId, Guid personId)
        {
            return await _context.IssueApproval.AnyAsync(x => x.IssueId == issueId && x.ApprovalById == personId && x.IssueApprovalRelation.Count == 0);
        }

        public async Task<bool> AnyConfigurationItemApproval(Guid issueId, Guid personId, Guid configurationItemId)
        {
            return await _context.IssueApproval.AnyAsync(x => x.IssueId == issueId && x.ApprovalById == personId && x.IssueApprovalRelation.Where(x => x.IssueRelation.ConfigurationItemId == configurationItemId).Any());
        }


        /// <summary>
        /// A missing id gives false, same as an existing approval that is not canceled.
        /// </summary>
        public async Task<bool> IsApprovalCanceled(Guid id)
        {
            return await _context.IssueApproval.AnyAsync(x => x.Id == id && x.CanceledDate.HasValue);
        }

        /// <summary>
        /// True once the approval has any final state; a missing id gives false.
        /// </summary>
        public async Task<bool> IsApprovalApprovedOrRejectedOrCanceled(Guid id)
        {
            return await _context.IssueApproval.AnyAsync(x => x.Id == id && (x.ApprovedOrRejectedDate.HasValue || x.CanceledDate.HasValue));
        }

        /// <summary>
        /// Loads the issue's decided, uncanceled approvals made by members of any listed user
        /// group, then takes the largest decision time in minutes in memory. Example: created 10:00
        /// and decided 11:30 gives 90.
        /// </summary>
        public async Task<double> GetLongestApprovalTimeForUserGroups(Guid issueId, params Guid[] userGroupIds)
        {
            return (await this.GetEntityRepository().Where(x => x.IssueId == issueId && _context.UserGroupMember.Any(m => m.PersonId == x.ApprovalById && userGroupIds.Contains(m.UserGroupId)) && x.CanceledDate == null && x.ApprovedOrRejectedDate != null).ToListAsync()).Max(x => x.ApprovedOrRejectedDate.Value.Subtract(x.CreatedDate).TotalMinutes);
        }

        public async override Task RemoveAsync(Guid approvalId)
        {
            // Soft delete: only RemovedDate is set, in a single UPDATE that runs immediately and
            // bypasses tracked entities. A missing id changes nothing and raises no error.
            await this.GetEntityRepository().Where(x => x.Id == approvalId).ExecuteUpdateAsync(x => x.SetProperty(cu => cu.RemovedDate, DateTime.UtcNow));
        }
    }
}
