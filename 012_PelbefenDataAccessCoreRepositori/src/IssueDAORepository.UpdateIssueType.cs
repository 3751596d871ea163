/*
 * Changes an issue's type and, only when that save writes rows, adds an update history entry with
 * the old and new type ids and their names in the user's language. The type change is saved first,
 * then the history row in a second save.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        
        public async Task<int> UpdateIssueType(Guid? issueTypeId, Guid issueId, Guid? callingIdentityId, Guid? ruleId)
        {
            var entity = await GetEntityRepository().FindAsync(issueId);
            var oldIssueTypeId = entity.IssueTypeId;
            // Both names are read before the assignment, while the old id is still known;
            // FirstOrDefaultAsync gives null when the id is null or matches no type.
            string? oldValue = await _context.IssueType.Where(x => x.Id == oldIssueTypeId).Select(x => x.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text).FirstOrDefaultAsync();
            string? newValue = await _context.IssueType.Where(x => x.Id == issueTypeId).Select(x => x.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text).FirstOrDefaultAsync();
            entity.IssueTypeId = issueTypeId;

            if (await _context.SaveChangesAsync() > 0)
            {
                Guid? attributeDefinition = await QueryAttributeDefinitionId(SystemAttributeCode.IssueType);
                IssueHistoryEF historyObj = PrepareIssueHistory(issueId, attributeDefinition, oldIssueTypeId, oldValue, issueTypeId, newValue, AttributeChangeType.Update, callingIdentityId, ruleId);
                await _context.IssueHistory.AddAsync(historyObj);
                // The result is the row count of this second save, not of the type update.
                return await _context.SaveChangesAsync();

            }
            // No history is written when the first save changed nothing.
            return 0;
        }
    }
}
