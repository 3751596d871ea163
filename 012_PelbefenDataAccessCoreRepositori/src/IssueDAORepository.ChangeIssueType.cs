/*
 * Reassigns an issue's type and category, and only when that save reports changed rows does it
 * write two history records holding the old and new ids with their names in the user's language,
 * stored by a second save.
 */
using System.Security.Cryptography;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{
    #region Update single item history insert

    /// <summary>
    /// Changes the type and category of the issue.
    /// </summary>
    /// <returns>True if the change and its history were saved.</returns>
    /// <param name="issueTypeId">Issue type identifier.</param>
    /// <param name="issueCategoryId">Issue category identifier.</param>
    /// <param name="issueId">Issue identifier.</param>
    /// <param name="callingIdentityId">Calling identity identifier.</param>
    /// <param name="ruleId">Rule identifier.</param>
    public virtual async Task<bool> ChangeIssueType(Guid issueTypeId, Guid issueCategoryId, Guid issueId, Guid? callingIdentityId, Guid ruleId)
    {
        var entity = await GetEntityRepository().FindAsync(issueId);
        var oldIssueTypeId = entity.IssueTypeId;
        var oldIssueCategoryId = entity.IssueCategoryId;
        // Names are resolved before the ids are overwritten, picking the entry whose LanguageCode
        // equals _context.UserLanguage; FirstOrDefaultAsync yields null when no type or category
        // has the given id.
        var oldIssueTypeName = await _context.IssueType.Where(x => x.Id == oldIssueTypeId).Select(x => x.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text).FirstOrDefaultAsync();
        var oldIssueCategoryName = await _context.IssueCategory.Where(x => x.Id == oldIssueCategoryId).Select(x => x.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text).FirstOrDefaultAsync();
        var newIssueTypeName = await _context.IssueType.Where(x => x.Id == issueTypeId).Select(x => x.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text).FirstOrDefaultAsync();
        var newIssueCategoryName = await _context.IssueCategory.Where(x => x.Id == issueCategoryId).Select(x => x.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text).FirstOrDefaultAsync();
        // Type and category are staged together so one save commits both or neither.
        entity.IssueTypeId = issueTypeId;
        entity.IssueCategoryId = issueCategoryId;
        // Setting ids equal to the current ones leaves the tracked entity unmodified, so with
        // nothing else pending the count is zero and no history is written.
        if (await _context.SaveChangesAsync() != 0)
        {
            // Each history record is tied to the attribute definition for its system attribute
            // code.
            var attrId = await QueryAttributeDefinitionId(SystemAttributeCode.IssueType);
            var attrId2 = await QueryAttributeDefinitionId(SystemAttributeCode.IssueCategory);
            // Both records share the caller, rule and Update change type, differing only in
            // attribute, ids and names.
            var history = PrepareIssueHistory(issueId, attrId, oldIssueTypeId, oldIssueTypeName, issueTypeId, newIssueTypeName, AttributeChangeType.Update, callingIdentityId, ruleId);
            var history2 = PrepareIssueHistory(issueId, attrId2, oldIssueCategoryId, oldIssueCategoryName, issueCategoryId, newIssueCategoryName, AttributeChangeType.Update, callingIdentityId, ruleId);
            await _context.IssueHistory.AddAsync(history);
            await _context.IssueHistory.AddAsync(history2);
            // The result reflects only the history save; the type and category change is already
            // committed before this point.
            return await _context.SaveChangesAsync() != 0;
        }
        return false;
    }
    #endregion
}
