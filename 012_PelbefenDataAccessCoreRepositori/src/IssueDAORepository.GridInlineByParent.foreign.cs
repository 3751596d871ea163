#region Usings

using AutoMapper;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;

#endregion

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{
    /// <summary>
    /// Gets the entities.
    /// </summary>
    /// <param name="dataQuery">The data query.</param>
    /// <param name="accessLevels">The access levels.</param>
    /// <param name="userId">The user identifier.</param>
    /// <param name="parentId">The parent identifier.</param>
    /// <param name="issueTypeSystemCode">The issue type system code.</param>
    /// <param name="issueCategorySystemCode">The issue category system code.</param>
    /// <param name="myIssues">My issues.</param>
    /// <returns>DataAccessResult&lt;IssueGridInlineDto&gt;.</returns>
    public async Task<DataAccessResult<IssueGridInlineDto>> GetEntities(DataSourceRequest dataQuery, List<int> accessLevels, Guid? userId, Guid parentId, Guid? issueTypeSystemCode, Guid? issueCategorySystemCode, bool? myIssues = false)
    {
        // load attributes and context link-context reference codes up-front (async)
        var attributes = await _context.AttributeDefinition.Where(x => x.BusinessObject == ModuleBusinessObjectCode.IssueManagement && x.Module == ModuleCode.IssueManagement).ToListAsync();
        // The assignee and observer relation contexts feed the access and my-issues filtering.
        // Either one is null when no context with that code exists.
        var ccRef = await _context.IssueRelationContext.FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Assignee);
        var bccRef = await _context.IssueRelationContext.FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Observer);


        // With no matching person, the user group list stays null and is passed on as null to the
        // access filtering in the base query.
        var person = _context.Person.Include(x => x.UserGroupMember).FirstOrDefault(x => x.Id == userId);
        var userGroupIds = person?.UserGroupMember?.Select(x => x.UserGroupId).ToList();

        var baseQuery = await CreateBaseQueryForGetAll(dataQuery, attributes, ccRef, bccRef, userId, myIssues, accessLevels, userGroupIds);
        // Split queries stop the many related collections projected below from multiplying rows in
        // a single SQL statement.
        baseQuery = baseQuery.AsSplitQuery();

        if (issueTypeSystemCode.HasValue)
        {
            // Only children of the given parent are returned, templates are always excluded, and
            // creation date gives the default order before the grid's own sorting and paging.
            baseQuery = baseQuery.Where(x => x.IssueRelationIssue.Any(y => y.ParentIssueId == parentId) && x.IssueType.SystemTypeCode == issueTypeSystemCode.Value && !x.IsTemplate).OrderBy(x => x.CreatedDate);
        }
        else
        {
            baseQuery = baseQuery.Where(x => x.IssueRelationIssue.Any(y => y.ParentIssueId == parentId) && !x.IsTemplate).OrderBy(x => x.CreatedDate);
        }

        if (issueCategorySystemCode.HasValue)
        {
            // The category filter repeats the parent and template conditions and stacks on top of
            // any type filter, so both codes must match when both are given.
            baseQuery = baseQuery.Where(x => x.IssueRelationIssue.Any(y => y.ParentIssueId == parentId) && x.IssueCategory.SystemCategoryCode == issueCategorySystemCode.Value && !x.IsTemplate).OrderBy(x => x.CreatedDate);
        }

        var withAssigneePersons = true;

        // No tracking is needed because the rows are only projected into grid DTOs and never
        // saved.
        var boundliteQuery = baseQuery.ApplyDataQuery(dataQuery).AsNoTracking();
        var entites = await boundliteQuery.Select(x => new IssueGridInlineDto
        {
            Id = x.Id,
            Number = x.Number,
            ChangeNumber = x.ChangeNumber,
            AutoNumber = x.AutoNumber,
            Subject = x.Subject,
            CreatedDate = x.CreatedDate,
            UpdatedDate = x.UpdatedDate,

            ReporterId = x.ReporterId.HasValue ? x.Reporter.Id : (Guid?)null,
            ReporterPhotoId = x.ReporterId.HasValue ? x.Reporter.PhotoFileResourceId : (Guid?)null,
            ReporterName = x.ReporterId.HasValue ? x.Reporter.FirstName + " " + x.Reporter.LastName : "",
            ReporterEmail = x.ReporterEmail,
            ReporterPhoneNumber = x.ReporterPhoneNumber,
            AssigneePersonsFormatted = withAssigneePersons ? string.Join(", ", x.IssueRelationIssue.Where(r => r.PersonId.HasValue && r.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee).Select(r => r.Person.FirstName + " " + r.Person.LastName)) : "",
            AssigneePersonFirstId = withAssigneePersons ? x.IssueRelationIssue.FirstOrDefault(r => r.PersonId.HasValue && r.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee).PersonId : (Guid?)null,
            AssigneeGroupName = x.AssigneeGroupId.HasValue ? x.AssigneeGroup.DisplayName ?? x.AssigneeGroup.Name : ""
        }).ToListAsync();

        var userDeffinedAttributes = attributes.Where(x => !x.SystemAttributeCode.HasValue).Select(x => x.Id);
        // Values are fetched only for the issues on the current page. Each data type code picks
        // which column becomes the display text, and any unlisted code yields an empty string.
        var attributeValues = await _context.IssueAttributeValue.AsNoTracking().Where(x => entites.Select(y => y.Id).Contains(x.ParentId)).Select(x => new { x.ParentId, AttributeDefinitionId = x.DefinitionId, Value = x.DataType == 0 ? x.BitValue.GetValueOrDefault().ToString() : x.DataType == 1 ? x.DateTimeValue.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm:ss") : x.DataType == 4 ? x.DictionaryValue.FullPathValue ?? x.DictionaryValue.Value : x.DataType == 5 ? x.StringValue : x.DataType == 2 ? x.NumericValue.ToString() : x.DataType == 11 ? x.DecimalValue.ToString() : x.DataType == 3 ? x.StringValue : "" }).ToListAsync();

        // Only attributes without a system code are kept, so values for system attributes are
        // dropped after loading.
        attributeValues.RemoveAll(x => !userDeffinedAttributes.Contains(x.AttributeDefinitionId));
        // Several values for the same issue and attribute are joined with new lines into one cell.
        // For example, two values "A" and "B" become "A" and "B" on separate lines.
        var attributeValuesAggregated = attributeValues.GroupBy(x => new { x.ParentId, x.AttributeDefinitionId }).Select(x => new { x.Key.ParentId, AttributeDefinitionId = x.Key.AttributeDefinitionId.ToString(), Value = string.Join(Environment.NewLine, x.Select(y => y.Value)) });

        entites.ForEach(x =>
        {
        });

        var dar = new DataAccessResult<IssueGridInlineDto>(entites);
        // The total is counted on the base query with only the grid filters applied, so it ignores
        // paging and gives the grid its full row count.
        dar.SetTotalCount(await baseQuery.ApplyFilter(dataQuery.DataSourceRequest?.Filters).CountAsync());
        return dar;
    }
}
