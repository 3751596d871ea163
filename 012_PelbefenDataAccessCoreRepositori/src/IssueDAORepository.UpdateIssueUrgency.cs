/*
 * Changes an issue's urgency and, only when a row was actually updated, records a history entry
 * holding the old and new urgency ids and their names in the user's language. The old id is read
 * first, then both names, then the update runs, and the history row is saved last.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection.Metadata;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        public async Task<int> UpdateIssueUrgency(Guid issueUrgencyId, Guid issueId, Guid? identityId = null, Guid? ruleId = null)
        {
            // Must run before the update, or the "old" id would already be the new one.
            var issueUrgencyIdNullable = await GetIssueUrgencyId(issueId);
            var oldIssueUrgencyId = issueUrgencyIdNullable;

            // Picks the name entry whose language matches the context's user language;
            // FirstOrDefaultAsync gives null when no urgency has this id.
            var oldIssueUrgencyName = await _context.IssueUrgency
                                       .Where(x => x.Id == oldIssueUrgencyId)
                                       .Select(x => x.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text)
                                       .FirstOrDefaultAsync();

            var newIssueUrgencyName = await _context.IssueUrgency
                                       .Where(x => x.Id == issueUrgencyId)
                                       .Select(x => x.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text)
                                       .FirstOrDefaultAsync();

            // ExecuteUpdateAsync runs straight against the database, bypassing the change tracker,
            // so this change is not part of the later SaveChangesAsync.
            var rowsUpdated = await _context.Issue
                                .Where(x => x.Id == issueId)
                                .ExecuteUpdateAsync(x => x
                                    .SetProperty(a => a.IssueUrgencyId, issueUrgencyId));
            // Zero rows means no issue has this id, so no history is written.
            if (rowsUpdated > 0)
            {
                var systemId = await QueryAttributeDefinitionId(SystemAttributeCode.IssueUrgency);

                var issueHistory = PrepareIssueHistory(
                    issueId,
                    systemId,
                    oldIssueUrgencyId,
                    oldIssueUrgencyName,
                    issueUrgencyId,
                    newIssueUrgencyName,
                    AttributeChangeType.Update,
                    identityId,
                    ruleId);

                await _context.IssueHistory.AddAsync(issueHistory);
                await _context.SaveChangesAsync();
            }

            // The result is the update's row count; zero means nothing changed.
            return rowsUpdated;
        }
    }
}
