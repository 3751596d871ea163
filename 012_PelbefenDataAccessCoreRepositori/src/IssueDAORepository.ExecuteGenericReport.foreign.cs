/*
 * Builds a user-defined report over help desk tickets and returns it with a count of the matching
 * tickets. It loads form attribute definitions, the assignee and observer relation contexts, and
 * the caller's user group ids. These go into the same base query the ticket list uses, which also
 * applies access levels and the "my issues" switch. Generic filters are then added, and the report
 * rows are grouped by the trimmed option names. The total is counted separately on the filtered
 * query, so it counts tickets rather than report rows.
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


    /// <summary>
    /// Runs a user-defined report over the same access-filtered tickets as the list, grouped by the
    /// trimmed aggregate, sub-aggregate and metric names.
    /// </summary>
    public async Task<DataAccessResult<UserDefinedServiceDeskReportDataItem>> ExecuteGenericReportAsync(
    Pelbefen.Utilities.DataQueries.DataQuery dataQuery, Guid? userId, bool myIssues,
    List<IssueDataAccessLevel> accessLevels, UserDefinedReportOptions options)
    {
        // Null options give null names; surrounding spaces are trimmed before they reach the
        // report logic.
        var aggregate = options?.Aggregate?.Trim();
        var subAggregate = options?.SubAggregate?.Trim();
        var metricsItem = options?.MetricsItem?.Trim();

        // Loads every attribute linked to a form; CreateBaseQueryForGetAll receives the whole
        // list.
        var attributeDefinitions = await _context.FormAttribute.Select(fa => fa.Attribute).ToListAsync();
        // FirstOrDefaultAsync gives null when no context has the assignee code, and that null is
        // passed on to the base query unchanged.
        var assigneeContext = await _context.IssueRelationContext.FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Assignee);
        var observerContext = await _context.IssueRelationContext.FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Observer);

        // This runs synchronously, unlike the awaited lookups above. A null userId or an unknown
        // person leaves userGroups null instead of an empty list.
        var userGroups =
            _context.Person.Include(x => x.UserGroupMember).FirstOrDefault(x => x.Id == userId)?.UserGroupMember
                ?.Select(x => x.UserGroupId).ToList();

        // Access levels, user groups and relation contexts are applied here, so the report sees
        // only tickets the list would show the same user.
        var baseQuery = await CreateBaseQueryForGetAll(dataQuery, attributeDefinitions, assigneeContext, observerContext, userId, myIssues, accessLevels, userGroups);
        var q = ApplyGenericFilters(baseQuery, dataQuery, userId);

        // The grouping runs on q before the total is counted, so both read the same filtered
        // ticket set.
        var list = await BuildGenericReportLogic(q, aggregate, subAggregate, metricsItem);
        var result = new DataAccessResult<UserDefinedServiceDeskReportDataItem>(list);

        // The total counts matching tickets, not report rows.
        var totalCount = await q.ApplySorts(dataQuery.DataSourceRequest?.Sorts).ApplyFilter(dataQuery.DataSourceRequest?.Filters).ApplyIncludes(dataQuery.With).CountAsync();
        // Sorting does not change how many rows match, so only the filters and includes affect
        // this number.
        result.SetTotalCount(totalCount);

        return result;
    }
}
