/*
 * Reads help-desk issue data through _context: small lookups over issue relations, status names, a
 * paged issue grid, a short list and a global search. The grid narrows the query from
 * CreateBaseQueryForGetAllNEW and the search narrows the one from CreateBaseQueryForGetAll, each
 * adding optional request criteria before projecting rows. Display names of statuses, categories
 * and similar items are taken from translation entries matching the context's user language.
 * ApplyCustomFilters turns IssueDataFilter criteria into AND-ed Where clauses, except the four
 * "assigned to me" flags, which are joined with OR for one user. Every method only reads.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.Issue;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class IssueDAORepository : CRUDDAORepository<Domain.Entities.HelpDdesk.Issue, IssueEF>
{
    /// <summary>
    /// The user group related to the issue as its observer group, if any.
    /// </summary>
    public Task<Guid?> GetIssueObserverGroupId(Guid issueId)
        => _context.IssueRelation
            .Where(x => x.IssueId == issueId && x.UserGroupId != null && x.IssueRelationContext.SystemCode == IssueUserGroupRelationContextCode.ObserverGroup)
            .OrderByDescending(x => x.CreatedDate)
            .Select(x => x.UserGroupId)
            .FirstOrDefaultAsync();

    /// <summary>
    /// Ids of the configuration items of the given type related to the issue, oldest relation first.
    /// </summary>
    public Task<List<Guid>> GetConfigurationItemIdsOfType(Guid issueId, Guid configurationItemTypeId)
        => _context.IssueRelation
            .Where(x => x.IssueId == issueId && x.ConfigurationItemId != null && x.ConfigurationItem.CITypeId == configurationItemTypeId)
            .OrderBy(x => x.CreatedDate)
            .Select(x => x.ConfigurationItemId!.Value)
            .Distinct()
            .ToListAsync();

    /// <summary>
    /// The configuration item of the given type most recently related to the issue.
    /// </summary>
    public Task<Guid?> GetLastAssignedConfigurationItemOfType(Guid issueId, Guid configurationItemTypeId)
        => _context.IssueRelation
            .Where(x => x.IssueId == issueId && x.ConfigurationItemId != null && x.ConfigurationItem.CITypeId == configurationItemTypeId)
            .OrderByDescending(x => x.CreatedDate)
            .Select(x => x.ConfigurationItemId)
            .FirstOrDefaultAsync();

    /// <summary>
    /// Name of the configuration item of the given type most recently related to the issue.
    /// </summary>
    public Task<string?> GetLastAssignedConfigurationItemNameOfType(Guid issueId, Guid configurationItemTypeId)
        => _context.IssueRelation
            .Where(x => x.IssueId == issueId && x.ConfigurationItemId != null && x.ConfigurationItem.CITypeId == configurationItemTypeId)
            .OrderByDescending(x => x.CreatedDate)
            .Select(x => x.ConfigurationItem.Name)
            .FirstOrDefaultAsync();

    /// <summary>
    /// Name, in the given language (else the first translation), of the status of the issue with
    /// this id; when no issue has the id, of the issue status with this id.
    /// </summary>
    public async Task<string?> GetIssueStatusName(Guid issueOrStatusId, LanguageCode language)
    {
        // The lookup yields null both when no issue has this id and when the issue has no status.
        // In both cases the id itself is then used as a status id. Example: an issue with a null
        // IssueStatusId makes the method look for a status whose id equals the issue id.
        var statusId = await _context.Issue.Where(x => x.Id == issueOrStatusId).Select(x => x.IssueStatusId).FirstOrDefaultAsync() ?? issueOrStatusId;
        // Loads all translation entries of that status name into memory. The list is empty when no
        // status has the id.
        var entries = await _context.IssueStatus.Where(x => x.Id == statusId)
            .SelectMany(x => x.Name.Entries)
            .Select(e => new { e.LanguageCode, e.Text })
            .ToListAsync();
        // Example: entries (en, "Open") and (pl, "Otwarte") with language de give "Open", the
        // first entry as returned; no order is applied. An empty list gives null.
        return entries.FirstOrDefault(x => x.LanguageCode == language)?.Text ?? entries.FirstOrDefault()?.Text;
    }

    /// <summary>
    /// Name of the configuration item with this id; null for an unknown id.
    /// </summary>
    public Task<string?> GetConfigurationItemName(Guid configurationItemId)
        => _context.ConfigurationItem.Where(x => x.Id == configurationItemId).Select(x => x.Name).FirstOrDefaultAsync();

    /// <summary>
    /// The issue grid: the shared issue query for the user (agent or not), with the grid request
    /// applied on the issues, one page projected to grid rows.
    /// </summary>
    public async Task<DataAccessResult<IssueGridInlineDto>> GetAllForGridAsyncNEW(DataQuery dataQuery, Guid? userIdentityId, Guid? userId, bool userIsAgent, List<IssueDataAccessLevel>? accessLevels)
    {
        // Every form attribute's definition is loaded and handed, with the values below, to
        // CreateBaseQueryForGetAllNEW.
        var attributeDefinitions = await _context.FormAttribute.Select(x => x.Attribute).ToListAsync();
        // FirstOrDefaultAsync gives null when no relation context has the Assignee code. The null
        // is passed on unchanged, as is the observer context below.
        var assigneeContext = await _context.IssueRelationContext.FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Assignee);
        var observerContext = await _context.IssueRelationContext.FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Observer);
        // Group ids are looked up only for a known user. Without userId the base query receives
        // null.
        var userGroupIds = userId.HasValue
            ? await _context.UserGroupMember.Where(x => x.PersonId == userId.Value).Select(x => x.UserGroupId).ToListAsync()
            : null;

        var query = await CreateBaseQueryForGetAllNEW(dataQuery, attributeDefinitions, assigneeContext, observerContext, userId, userIsAgent, accessLevels, userGroupIds);
        // Only the grid query type carries the criteria below. Any other DataQuery goes straight
        // to counting with just the base query.
        if (dataQuery is Web.DTO.HelpDesk.Issue.Queries.GetIssueGridInlineListQuery grid)
        {
            // Trimming makes a whitespace-only search empty, so the text filter is skipped.
            var text = grid.GlobalSearch?.Trim();
            if (grid.IssueReporterId.HasValue) query = query.Where(x => x.ReporterId == grid.IssueReporterId);
            if (grid.IssueReporterOrganizationId.HasValue) query = query.Where(x => x.ReporterOrganizationId == grid.IssueReporterOrganizationId);
            // Keeps issues that have at least one Assignee relation for this person. Relations in
            // other contexts do not count.
            if (grid.IssueAssigneePersonId.HasValue) query = query.Where(x => x.IssueRelationIssue.Any(r => r.PersonId == grid.IssueAssigneePersonId && r.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee));
            // An issue counts as open only if it has neither a closed date nor a canceled date.
            if (grid.OnlyOpenIssues) query = query.Where(x => x.ClosedDate == null && x.CanceledDate == null);
            // The bound is exclusive: an issue created exactly at CreatedLaterThan is left out.
            if (grid.CreatedLaterThan.HasValue) query = query.Where(x => x.CreatedDate > grid.CreatedLaterThan);
            // One match in number, subject or plain-text description is enough.
            if (!string.IsNullOrEmpty(text)) query = query.Where(x => x.Number.Contains(text) || x.Subject.Contains(text) || x.DescriptionPlainText.Contains(text));
            if (grid.IssueTypeId.HasValue) query = query.Where(x => x.IssueTypeId == grid.IssueTypeId);
            // Any non-null list applies. An empty list matches no issue.
            if (grid.IssueIds != null) query = query.Where(x => grid.IssueIds.Contains(x.Id));
            // Asset and configuration-item filters keep issues with at least one relation row
            // pointing at that id.
            if (grid.AssetId.HasValue) query = query.Where(x => x.IssueRelationIssue.Any(r => r.AssetId == grid.AssetId));
            if (grid.ConfigurationItemId.HasValue) query = query.Where(x => x.IssueRelationIssue.Any(r => r.ConfigurationItemId == grid.ConfigurationItemId));
            if (grid.IssueAuthorId.HasValue) query = query.Where(x => x.AuthorId == grid.IssueAuthorId);
            // Take is applied after all the filters above. The count and the page below therefore
            // work within at most Top issues.
            if (grid.Top.HasValue) query = query.Take(grid.Top.Value);
        }
        // The count is taken before ApplyDataQuery and is reported as the total count.
        var count = await query.ApplyFilter(dataQuery.DataSourceRequest?.Filters).CountAsync();
        // Read once and captured in the projection. The projection has no fallback language, so a
        // name without an entry in this language comes out null.
        var language = _context.UserLanguage;

        // The projection is part of the expression sent to the database, so only the grid columns
        // are selected.
        var rows = await query.ApplyDataQuery(dataQuery).Select(IssueGridInlineProjection(language)).ToListAsync();
        // Worklog times are loaded only when the request's With asks for WorkLog. A null With
        // counts as not asked.
        await LoadWorklogTimeAsync(dataQuery.With?.Contains("WorkLog") == true, rows);

        var result = new DataAccessResult<IssueGridInlineDto>(rows);
        // Without a DataSourceRequest the result reports page 1.
        result.SetPage(dataQuery.DataSourceRequest?.Page ?? 1);
        // Without a request the page size is the total count. Example: 37 matching issues give
        // page 1 of size 37.
        result.SetPageSize(dataQuery.DataSourceRequest?.PageSize ?? count);
        result.SetTotalCount(count);
        return result;
    }

    /// <summary>
    /// An issue as a grid row, with names in the given language.
    /// </summary>
    private static System.Linq.Expressions.Expression<Func<IssueEF, IssueGridInlineDto>> IssueGridInlineProjection(LanguageCode language) => x => new IssueGridInlineDto
    {
        Id = x.Id,
        Number = x.Number,
        ChangeNumber = x.ChangeNumber,
        AutoNumber = x.AutoNumber,
        Subject = x.Subject,
        DescriptionPlainText = x.DescriptionPlainText,
        CreatedDate = x.CreatedDate,
        UpdatedDate = x.UpdatedDate,
        DueDate = x.DueDate,
        DueDateSLA = x.DueDateSLA,
        SuspendedToDate = x.SuspendedToDate,
        ClosedDate = x.ClosedDate,
        ResumedDate = x.ResumedDate,
        ConfirmationDate = x.ConfirmationDate,
        CommunicationChannelId = x.CommunicationChannelId,
        CommunicationChannelName = x.CommunicationChannel != null ? x.CommunicationChannel.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() : null,
        IssueCategoryId = x.IssueCategoryId,
        IssueCategoryName = x.IssueCategory != null ? x.IssueCategory.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() : null,
        CategoryFullPathName = x.IssueCategory != null ? x.IssueCategory.FullPathName.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() : null,
        IssueImpactId = x.IssueImpactId,
        IssueImpactName = x.IssueImpact != null ? x.IssueImpact.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() : null,
        IssueUrgencyId = x.IssueUrgencyId,
        IssueUrgencyName = x.IssueUrgency != null ? x.IssueUrgency.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() : null,
        IssueStatusId = x.IssueStatusId,
        IssueStatusName = x.IssueStatus != null ? x.IssueStatus.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() : null,
        IssueStatusColor = x.IssueStatus != null ? x.IssueStatus.Color : null,
        LastStatusChangeDate = x.LastStatusChangeDate,
        IssuePriorityId = x.IssuePriorityId,
        IssuePriorityName = x.IssuePriority != null ? x.IssuePriority.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() : null,
        IssueTypeId = x.IssueTypeId,
        IssueTypeName = x.IssueType != null ? x.IssueType.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() : null,
        ReporterId = x.ReporterId,
        ReporterName = x.Reporter != null ? (x.Reporter.DisplayName ?? x.Reporter.FirstName + " " + x.Reporter.LastName) : null,
        ReporterPhotoId = x.Reporter != null ? x.Reporter.PhotoFileResourceId : null,
        ReporterEmail = x.ReporterEmail,
        ReporterPhoneNumber = x.ReporterPhoneNumber,
        AuthorId = x.AuthorId,
        AuthorName = x.Author != null ? (x.Author.DisplayName ?? x.Author.FirstName + " " + x.Author.LastName) : null,
        AuthorPhotoId = x.Author != null ? x.Author.PhotoFileResourceId : null,
        AuthorEmail = x.AuthorEmail,
        IssueReservationTo = x.IssueReservationTo,
        IssueReservationFrom = x.IssueReservationFrom,
        IssueReservationDate = x.IssueReservationDate,
        IssueAllDayReservation = x.IssueAllDayReservation,
        ReporterOrganizationId = x.ReporterOrganizationId,
        ReporterOrganizationName = x.ReporterOrganization != null ? x.ReporterOrganization.Name : null,
        AuthorOrganizationName = x.AuthorOrganization != null ? x.AuthorOrganization.Name : null,
        AssigneeGroupId = x.AssigneeGroupId,
        AssigneeGroupName = x.AssigneeGroup != null ? x.AssigneeGroup.Name : null,
        LastCommentDate = x.LastCommentDate,
        LastCommentUserIdentityId = x.LastCommentUserIdentityId,
        ReporterDepartment = x.ReporterDepartment
    };

    /// <summary>
    /// The short issue list (one page of inline entries and the count of all matching issues).
    /// </summary>
    public Task<DataAccessResult<IssueListInlineDto>> GetAllForListAsync(DataQuery dataQuery, Web.DTO.HelpDesk.Issue.Queries.GetIssueListInlineListQuery query, Guid? userIdentityId, Guid? userId, bool myIssues, List<IssueDataAccessLevel> accessLevels)
        => GetListInlineAsync(dataQuery, userId, query, myIssues, accessLevels);

    /// <summary>
    /// Applies the issue data filters of the query (IssueDataFilter): each set criterion narrows
    /// the issues; the "assigned to me" flags are joined with OR for the given user.
    /// </summary>
    private IQueryable<IssueEF> ApplyCustomFilters(IQueryable<IssueEF> query, List<Pelbefen.Shared.DataFilters.DataFilter> customFilters, Guid? userId = null, List<Guid>? userGroupIds = null)
    {
        // A null filter list is treated as empty, and the query is returned unchanged.
        foreach (var filter in customFilters ?? [])
        {
            // Entries of any other DataFilter type are skipped. Several IssueDataFilter entries
            // all narrow the same query, so their criteria combine with AND.
            if (filter is not Pelbefen.Shared.DataFilters.IssueDataFilter f)
            {
                continue;
            }

            if (f.AuthorId.HasValue) query = query.Where(x => x.AuthorId == f.AuthorId);
            // List criteria apply only when the list has items. A null or empty list adds nothing,
            // and issues with a null value never match a list.
            if (f.AuthorIds?.Count > 0) query = query.Where(x => x.AuthorId.HasValue && f.AuthorIds.Contains(x.AuthorId.Value));
            if (f.ReporterId.HasValue) query = query.Where(x => x.ReporterId == f.ReporterId);
            if (f.ReporterIds?.Count > 0) query = query.Where(x => x.ReporterId.HasValue && f.ReporterIds.Contains(x.ReporterId.Value));
            if (f.CategoryId.HasValue) query = query.Where(x => x.IssueCategoryId == f.CategoryId);
            if (f.CategoryIds?.Count > 0) query = query.Where(x => x.IssueCategoryId.HasValue && f.CategoryIds.Contains(x.IssueCategoryId.Value));
            if (f.IssueTypeId.HasValue) query = query.Where(x => x.IssueTypeId == f.IssueTypeId);
            if (f.IssueTypeIds?.Count > 0) query = query.Where(x => x.IssueTypeId.HasValue && f.IssueTypeIds.Contains(x.IssueTypeId.Value));
            // Both date bounds are inclusive.
            if (f.CreatedDateFrom.HasValue) query = query.Where(x => x.CreatedDate >= f.CreatedDateFrom);
            if (f.CreatedDateTo.HasValue) query = query.Where(x => x.CreatedDate <= f.CreatedDateTo);
            // Whitespace-only text is skipped. Non-blank text is matched as given, without
            // trimming.
            if (!string.IsNullOrWhiteSpace(f.Subject)) query = query.Where(x => x.Subject.Contains(f.Subject));
            if (!string.IsNullOrWhiteSpace(f.Description)) query = query.Where(x => x.DescriptionPlainText.Contains(f.Description));
            if (f.StatusIds?.Count > 0) query = query.Where(x => x.IssueStatusId.HasValue && f.StatusIds.Contains(x.IssueStatusId.Value));
            if (f.PriorityIds?.Count > 0) query = query.Where(x => x.IssuePriorityId.HasValue && f.PriorityIds.Contains(x.IssuePriorityId.Value));
            if (f.UrgencyIds?.Count > 0) query = query.Where(x => x.IssueUrgencyId.HasValue && f.UrgencyIds.Contains(x.IssueUrgencyId.Value));
            if (f.ImpactIds?.Count > 0) query = query.Where(x => x.IssueImpactId.HasValue && f.ImpactIds.Contains(x.IssueImpactId.Value));
            // An issue matches if any one of its relation rows has one of the listed cost centers.
            if (f.CostCenterIds?.Count > 0) query = query.Where(x => x.IssueRelationIssue.Any(r => r.CostCenterId.HasValue && f.CostCenterIds.Contains(r.CostCenterId.Value)));
            // Both group lists test AssigneeGroupId. When both are set, an issue's group must
            // appear in both lists.
            if (f.UserGroupIds?.Count > 0) query = query.Where(x => x.AssigneeGroupId.HasValue && f.UserGroupIds.Contains(x.AssigneeGroupId.Value));
            if (f.AssigneeGroupsIds?.Count > 0) query = query.Where(x => x.AssigneeGroupId.HasValue && f.AssigneeGroupsIds.Contains(x.AssigneeGroupId.Value));
            if (f.Assigness?.Count > 0) query = query.Where(x => x.IssueRelationIssue.Any(r => r.PersonId.HasValue && f.Assigness.Contains(r.PersonId.Value) && r.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee));
            // Keeps issues with no person in an Assignee relation. Combined with a non-empty
            // Assigness list, it leaves no issue.
            if (f.NotAssignee) query = query.Where(x => !x.IssueRelationIssue.Any(r => r.PersonId.HasValue && r.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee));
            // Applies only when the caller passed the user's group ids. With a null list the flag
            // has no effect.
            if (f.MyAssigneeGroupIssues && userGroupIds != null) query = query.Where(x => x.AssigneeGroupId.HasValue && userGroupIds.Contains(x.AssigneeGroupId.Value));
            if (f.ReporterOrganizationIds?.Count > 0) query = query.Where(x => x.ReporterOrganizationId.HasValue && f.ReporterOrganizationIds.Contains(x.ReporterOrganizationId.Value));
            if (f.CommunicationChannelIds?.Count > 0) query = query.Where(x => x.CommunicationChannelId.HasValue && f.CommunicationChannelIds.Contains(x.CommunicationChannelId.Value));
            if (f.MailBoxConfigurationIds?.Count > 0) query = query.Where(x => x.MailBoxConfigurationId.HasValue && f.MailBoxConfigurationIds.Contains(x.MailBoxConfigurationId.Value));
            // Service companies are matched through the OrganizationId of any relation row, not
            // through the reporter organization.
            if (f.ServiceCompanyIds?.Count > 0) query = query.Where(x => x.IssueRelationIssue.Any(r => r.OrganizationId.HasValue && f.ServiceCompanyIds.Contains(r.OrganizationId.Value)));
            if (f.IsCreatedFromRule) query = query.Where(x => x.CreatingRuleId != null);
            if (f.IsArchived) query = query.Where(x => x.ArchivedDate != null);
            // An approval is pending when it has no result and is not canceled. True keeps issues
            // with at least one pending approval; false keeps issues with none.
            if (f.HasPendingApprovals.HasValue)
            {
                // The flag is copied into a local so the expression captures a plain bool.
                var pending = f.HasPendingApprovals.Value;
                query = query.Where(x => x.IssueApproval.Any(a => a.ApprovalResult == null && a.CanceledDate == null) == pending);
            }

            // The four flags need a user id. Without userId they are ignored and this filter adds
            // nothing.
            if (userId.HasValue && (f.AssignToMeAsAuthor || f.AssignToMeAsReporter || f.AssignToMeAsAssigneePerson || f.AssignToMeAsObserver))
            {
                var me = userId.Value;
                // The flags are copied into locals so each false flag turns its branch of the OR
                // off inside the query.
                bool asAuthor = f.AssignToMeAsAuthor, asReporter = f.AssignToMeAsReporter, asAssignee = f.AssignToMeAsAssigneePerson, asObserver = f.AssignToMeAsObserver;
                // Example: with asAuthor and asObserver set, the query keeps issues the user
                // authored or observes. Issues where the user is only reporter or assignee are
                // left out.
                query = query.Where(x =>
                    (asAuthor && x.AuthorId == me)
                    || (asReporter && x.ReporterId == me)
                    || (asAssignee && x.IssueRelationIssue.Any(r => r.PersonId == me && r.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee))
                    || (asObserver && x.IssueRelationIssue.Any(r => r.PersonId == me && r.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Observer)));
            }
        }

        return query;
    }

    /// <summary>
    /// Global search over the issues the user may see: number, subject or description containing
    /// the searched text, optionally only open issues and only those created after a date.
    /// </summary>
    public async Task<DataAccessResult<IssueGlobalSearchInlineDto>> GetAllForGlobalSearchAsync(Web.DTO.HelpDesk.Issue.Queries.GetIssueGlobalSearchInlineListQuery request, Guid? userIdentityId, Guid? userId, bool myIssues, List<IssueDataAccessLevel> accessLevels)
    {
        // The base query is built from the request, the user, myIssues and the access levels.
        var query = await CreateBaseQueryForGetAll(request, userId, myIssues, accessLevels);
        var text = request.GlobalSearch?.Trim();
        // An empty or whitespace-only search text adds no filter, so every issue from the base
        // query remains.
        if (!string.IsNullOrEmpty(text))
        {
            query = query.Where(x => x.Number.Contains(text) || x.Subject.Contains(text) || x.DescriptionPlainText.Contains(text));
        }
        if (request.OnlyOpenIssues)
        {
            query = query.Where(x => x.ClosedDate == null && x.CanceledDate == null);
        }
        if (request.CreatedLaterThan.HasValue)
        {
            // The bound is exclusive, as in the grid.
            query = query.Where(x => x.CreatedDate > request.CreatedLaterThan);
        }

        // Status names use this language with no fallback, so a status without a matching entry
        // has a null name.
        var language = _context.UserLanguage;
        // Newest issues come first, and only the columns needed for a search hit are selected.
        var rows = query.OrderByDescending(x => x.CreatedDate).Select(x => new IssueGlobalSearchInlineDto
        {
            Id = x.Id,
            Number = x.Number,
            Subject = x.Subject,
            CreatedDate = x.CreatedDate,
            IssueStatusId = x.IssueStatusId,
            IssueStatusName = x.IssueStatus != null ? x.IssueStatus.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() : null,
            IssueStatusColor = x.IssueStatus != null ? x.IssueStatus.Color : null
        });
        // The new DataQuery copies only Page and PageSize from the request. The request's filters
        // and sorts are not passed on, so the newest-first order holds. Without a request the
        // DataSourceRequest stays null.
        return await GetAllAsync(rows, new DataQuery { DataSourceRequest = request.DataSourceRequest is null ? null : new Kendo.Mvc.UI.DataSourceRequest { Page = request.DataSourceRequest.Page, PageSize = request.DataSourceRequest.PageSize } });
    }
}
