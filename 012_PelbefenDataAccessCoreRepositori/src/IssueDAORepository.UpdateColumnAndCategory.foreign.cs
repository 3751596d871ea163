using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        /// <summary>
        /// Sets only ChangeNumber; columnName and columnValue are not read here. Returns the number
        /// of rows the first update touched, so 0 means no issue with this id.
        /// </summary>
        public async Task<int> UpdateColumn(Guid issueId, string columnName, string columnValue, string? changeNumber)
        {
            int rows = await _context.Issue
                 .Where(x => x.Id == issueId)
                 .ExecuteUpdateAsync(s => s.SetProperty(p => p.ChangeNumber, changeNumber));

            // LastEdited is bumped only when the change-number update matched a row. The two
            // updates run as separate statements, so a failure between them leaves ChangeNumber
            // set without a new LastEdited.
            if (rows > 0)
            {
                await _context.Issue
                    .Where(x => x.Id == issueId)
                    .ExecuteUpdateAsync(s => s.SetProperty(p => p.LastEdited, DateTime.UtcNow));
            }

            return rows;
        }

        public async Task<bool> UpdateIssueCategory(Guid issueId, Guid? newIssueCategoryId, Guid? identityId, Guid? ruleId)
        {
            Guid? oldIssueCategoryId = await this.GetIssueCategoryId(issueId);
            // Yields null when the issue had no category or the category is missing; First needs
            // an entry in the user's language.
            string oldAttrValue = await _context.IssueCategory
                .Where(x => x.Id == oldIssueCategoryId)
                .Select(x => x.FullPathName.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text)
                .FirstOrDefaultAsync();

            string newAttrValue = await _context.IssueCategory
                .Where(x => x.Id == newIssueCategoryId)
                .Select(x => x.FullPathName.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text)
                .FirstOrDefaultAsync();

            // ExecuteUpdateAsync writes straight to the database, so the category change is stored
            // even if saving the history entry later fails.
            int rows = await _context.Issue
                .Where(x => x.Id == issueId)
                .ExecuteUpdateAsync(s => s.SetProperty(p => p.IssueCategoryId, newIssueCategoryId));
            if (rows > 0)
            {
                Guid? attributeDefinitionId = await this.QueryAttributeDefinitionId(SystemAttributeCode.IssueCategory);
                IssueHistoryEF issueAttribute = this.PrepareIssueHistory(issueId, attributeDefinitionId, oldIssueCategoryId, oldAttrValue, newIssueCategoryId, newAttrValue, AttributeChangeType.Update, identityId, ruleId);
                await _context.IssueHistory.AddAsync(issueAttribute);
                rows = await _context.SaveChangesAsync();

                // True only when the history row was saved.
                return rows > 0;
            }
            else
            {
                return false;
            }
        }
        }
    }
