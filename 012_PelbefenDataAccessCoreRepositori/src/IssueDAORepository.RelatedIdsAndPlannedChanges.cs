/*
 * Answers lookups about an issue's relations by querying IssueRelation rows. Each row links an
 * issue to a parent or child issue, a person, an attachment, a cost center, an organization or an
 * asset under a relation context. Methods that return one id turn an empty result into null, and
 * most list methods return links in creation order. GetAllPlannedChangesAsync builds on
 * BasicIssueQuery to load the planned-changes list. A count method totals a person's assignee
 * relations on open issues.
 */
using System.Linq.Expressions;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{

    /// <summary>
    /// Children are the IssueId side of relations whose ParentIssueId is this issue. Rows without
    /// an IssueId are filtered out first, so reading .Value in the projection cannot fail.
    /// </summary>
    public async Task<List<Guid>> GetAllOpenedSubIssueIds(Guid issueId)
    {
        // Returns sub-issues in the order their links were created. Only ClosedDate is checked
        // here, not IsDeleted.
        return await _context.IssueRelation.Where(x => x.ParentIssueId == issueId && x.IssueId.HasValue && x.Issue.ClosedDate == null).OrderBy(x => x.CreatedDate).Select(x => x.IssueId.Value).ToListAsync();
    }

    /// <summary>
    /// An issue counts as open when it has no ClosedDate. RemovedDate and CanceledDate are not
    /// checked in this lookup.
    /// </summary>
    public async Task<Guid?> GetFirstOpenIssueIdReportedByInCategory(Guid reporterId, Guid categoryId)
    {
        var result = await GetEntityRepository().Where(x => x.ReporterId == reporterId && x.IssueCategoryId == categoryId && !x.ClosedDate.HasValue).Select(x => x.Id).FirstOrDefaultAsync();

        // Guid.Empty, the default returned when nothing matches, is turned into null. Which open
        // issue is "first" is not fixed, because the query has no ordering.
        return result == default ? null : result;
    }

    /// <summary>
    /// Unlike the open-issue lookup, this one tests ConfirmationDate, so a closed issue that was
    /// never confirmed still matches. The result is also unordered, so which match is returned is
    /// not fixed.
    /// </summary>
    public async Task<Guid?> GetFirstNotConfirmIssueIdReportedByInCategoryQuery(Guid reporterId, Guid categoryId, bool? isQuestionnaireFill)
    {
        var query = GetEntityRepository().Where(x => x.ReporterId == reporterId && x.IssueCategoryId == categoryId && !x.ConfirmationDate.HasValue);
        if (isQuestionnaireFill.HasValue)
        {
            // A null isQuestionnaireFill leaves this flag out of the filter entirely.
            query = query.Where(x => x.IsQuestionnaireFill == isQuestionnaireFill.Value);
        }

        var result = await query.Select(x => x.Id).FirstOrDefaultAsync();

        return result == default ? null : result;
    }

    /// <summary>
    /// Child lookups filter on ParentIssueId == issueId. The parent lookups below filter on IssueId
    /// == issueId, which reads the same link from the other end.
    /// </summary>
    public async Task<Guid?> GetFirstAssignedChildIssue(Guid issueId)
    {
        var result = await _context.IssueRelation.Where(x => x.ParentIssueId == issueId && x.IssueId.HasValue)
            .OrderBy(x => x.CreatedDate)
            .Select(x => x.IssueId)
            .FirstOrDefaultAsync();

        // Returns null both when no link exists and when the stored id is Guid.Empty.
        return result == default || result == Guid.Empty ? null : result;
    }

    /// <summary>
    /// Same as the first-child query, but LastOrDefaultAsync takes the newest link. The OrderBy on
    /// CreatedDate is what gives "last" a defined meaning.
    /// </summary>
    public async Task<Guid?> GetLastAssignedChildIssue(Guid issueId)
    {
        var result = await _context.IssueRelation.Where(x => x.ParentIssueId == issueId && x.IssueId.HasValue)
            .OrderBy(x => x.CreatedDate)
            .Select(x => x.IssueId)
            .LastOrDefaultAsync();

        return result == default || result == Guid.Empty ? null : result;
    }

    /// <summary>
    /// Returns the oldest link in which this issue is the child, so the earliest recorded parent
    /// wins if there are several.
    /// </summary>
    public async Task<Guid?> GetFirstAssignedParentIssue(Guid issueId)
    {
        var result = await _context.IssueRelation.Where(x => x.IssueId == issueId && x.ParentIssueId.HasValue)
            .OrderBy(x => x.CreatedDate)
            .Select(x => x.ParentIssueId)
            .FirstOrDefaultAsync();

        return result == default || result == Guid.Empty ? null : result;
    }

    /// <summary>
    /// Returns the newest parent link by CreatedDate. It is null when the issue has no parent link.
    /// </summary>
    public async Task<Guid?> GetLastAssignedParentIssue(Guid issueId)
    {
        var result = await _context.IssueRelation.Where(x => x.IssueId == issueId && x.ParentIssueId.HasValue)
            .OrderBy(x => x.CreatedDate)
            .Select(x => x.ParentIssueId)
            .LastOrDefaultAsync();

        return result == default || result == Guid.Empty ? null : result;
    }

    public async Task<List<Guid>> GetObserverIds(Guid issueId)
    {
        // Not ordered and not de-duplicated, so a person linked twice appears twice.
        return await _context.IssueRelation.Where(x => x.IssueId == issueId && x.PersonId.HasValue && x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Observer)
             .Select(x => x.PersonId.Value)
             .ToListAsync();
    }

    /// <summary>
    /// Returns the most recently linked observer. Guid.Empty, the default for an empty result,
    /// becomes null.
    /// </summary>
    public async Task<Guid?> GetLastAssignedObserverId(Guid issueId)
    {
        var result = await _context.IssueRelation.Where(x => x.IssueId == issueId && x.PersonId.HasValue && x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Observer)
            .OrderBy(x => x.CreatedDate)
            .Select(x => x.PersonId.Value)
            .LastOrDefaultAsync();

        return result == default ? null : result;
    }

    /// <summary>
    /// Unlike GetObserverIds, assignees come back in link order, oldest first. The list is empty
    /// when the issue has no assignee.
    /// </summary>
    public async Task<List<Guid>> GetAssigneePersonIds(Guid issueId)
    {
        return await _context.IssueRelation.Where(x => x.IssueId == issueId && x.PersonId.HasValue && x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee)
            .OrderBy(x => x.CreatedDate)
            .Select(x => x.PersonId.Value)
            .ToListAsync();
    }

    /// <summary>
    /// Builds PersonDto values inside the query, so only the listed columns are read. JobTitle
    /// comes from an OrganizationPerson row taken with no ordering, and it is null when the person
    /// has none. AbsentPerson is filled only when the relation has an AbsentPersonId and is null
    /// otherwise.
    /// </summary>
    public async Task<List<AssigneePersonWithAbsentPersonDto>> GetAssigneePersonsWithAbsentPerson(Guid issueId)
    {
        return await _context.IssueRelation.Where(x => x.IssueId == issueId && x.PersonId.HasValue && x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee)
            .OrderBy(x => x.CreatedDate)
            .Select(x => new AssigneePersonWithAbsentPersonDto()
            {
                Person = new PersonDto()
                {
                    Id = x.Person.Id,
                    FirstName = x.Person.FirstName,
                    LastName = x.Person.LastName,
                    DisplayValue = x.Person.DisplayValue,
                    FullName = x.Person.FullName,
                    UserLogins = x.Person.UserLogins,
                    PhotoFileResourceId = x.Person.PhotoFileResourceId,
                    JobTitle = x.Person.OrganizationPerson != null && x.Person.OrganizationPerson.Any() ? x.Person.OrganizationPerson.FirstOrDefault().JobTitle : null,
                },
                AbsentPerson = x.AbsentPersonId.HasValue ?
                new PersonDto()
                {
                    Id = x.AbsentPerson.Id,
                    FirstName = x.AbsentPerson.FirstName,
                    LastName = x.AbsentPerson.LastName,
                    FullName = x.AbsentPerson.FullName,
                    DisplayValue = x.AbsentPerson.DisplayValue,
                    UserLogins = x.AbsentPerson.UserLogins,
                    PhotoFileResourceId = x.AbsentPerson.PhotoFileResourceId,
                    JobTitle = x.AbsentPerson.OrganizationPerson != null && x.AbsentPerson.OrganizationPerson.Any() ? x.AbsentPerson.OrganizationPerson.FirstOrDefault().JobTitle : null,
                }
                : null


            })
             .ToListAsync();
    }

    /// <summary>
    /// Uses the same projection as GetAssigneePersonsWithAbsentPerson but reads a different
    /// assignee relation context. AbsentPerson is always null here.
    /// </summary>
    public async Task<List<AssigneePersonWithAbsentPersonDto>> GetAllRelatedJiraAssigness(Guid issueId)
    {
        return await _context.IssueRelation.Where(x => x.IssueId == issueId && x.PersonId.HasValue && x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.JiraAssignee)
            .OrderBy(x => x.CreatedDate)
            .Select(x => new AssigneePersonWithAbsentPersonDto()
            {
                Person = new PersonDto()
                {
                    Id = x.Person.Id,
                    FirstName = x.Person.FirstName,
                    LastName = x.Person.LastName,
                    DisplayValue = x.Person.DisplayValue,
                    FullName = x.Person.FullName,
                    UserLogins = x.Person.UserLogins,
                    PhotoFileResourceId = x.Person.PhotoFileResourceId,
                    JobTitle = x.Person.OrganizationPerson != null && x.Person.OrganizationPerson.Any() ? x.Person.OrganizationPerson.FirstOrDefault().JobTitle : null,
                },
                AbsentPerson = null
            })
             .ToListAsync();
    }

    /// <summary>
    /// Returns the newest direct assignee by CreatedDate. It is null when the issue has no assignee
    /// relation.
    /// </summary>
    public async Task<Guid?> GetLastAssignedPersonId(Guid issueId)
    {
        var result = await _context.IssueRelation.Where(x => x.IssueId == issueId && x.PersonId.HasValue && x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee)
            .OrderBy(x => x.CreatedDate)
            .Select(x => x.PersonId.Value)
            .LastOrDefaultAsync();

        return result == default ? null : result;
    }

    /// <summary>
    /// Every relation that carries a file attachment counts, whatever its context. The result has
    /// no ordering.
    /// </summary>
    public async Task<List<Guid>> GetAttachmentIds(Guid issueId)
    {
        return await _context.IssueRelation.Where(x => x.IssueId == issueId && x.FileAttachmentId.HasValue)
             .Select(x => x.FileAttachmentId.Value)
             .ToListAsync();
    }

    public async Task<List<Guid>> GetAttachmentIdsJiraNotSynchronized(Guid issueId)
    {
        // Keeps only attachments that have no JiraAttachmentId yet.
        return await _context.IssueRelation.Where(x => x.IssueId == issueId && x.FileAttachmentId.HasValue && x.FileAttachment.JiraAttachmentId == null)
             .Select(x => x.FileAttachmentId.Value)
             .ToListAsync();
    }

    /// <summary>
    /// Like attachments, cost centers here and assets below are filtered by neither context nor
    /// order. An id linked twice appears twice.
    /// </summary>
    public async Task<List<Guid>> GetCostCenterIds(Guid issueId)
    {
        return await _context.IssueRelation.Where(x => x.IssueId == issueId && x.CostCenterId.HasValue)
             .Select(x => x.CostCenterId.Value)
             .ToListAsync();
    }

    public async Task<List<Guid>> GetServiceCompanyIds(Guid issueId)
    {
        // Only organizations whose type is Subcontractor are returned, in the order they were
        // linked.
        return await _context.IssueRelation.Where(x => x.IssueId == issueId && x.OrganizationId.HasValue && x.Organization.OrganizationType.SystemCode == OrganizationTypeCode.Subcontractor)
            .OrderBy(x => x.CreatedDate)
            .Select(x => x.OrganizationId.Value)
            .ToListAsync();
    }

    public async Task<List<Guid>> GetAssetIds(Guid issueId)
    {
        return await _context.IssueRelation.Where(x => x.IssueId == issueId && x.AssetId.HasValue)
             .Select(x => x.AssetId.Value)
             .ToListAsync();
    }
    /// <summary>
    /// Issues the user may see that have a planned change date, within startDate..endDate (dates
    /// only) when given; with configurationItemFilter, only those related to one of these items.
    /// </summary>
    public async Task<DataAccessResult<PlannedChangesDto>> GetAllPlannedChangesAsync(DataQuery dataQuery, Guid? userIdentityId = null, Guid? userId = null, bool myIssues = false, List<IssueDataAccessLevel> accessLevels = null, DateTime? startDate = null, DateTime? endDate = null, List<Guid> configurationItemFilter = null)
    {
        // Visibility comes from BasicIssueQuery. Issues without a planned change date, or with a
        // RemovedDate, are dropped before the date bounds are applied.
        var query = (await BasicIssueQuery(dataQuery, userId, myIssues, accessLevels))
            .Where(x => x.PlannedChangeDate != null && x.RemovedDate == null);

        if (startDate != null)
        {
            // The lower bound uses only the date part, so the time of day in startDate is ignored
            // and changes from midnight onward are kept.
            var from = startDate.Value.Date;
            query = query.Where(x => x.PlannedChangeDate >= from);
        }
        if (endDate != null)
        {
            // endDate is inclusive. The bound is midnight of the following day and is tested with
            // <, so a change at any time on the end day is kept.
            var to = endDate.Value.Date.AddDays(1);
            query = query.Where(x => x.PlannedChangeDate < to);
        }
        if (configurationItemFilter?.Any() == true)
        {
            // A null or empty list skips this filter rather than matching nothing. Otherwise an
            // issue passes when any of its relations points to one of the listed configuration
            // items.
            query = query.Where(x => x.IssueRelationIssue.Any(r => r.ConfigurationItemId != null && configurationItemFilter.Contains(r.ConfigurationItemId.Value)));
        }

        // Results are sorted by planned date. ReporterName joins first and last name with a space.
        // Color and StatusCode are null when the issue has no status.
        var items = await query
            .OrderBy(x => x.PlannedChangeDate)
            .Select(x => new PlannedChangesDto
            {
                Id = x.Id,
                ReporterName = x.ReporterId != null ? x.Reporter.FirstName + " " + x.Reporter.LastName : null,
                Title = x.Number + " " + x.Subject,
                Color = x.IssueStatusId != null ? x.IssueStatus.Color : null,
                PlannedDate = x.PlannedChangeDate,
                StatusCode = x.IssueStatusId != null ? x.IssueStatus.SystemStatusCode : null,
            })
            .ToListAsync();

        var result = new DataAccessResult<PlannedChangesDto>(items);
        // The total is set to the number of rows just loaded, since this method applies no paging
        // of its own.
        result.SetTotalCount(items.Count);
        return result;
    }

    /// <summary>
    /// Counts the open issues (not closed, removed or cancelled) the person is assigned to.
    /// </summary>
    public async Task<int> GetAllOpenedIssuesAssigneToPerson_Count(Guid personId)
    {
        // Counts relation rows, so an issue that links the same person twice as assignee is
        // counted twice. Template issues are also excluded.
        return await _context.IssueRelation.CountAsync(x => x.PersonId == personId
            && x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee
            && x.IssueId != null
            && !x.Issue.IsTemplate
            && x.Issue.ClosedDate == null
            && x.Issue.RemovedDate == null
            && x.Issue.CanceledDate == null);
    }
}
