/*
 * Builds one page of compact issue rows (id, number and status color) visible to a user, plus the
 * total match count. Form attribute definitions, the assignee and observer relation contexts, and
 * the user's group ids are loaded first and passed to CreateBaseQueryForGetAll, which returns the
 * access-filtered query. The optional filters in q then narrow it, and results are ordered newest
 * first. The page and the count are run as two separate database queries.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Transactions;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class IssueDAORepository : CRUDDAORepository<Domain.Entities.HelpDdesk.Issue, IssueEF>
{
    public async Task<DataAccessResult<Web.DTO.HelpDesk.Issue.IssueListInlineDto>> GetListInlineAsync(
        DataQuery dataQuery, Guid? userId, GetIssueListInlineListQuery q, bool myIssues, List<IssueDataAccessLevel> accessLevels)
    {
        var attributeDefinitions = await _context.FormAttribute.Select(fa => fa.Attribute).ToListAsync();
        var assigneeContext = await _context.IssueRelationContext.FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Assignee);
        var observerContext = await _context.IssueRelationContext.FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Observer);

        // Runs synchronously; userGroups stays null, not empty, when userId is null or matches no
        // person.
        var userGroups =
            _context.Person.Include(x => x.UserGroupMember).FirstOrDefault(x => x.Id == userId)?.UserGroupMember
                ?.Select(x => x.UserGroupId).ToList();

        var categoriesSet = await CreateBaseQueryForGetAll(dataQuery, attributeDefinitions, assigneeContext, observerContext, userId, myIssues, accessLevels, userGroups);

        var categories = categoriesSet;

        if (q.IssueTypeId != null)
            categories = categories.Where(x => x.IssueTypeId == q.IssueTypeId);
        // Keeps issues whose relation rows name the given issue as their parent, that is, children
        // of ParentIssueId.
        if (q.ParentIssueId != null)
            categories = categories.Where(x => x.IssueRelationIssue.Any(y => y.ParentIssueId == q.ParentIssueId.Value));
        // Keeps issues that appear as parent in a relation row whose IssueId is ChildIssueId.
        if (q.ChildIssueId != null)
            categories = categories.Where(x => x.IssueRelationParentIssue.Any(y => y.IssueId == q.ChildIssueId.Value));
        if (q.CostCenterId != null)
            categories = categories.Where(x => x.IssueRelationIssue.Any(y => y.CostCenterId == q.CostCenterId.Value));

        categories = categories.OrderByDescending(x => x.CreatedDate);
        // Issues with no status get an empty color string rather than null.
        var list = await categories.ApplyDataQuery(dataQuery).Select(x => new Web.DTO.HelpDesk.Issue.IssueListInlineDto { Id = x.Id, Number = x.Number, IssueStatusColor = x.IssueStatusId.HasValue ? x.IssueStatus.Color : string.Empty }).ToListAsync();


        var daListDto = new DataAccessResult<Web.DTO.HelpDesk.Issue.IssueListInlineDto>(list);

        // The count applies sorts, filters and includes but not ApplyDataQuery, so the total is
        // not limited to the returned page.
        var count = await categories.ApplySorts(dataQuery.DataSourceRequest?.Sorts)
            .ApplyFilter(dataQuery.DataSourceRequest?.Filters)
            .ApplyIncludes(dataQuery.With)
            .CountAsync();
        daListDto.SetTotalCount(count);
        return daListDto;
    }
}
