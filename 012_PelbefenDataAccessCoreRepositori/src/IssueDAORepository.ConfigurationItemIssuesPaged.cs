/*
 * Lists the issues tied to one configuration item that a user may see, as related-issue rows plus
 * a total count. It loads form attributes, the Assignee and Observer relation contexts and the
 * user's group ids, and passes them to CreateBaseQueryForGetAll to build a query restricted by
 * access. That query is narrowed to the item, then run through ApplyDataQuery for the rows. It is
 * also counted through sorts, filters and includes only.
 */
namespace Pelbefen.DataAccess.Core.Repositories;

using AutoMapper;

using Microsoft.EntityFrameworkCore;

using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.Issue;

using System;
using System.Linq;
using System.Threading.Tasks;

/// <summary>
/// Issue repository.
/// </summary>
public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{
    public async Task<DataAccessResult<IssueRelatedIssueDto>> GetAll(IDataQuery<IssueEF> dataQuery, Guid? userId, Guid ciId, AccessLevel[] accessLevels)
    {
        var attributes = await _context.FormAttribute.Select(c => c.Attribute)
                .ToListAsync();
        // Despite the variable names, the first holds the Assignee context and the second the
        // Observer context; either can be null when no row has that code.
        var contractIssueContext = await _context.IssueRelationContext.FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Assignee)!;
        var relatedIssueContext = await _context.IssueRelationContext.FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Observer)!;
        // When userId is null or matches no person, userGroupIds stays null and is passed on as
        // null.
        var person = _context.Person.Include(x => x.UserGroupMember).FirstOrDefault(x => x.Id == userId);
        var userGroupIds = person?.UserGroupMember?.Select(u => u.GroupId).ToList();


        var baseQueryable = await CreateBaseQueryForGetAll(dataQuery,
                attributes,
                contractIssueContext,
                relatedIssueContext,
                userId,
                permitAuthor: false,
                accessLevels,
                userGroupIds);



        // Yields null both when the item has no PersonId and when no item has this id.
        var personId = await _context.ConfigurationItem
                                .Where(x => x.PersonId.HasValue && x.Id == ciId)
                                .Select(x => x.PersonId)
                                    .FirstOrDefaultAsync();

        // An item with a person selects issues that person reported, ignoring relation rows;
        // otherwise it selects issues with a relation row pointing at the item.
        if (personId.HasValue)
            baseQueryable = baseQueryable.Where(x => x.ReporterId == personId);
        else
            baseQueryable = baseQueryable
                .Where(x => x.IssueRelationIssue
                .Any(y => y.ConfigurationItemId == ciId));

        // Assignee names are joined with ", ", so two assignees give "A X, B Y". A missing status
        // gives "", and a status with no entry in the user's language gives null.
        var queryable = baseQueryable.ApplyDataQuery(dataQuery)
            .Select(x => new IssueRelatedIssueDto
            {
                Id = x.Id,
                Number = x.Number,
                DueDate = x.DueDate,
                IssueAssigneePerson = string.Join(", ", x.IssueRelationIssue.Where(r => r.PersonId.HasValue && r.IssueRelationContext!.SystemCode == IssuePersonRelationContextCode.Assignee).Select(r => r.Person!.FirstName + " " + r.Person.LastName)),
                IssueAssigneeGroup = x.AssigneeGroupId.HasValue ? x.AssigneeGroup!.DisplayName : "",
                IssueStatusColor = x.IssueStatusId.HasValue ? x.IssueStatus!.Color : string.Empty,
                IssueTypeName = x.IssueType!.Name!.Entries.First(y => (int)y.LanguageCode == (int)_context.UserLanguage).Text,
                IssueTypeIcon = x.IssueType!.Icon,
                Subject = x.Subject,
                ReporterName = x.ReporterId != null ? x.Reporter!.FullName : null,
                IssueStatusName = x.IssueStatusId != null ? x.IssueStatus!.Name!.Entries.Where(e => (int)e.LanguageCode == (int)_context.UserLanguage).Select(e => e.Text).FirstOrDefault() : "",
                CreatedDate = x.CreatedDate
            }).ToListAsync();

        var result = new DataAccessResult<IssueRelatedIssueDto>(await queryable);


        // Counting the base query without ApplyDataQuery gives the number of all matching issues,
        // not just the returned rows.
        var total = await baseQueryable
            .ApplySorts(dataQuery.DataSourceRequest?.Sorts)
            .ApplyFilter(dataQuery.DataSourceRequest?.Filters)
            .ApplyIncludes(dataQuery.With)
            .CountAsync();

        result.SetTotalCount(total);
        return result;
    }
}
