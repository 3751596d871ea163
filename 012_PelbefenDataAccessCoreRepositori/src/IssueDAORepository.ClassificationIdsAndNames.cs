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
    /// Gets issues who are integrated with the Jira
    /// </summary>
    /// <param name="dataQuery"></param>
    /// <returns></returns>
    public async Task<DataAccessResult<Issue>> GetJiraIssues(DataQuery? dataQuery = default)
    {
        // Only issues with a Jira issue id set are returned. When no query is given, an empty
        // DataQuery is used.
        var predicate = this.GetEntityRepository().Where(x => x.JiraIssueId != default);
        return await this.GetAllAsync(predicate, dataQuery ?? new DataQuery());
    }

    /// <summary>
    /// Gets the issue by number
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    public async Task<Issue> GetByNumber(string number)
    {
        // The issue is read without tracking, so changes made to the mapped result are not saved
        // through this context.
        var entity = await this.GetEntityRepository().Where(x => x.Number == number).AsNoTracking().FirstOrDefaultAsync();

        // Returns null when no issue carries this number. If several do, the first one is taken.
        return entity != null ? this.mapper.Map<Issue>(entity) : default;
    }

    /// <summary>
    /// Verifies if is issue had been already transfered to Jira by checking the transfered by atribute
    /// </summary>
    /// <param name="id">issue to check</param>
    /// <returns></returns>
    public async Task<Guid?> GetJiraTransferredBy(Guid id)
        => await this.GetEntityRepository().Where(x => x.Id == id).Select(x => x.JiraTransferredById).FirstOrDefaultAsync();

    /// <summary>
    /// WARNING: NO TENANT SECURITY
    /// </summary>
    /// <param name="issueTypeId"></param>
    /// <returns></returns>
    public Task<bool> AnyWithType(Guid issueTypeId)
    {
        // IgnoreQueryFilters bypasses every global filter, so issue types across all tenants are
        // counted.
        return this._context.IssueType.IgnoreQueryFilters().AnyAsync(x => x.SystemTypeCode == issueTypeId);
    }

    /// <summary>
    /// Returns the issue priority Id based in the issue Id
    /// </summary>
    /// <param name="issueId">issue Id</param>
    /// <returns>the related issue priority Id</returns>
    public async Task<Guid?> GetIssuePriorityId(Guid issueId)
    {
        var id = await this.GetEntityRepository().Where(x => x.Id == issueId).Select(x => x.IssuePriorityId).FirstOrDefaultAsync();
        // The empty Guid is turned into null, so a missing issue and an unset priority both come
        // back as null to callers.
        return id != Guid.Empty ? id : default;
    }

    /// <summary>
    /// Returns the issue priority Id based in the issue Id
    /// </summary>
    /// <param name="issueId">issue Id</param>
    /// <returns>the related issue priority Id</returns>
    public async Task<Guid?> GetJiraIssuePriorityId(Guid issueId)
    {
        var id = await this.GetEntityRepository().Where(x => x.Id == issueId).Select(x => x.JiraIssuePriorityId).FirstOrDefaultAsync();
        return id != Guid.Empty ? id : default;
    }

    /// <summary>
    /// Returns the issue project Id based in the issue Id
    /// </summary>
    /// <param name="issueId">issue Id</param>
    /// <returns>the related issue project Id</returns>
    public async Task<Guid?> GetJiraIssueProjectId(Guid issueId)
    {
        var id = await this.GetEntityRepository().Where(x => x.Id == issueId).Select(x => x.JiraProjectId).FirstOrDefaultAsync();
        return id != Guid.Empty ? id : default;
    }

    /// <summary>
    /// Returns the issue priority external key based in the issue Id
    /// </summary>
    /// <param name="issueId">issue Id</param>
    /// <returns>the related issue priority external key</returns>
    public async Task<string?> GetIssuePriorityExternalKey(Guid issueId)
    {
        // Returns null when the issue is missing or has no priority.
        return await this.GetEntityRepository().Where(x => x.Id == issueId && x.IssuePriorityId.HasValue).Select(x => x.IssuePriority.ExternalKey).FirstOrDefaultAsync();
    }

    /// <summary>
    /// Returns the issue impact Id based in the issue Id
    /// </summary>
    /// <param name="issueId">issue Id</param>
    /// <returns>the related issue impact Id</returns>
    public async Task<Guid?> GetIssueImpactId(Guid issueId)
    {
        var id = await this.GetEntityRepository().Where(x => x.Id == issueId).Select(x => x.IssueImpactId).FirstOrDefaultAsync();
        return id != Guid.Empty ? id : default;
    }

    /// <summary>
    /// Returns the issue urgency Id based in the issue Id
    /// </summary>
    /// <param name="issueId">issue Id</param>
    /// <returns>the related issue urgency Id</returns>
    public async Task<Guid?> GetIssueUrgencyId(Guid issueId)
    {
        var id = await this.GetEntityRepository().Where(x => x.Id == issueId).Select(x => x.IssueUrgencyId).FirstOrDefaultAsync();
        return id != Guid.Empty ? id : default;
    }

    /// <summary>
    /// Returns the issue category Id based in the issue Id
    /// </summary>
    /// <param name="issueId">issue Id</param>
    /// <returns>the related issue category Id</returns>
    public async Task<Guid?> GetIssueCategoryId(Guid issueId)
    {
        var id = await this.GetEntityRepository().Where(x => x.Id == issueId).Select(x => x.IssueCategoryId).FirstOrDefaultAsync();
        return id != Guid.Empty ? id : default;
    }
    /// <summary>
    /// Returns the issue relations with configuration items Id based in the issue Id
    /// </summary>
    /// <param name="issueId">issue Id</param>
    /// <returns>the related issue relations with configuration items Id</returns>
    public async Task<List<Guid?>?> GetIssueRelatedConfigurationItemIds(Guid issueId)
    {
        // Only relations that have a configuration item are kept. An empty list is turned into
        // null, so callers test for null rather than for count.
        var result = await this._context.IssueRelation.Where(x => x.IssueId == issueId && x.ConfigurationItemId != default).Select(x => x.ConfigurationItemId).ToListAsync();
        return result.Any() ? result : default;
    }

    /// <summary>
    /// Returns the issue reporter Id based in the issue Id
    /// </summary>
    /// <param name="issueId">issue Id</param>
    /// <returns>the related issue reporter Id</returns>
    public async Task<Guid?> GetIssueReporterId(Guid issueId)
    {
        var id = await this.GetEntityRepository().Where(x => x.Id == issueId).Select(x => x.ReporterId).FirstOrDefaultAsync();
        return id != Guid.Empty ? id : default;
    }

    /// <summary>
    /// Returns the issue reporter user group Id based in the issue Id
    /// </summary>
    /// <param name="issueId">issue Id</param>
    /// <returns>the related issue reporter user group Id</returns>
    public async Task<Guid?> GetIssueReporterUserGroupId(Guid issueId)
    {
        var id = await this.GetEntityRepository().Where(x => x.Id == issueId).Select(x => x.ReporterUserGroupId).FirstOrDefaultAsync();
        return id != Guid.Empty ? id : default;
    }

    /// <summary>
    /// Returns the issue service recipient Id based in the issue Id
    /// </summary>
    /// <param name="issueId">issue Id</param>
    /// <returns>the related issue service recipient Id</returns>
    public async Task<Guid?> GetIssueServiceRecipientId(Guid issueId)
    {
        var id = await this.GetEntityRepository().Where(x => x.Id == issueId).Select(x => x.ServiceRecipientId).FirstOrDefaultAsync();
        return id != Guid.Empty ? id : default;
    }

    /// <summary>
    /// Returns the issue reporter organization Id based in the issue Id
    /// </summary>
    /// <param name="issueId">issue Id</param>
    /// <returns>the related issue reporter organization Id</returns>
    public async Task<Guid?> GetIssueReporterOrganizationId(Guid issueId)
    {
        var id = await this.GetEntityRepository().Where(x => x.Id == issueId).Select(x => x.ReporterOrganizationId).FirstOrDefaultAsync();
        return id != Guid.Empty ? id : default;
    }

    /// <summary>
    /// Returns the issue reporter organizational structure Id based in the issue Id
    /// </summary>
    /// <param name="issueId">issue Id</param>
    /// <returns>the related issue reporter organizational structure Id</returns>
    public async Task<Guid?> GetIssueReporterOrganizationalStructureId(Guid issueId)
    {
        var id = await this.GetEntityRepository().Where(x => x.Id == issueId).Select(x => x.ReporterOrganizationalStructureId).FirstOrDefaultAsync();
        return id != Guid.Empty ? id : default;
    }

    /// <summary>
    /// Returns the issue reporter location structure Id based in the issue Id
    /// </summary>
    /// <param name="issueId">issue Id</param>
    /// <returns>the related issue reporter location structure Id</returns>
    public async Task<Guid?> GetIssueReporterLocationStructureId(Guid issueId)
    {
        var id = await this.GetEntityRepository().Where(x => x.Id == issueId).Select(x => x.ReporterLocationStructureId).FirstOrDefaultAsync();
        return id != Guid.Empty ? id : default;
    }

    /// <summary>
    /// Returns the issue reporter first identity Id based in the issue Id
    /// </summary>
    /// <param name="issueId">issue Id</param>
    /// <returns>the related issue reporter first identity Id</returns>
    public async Task<Guid?> GetIssueReporterFirstIndentityId(Guid issueId)
    {
        // The filter makes sure the reporter has at least one identity, so the projection never
        // reads an identity from an empty set. With no match, FirstOrDefaultAsync gives
        // Guid.Empty, which becomes null.
        var id = await this.GetEntityRepository().Where(x => x.Id == issueId && x.Reporter.UserIdentity != null && x.Reporter.UserIdentity.Count > 0).Select(x => x.Reporter.UserIdentity.FirstOrDefault().Id).FirstOrDefaultAsync();
        return id != Guid.Empty ? id : default(Guid?);
    }

    /// <summary>
    /// Returns the issue reporter first manager Id based in the issue Id
    /// </summary>
    /// <param name="issueId">issue Id</param>
    /// <returns>the related issue reporter first manager Id</returns>
    public async Task<Guid?> GetIssueReporterFirstManagerId(Guid issueId)
    {
        // When the reporter lookup finds nothing, the manager query can match no person and
        // returns null.
        var reporterId = await this.QueryIssueReporterId(issueId);
        var id = await this._context.OrganizationPerson.Where(x => x.PersonId == reporterId).Select(x => x.ManagerId).FirstOrDefaultAsync();
        return id != Guid.Empty ? id : default;
    }

    //Get ITM Agent ID
    public async Task<int?> GetIssueAuthorITMAgentId(Guid issueId)
    {
        // Both conditions are needed: a missing issue and an issue without an author agent each
        // return null rather than a value.
        var id = await this.GetEntityRepository().Where(x => x.Id == issueId && x.AuthorAgent != null).Select(x => x.AuthorAgent.ITMAgentId).FirstOrDefaultAsync();
        return id;
    }

    /// <summary>
    /// Returns the issue reporter agent ID based in the issue Id
    /// 
    /// </summary>
    public async Task<Guid?> GetIssueAuthorAgentAssetId(Guid issueId)
    {
        //First part of the query is based in the relation between issue with the asset
        var result = await this._context.IssueRelation.Where(x => x.IssueId == issueId && x.AssetId != default && x.ConfigurationItemId == default).Select(x => x.AssetId).FirstOrDefaultAsync();
        //Will return if we have the result
        if (result is not null) return result;

        // Otherwise the asset of the agent that reported the issue; null when the issue has no
        // reporting agent or that agent has no asset.
        return await GetEntityRepository().Where(x => x.Id == issueId && x.AuthorAgentId != null).Select(x => x.AuthorAgent.AssetId).FirstOrDefaultAsync();
    }

    /// <summary>
    /// Returns the issue reporter ID based in the issue Id
    /// </summary>
    /// <param name="issueId">issue Id</param>
    /// <returns>the related issue report Id</returns>
    public async Task<Guid?> GetIssueAuthorId(Guid issueId)
    {
        var id = await this.GetEntityRepository().Where(x => x.Id == issueId).Select(x => x.AuthorId).FirstOrDefaultAsync();
        return id != Guid.Empty ? id : default;
    }

    /// <summary>
    /// Returns the issue priority name based in the issue Id, in the user's language or else the
    /// first translation available.
    /// </summary>
    public async Task<string?> GetIssuePriorityName(Guid issueId, LanguageCode userLanguage)
        => PickTranslation(await GetEntityRepository().Where(x => x.Id == issueId && x.IssuePriorityId.HasValue)
            .SelectMany(x => x.IssuePriority.Name.Entries).Select(e => new TranslationEntryText(e.LanguageCode, e.Text)).ToListAsync(), userLanguage);

    /// <summary>
    /// Returns the issue impact name based in the issue Id.
    /// </summary>
    public async Task<string?> GetIssueImpactName(Guid issueId, LanguageCode userLanguage)
        => PickTranslation(await GetEntityRepository().Where(x => x.Id == issueId && x.IssueImpactId.HasValue)
            .SelectMany(x => x.IssueImpact.Name.Entries).Select(e => new TranslationEntryText(e.LanguageCode, e.Text)).ToListAsync(), userLanguage);

    /// <summary>
    /// Returns the issue urgency name based in the issue Id.
    /// </summary>
    public async Task<string?> GetIssueUrgencyName(Guid issueId, LanguageCode userLanguage)
        => PickTranslation(await GetEntityRepository().Where(x => x.Id == issueId && x.IssueUrgencyId.HasValue)
            .SelectMany(x => x.IssueUrgency.Name.Entries).Select(e => new TranslationEntryText(e.LanguageCode, e.Text)).ToListAsync(), userLanguage);

    /// <summary>
    /// Returns the issue category name based in the issue Id.
    /// </summary>
    public async Task<string?> GetIssueCategoryName(Guid issueId, LanguageCode userLanguage)
        => PickTranslation(await GetEntityRepository().Where(x => x.Id == issueId && x.IssueCategoryId.HasValue)
            .SelectMany(x => x.IssueCategory.Name.Entries).Select(e => new TranslationEntryText(e.LanguageCode, e.Text)).ToListAsync(), userLanguage);

    /// <summary>
    /// Builds a slash-separated path from each ancestor in the category's FullPath, in the user's
    /// language, ending with the category's own name, e.g. "Hardware/Laptops/Docking".
    /// </summary>
    public async Task<string?> GetIssueCategoryFullPathName(Guid issueId, LanguageCode userLanguage)
    {
        var categoryId = await GetEntityRepository().AsNoTracking().Where(x => x.Id == issueId).Select(x => x.IssueCategoryId).FirstOrDefaultAsync();
        if (categoryId is null) return default;
        var ids = new List<Guid>();
        for (Guid? current = categoryId; current != null && !ids.Contains(current.Value); current = await _context.IssueCategory.AsNoTracking().Where(x => x.Id == current).Select(x => x.ParentId).FirstOrDefaultAsync())
            ids.Insert(0, current.Value);
        var names = new List<string?>();
        foreach (var id in ids.Where(id => id != categoryId.Value).Append(categoryId.Value))
        {
            var entries = await _context.IssueCategory.AsNoTracking().Where(x => x.Id == id)
                .SelectMany(x => x.Name.Entries).Select(e => new TranslationEntryText(e.LanguageCode, e.Text)).ToListAsync();
            if (entries.Count > 0) names.Add(PickTranslation(entries, userLanguage));
        }
        return string.Join("/", names);
    }

    private sealed record TranslationEntryText(LanguageCode LanguageCode, string Text);

    private static string? PickTranslation(List<TranslationEntryText> entries, LanguageCode language)
        => entries.FirstOrDefault(x => x.LanguageCode == language)?.Text ?? entries.FirstOrDefault()?.Text;
}
