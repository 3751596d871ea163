using System;
using System.Linq;
using System.Threading.Tasks;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{

    /// <summary>
    /// Updates the priority of an existing <see cref="Issue"/> and registers the change in the audit trail.
    /// </summary>
    /// <param name="issuePriorityId">Identifier of the new priority value.</param>
    /// <param name="issueId">Identifier of the issue to update.</param>
    /// <param name="identityId">Identifier of the acting identity, if applicable.</param>
    /// <param name="ruleId">Identifier of the automation rule that triggered the change, if applicable.</param>
    /// <returns>The number of entities updated; <c>0</c> when the value did not change.</returns>
    public async Task<int> UpdateIssuePriority(Guid? issuePriorityId, Guid issueId, Guid? identityId, Guid? ruleId)
    {
        // The old value must be read before the update overwrites it.
        var oldissuePriorityId = await GetIssuePriorityId(issueId);
               
        // Names are passed through GetValueHistoryString before being stored in the history entry.
        string oldname = GetValueHistoryString(
             await _context.IssuePriority
                .Where(x => x.Id == oldissuePriorityId)
                .Select(x => x.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text)
                .FirstOrDefaultAsync());

        string newname = GetValueHistoryString(
            await _context.IssuePriority
                .Where(x => x.Id == issuePriorityId)
                .Select(x => x.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text)
                .FirstOrDefaultAsync());

        // ExecuteUpdateAsync bypasses the change tracker and returns the affected row count, which
        // is 0 for an unknown issue id.
        var updated = await _context.Issue
            .Where(x => x.Id == issueId)
            .ExecuteUpdateAsync(s => s.SetProperty(p => p.IssuePriorityId, issuePriorityId).SetProperty(p => p.DateModified, DateTime.UtcNow));

        if (updated != 0)
        {
            var issueHistoryAttributeId = await QueryAttributeDefinitionId(SystemAttributeCode.IssueImpact);
            var issueHistory = PrepareIssueHistory(issueId, issueHistoryAttributeId, oldissuePriorityId, oldname, issuePriorityId, newname, AttributeChangeType.Update, identityId, ruleId);
            await _context.IssueHistory.AddAsync(issueHistory);

            await _context.SaveChangesAsync();
        }

        // This returns the row count from ExecuteUpdateAsync, not the SaveChanges result.
        return updated;
    }
    /// <summary>
    /// Updates the impact of an existing <see cref="Issue"/> and registers the change in the audit trail.
    /// </summary>
    /// <param name="issueImpactId">Identifier of the new impact value.</param>
    /// <param name="issueId">Identifier of the issue to update.</param>
    /// <param name="identityId">Identifier of the acting identity, if applicable.</param>
    /// <param name="ruleId">Identifier of the automation rule that triggered the change, if applicable.</param>
    /// <returns>The number of entities saved with the history entry; <c>0</c> when no issue was updated.</returns>
    public async Task<int> UpdateIssueImpact(Guid? issueImpactId, Guid issueId, Guid? identityId, Guid? ruleId)
    {
        // The old value must be read before the update runs, because afterwards the issue already
        // holds the new impact.
        var oldIssueImpactId = await GetIssueImpactId(issueId);
               
        // The language lookup is translated into the query. FirstOrDefaultAsync yields null when
        // no impact row matches, for example when the issue had no impact set.
        string oldname =
             await _context.IssueImpact
                .Where(x => x.Id == oldIssueImpactId)
                .Select(x => x.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text)
                .FirstOrDefaultAsync();

        string newname =
            await _context.IssueImpact
                .Where(x => x.Id == issueImpactId)
                .Select(x => x.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text)
                .FirstOrDefaultAsync();

        // ExecuteUpdateAsync writes straight to the database and bypasses the change tracker. It
        // returns the number of affected rows, which is 0 when no issue has this id. DateModified
        // is stamped in UTC.
        var updated = await _context.Issue
            .Where(x => x.Id == issueId)
            .ExecuteUpdateAsync(s => s.SetProperty(p => p.IssueImpactId, issueImpactId).SetProperty(p => p.DateModified, DateTime.UtcNow));
        // History is only written when an issue row was actually changed.
        if (updated != 0)
        {
            var issueHistoryAttributeId = await QueryAttributeDefinitionId(SystemAttributeCode.IssueImpact);
            var issueHistory = PrepareIssueHistory(issueId, issueHistoryAttributeId, oldIssueImpactId, oldname, issueImpactId, newname, AttributeChangeType.Update, identityId, ruleId);
            await _context.IssueHistory.AddAsync(issueHistory);

            // This saves the tracked history entry separately from the earlier update. The two
            // writes share a transaction only if one is already open on the context. When this
            // branch runs, the result becomes the SaveChanges count rather than the updated row
            // count.
            updated = await _context.SaveChangesAsync();
        }

        return updated;
    }
    }
