using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{

    /// <summary>
    /// Returns the issue priority name based in the issue Id
    /// </summary>
    /// <param name="issueId">issue Id</param>
    /// <returns>the related issue priority name</returns>
    public async Task<string?> GetIssuePriorityName(Guid issueId, LanguageCode userLanguage)
    {
        // HasValue keeps issues without a priority out of the query, so a null Name means no match
        // rather than an empty navigation.
        var issuePriority = await this.GetEntityRepository().Where(x => x.Id == issueId && x.IssuePriorityId.HasValue).Select(x => x.IssuePriority.Name).FirstOrDefaultAsync();
        if (issuePriority is null) return default;
        string? issuePriorityName;

        //If there is no translation available for the issuePriorityName, gets the first one available
        if (!issuePriority.Translations.Keys.Contains(userLanguage.GetEnumMemberValue()))
            issuePriorityName = issuePriority.Translations.FirstOrDefault().Value;
        else
            issuePriorityName = issuePriority.Translations[userLanguage.GetEnumMemberValue()];

        return issuePriorityName;
    }

    /// <summary>
    /// Returns the issue impact name based in the issue Id
    /// </summary>
    /// <param name="issueId">issue Id</param>
    /// <returns>the related issue impact name</returns>
    public async Task<string?> GetIssueImpactName(Guid issueId, LanguageCode userLanguage)
    {
        // There is no HasValue guard here, unlike the priority query. An issue without an impact
        // projects a null Name and returns null.
        var issueImpact = await this.GetEntityRepository().Where(x => x.Id == issueId).Select(x => x.IssueImpact.Name).FirstOrDefaultAsync();
        if (issueImpact is null) return default;
        string? issueImpactName;

        //If there is no translation available for the issueImpactName, gets the first one available
        if (!issueImpact.Translations.Keys.Contains(userLanguage.GetEnumMemberValue()))
            issueImpactName = issueImpact.Translations.FirstOrDefault().Value;
        else
            issueImpactName = issueImpact.Translations[userLanguage.GetEnumMemberValue()];

        return issueImpactName;
    }

    /// <summary>
    /// Returns the issue urgency name based in the issue Id
    /// </summary>
    /// <param name="issueId">issue Id</param>
    /// <returns>the related issue urgency name</returns>
    public async Task<string?> GetIssueUrgencyName(Guid issueId, LanguageCode userLanguage)
    {
        var issueUrgency = await this.GetEntityRepository().Where(x => x.Id == issueId).Select(x => x.IssueUrgency.Name).FirstOrDefaultAsync();
        if (issueUrgency is null) return default;
        string? issueUrgencyName;

        //If there is no translation available for the issueUrgencyName, gets the first one available
        if (!issueUrgency.Translations.Keys.Contains(userLanguage.GetEnumMemberValue()))
            issueUrgencyName = issueUrgency.Translations.FirstOrDefault().Value;
        else
            issueUrgencyName = issueUrgency.Translations[userLanguage.GetEnumMemberValue()];

        return issueUrgencyName;
    }

    /// <summary>
    /// Returns the issue category name based in the issue Id
    /// </summary>
    /// <param name="issueId">issue Id</param>
    /// <returns>the related issue category name</returns>
    public async Task<string?> GetIssueCategoryName(Guid issueId, LanguageCode userLanguage)
    {
        var issueCategory = await this.GetEntityRepository().Where(x => x.Id == issueId).Select(x => x.IssueCategory.Name).FirstOrDefaultAsync();
        if (issueCategory is null) return default;
        string? issueCategoryName;

        //If there is no translation available for the issueCategoryName, gets the first one available
        if (!issueCategory.Translations.Keys.Contains(userLanguage.GetEnumMemberValue()))
            issueCategoryName = issueCategory.Translations.FirstOrDefault().Value;
        else
            issueCategoryName = issueCategory.Translations[userLanguage.GetEnumMemberValue()];

        return issueCategoryName;
    }
    /// <summary>
    /// Builds a slash-separated path from each ancestor in the category's FullPath, in the user's
    /// language, ending with the category's own name. Example: FullPath "a.b" with names Hardware
    /// and Laptops, and own name Docking, gives "Hardware/Laptops/Docking".
    /// </summary>
    public async Task<string?> GetIssueCategoryFullPathName(Guid issueId, LanguageCode userLanguage)
    {
        var issue = await this.GetEntityRepository().AsNoTracking().Where(x => x.Id == issueId).FirstOrDefaultAsync();
        if (issue is null) return default;
        // Runs as a second query because the first one loads the issue without its category.
        var issueCategory = await this._context.IssueCategory.AsNoTracking().Where(x => x.Id == issue.IssueCategoryId).FirstOrDefaultAsync();
        if (issueCategory is null) return default;
        // Uses the user's language when that key exists, otherwise the first translation. With no
        // translations at all, FirstOrDefault gives a default pair and the name is null.
        string issueCategoryName = issueCategory.Name.Translations.Keys.Contains(userLanguage.GetEnumMemberValue()) ? issueCategory.Name.Translations[userLanguage.GetEnumMemberValue()] : issueCategory.Name.Translations.FirstOrDefault().Value;
        // FullPath must hold only dot-separated Guids, because each part goes through Guid.Parse,
        // which throws on any other text, including the empty part left by a leading, trailing or
        // doubled dot.
        var path = issueCategory.FullPath.Split(".");
        string result = string.Empty;

        foreach (var part in path)
        {
            var guid = Guid.Parse(part);
            // One query runs per path segment, so the number of round trips grows with the depth
            // of the category.
            var categoryEntry = await this._context.IssueCategory.AsNoTracking().Where(x => x.Id == guid).FirstOrDefaultAsync();
            // Ancestors that are not found, for example because a query filter hides them, are
            // left out of the path rather than ending the lookup.
            if (categoryEntry is null) continue;
            var partName = categoryEntry.Name.Translations.Keys.Contains(userLanguage.GetEnumMemberValue()) ? categoryEntry.Name.Translations[userLanguage.GetEnumMemberValue()] : categoryEntry.Name.Translations.FirstOrDefault().Value;

            result += $"{partName}/";
        }

        // Each segment adds a trailing slash, so the category's own name is appended with no
        // separator in between.
        return $"{result}{issueCategoryName}";
    }
}
