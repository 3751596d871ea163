/*
 * Changes an issue's priority and, when a row actually changed, records an update history entry
 * with the old and new priority ids and their names in the user's language. The old values are
 * read before the update so that the history entry can show what was replaced.
 */
using LinqKit;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.DataAccess.Core.Repositories.Common;

using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using System;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;

using System.Net.NetworkInformation;
using System.Net.Mail;

using Microsoft.EntityFrameworkCore;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        public async Task<int> UpdatePriority(Guid issueId, Guid? issuePriorityId, Guid? identityId, Guid? ruleId)
        {
            var oldIssuePriorityId = await this.GetIssuePriorityId(issueId);
            // The name is the priority's translation for the context's UserLanguage; when no
            // priority matches the id, such as a null id, the result is null.
            var oldIssuePriority = await this._context.IssuePriority.Where(x => x.Id == oldIssuePriorityId).Select(x => x.Name.Entries.Where(x => x.LanguageCode == this._context.UserLanguage).First().Text).FirstOrDefaultAsync();
            var newIssuePriority = await this._context.IssuePriority.Where(x => x.Id == issuePriorityId).Select(x => x.Name.Entries.Where(x => x.LanguageCode == this._context.UserLanguage).First().Text).FirstOrDefaultAsync();

            // ExecuteUpdateAsync writes straight to the database without the change tracker, so
            // this change does not wait for SaveChangesAsync.
            int affectedRows = await this._context.Issue
                .Where(x => x.Id == issueId)
                .ExecuteUpdateAsync(s => s.SetProperty(u => u.IssuePriorityId, issuePriorityId));
            
            // Zero affected rows means no issue has this id, so no history is added.
            if (affectedRows > 0)
            {

                var issuePriorityAttributeDefinitionId = await this.QueryAttributeDefinitionId(SystemAttributeCode.IssuePriority);
                var issueHistPM = this.PrepareIssueHistory(issueId, issuePriorityAttributeDefinitionId, oldIssuePriorityId, oldIssuePriority, issuePriorityId, newIssuePriority,
                    AttributeChangeType.Update, identityId, ruleId);
                await this._context.IssueHistory.AddAsync(issueHistPM);

                await this._context.SaveChangesAsync();
            }

            // Callers can treat 0 as "issue not found".
            return affectedRows;
        }
    }
}
