/*
 * Builds and runs the EF Core queries that list, count and collect the ids of non-template issues
 * a user may see. The two private builders start from the untracked issue set and look up the
 * observer-group relation context. When access levels are given, they apply an access
 * specification shaped by two configuration flags and a manager-to-subordinate lookup. They then
 * add author, custom, attribute, sort and horizon filtering. The public methods take such a base
 * query, add date or e-mail conditions that depend on the concrete query type, and either map rows
 * to Issue objects, count them or project only Id.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Specifications.Issues;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{
    /// <summary>
    /// Looks up a relation context by its system code and returns only its Id. FirstOrDefaultAsync
    /// on a Guid projection yields Guid.Empty when no row carries that code, so callers get an
    /// empty id instead of an exception. The two methods below follow the same pattern for the
    /// assignee and observer codes.
    /// </summary>
    public async Task<Guid> GetIssueObserverGroupRelationContextId()
    {
        var observerGroupRelationContextId = await _context.IssueRelationContext.Where(x => x.SystemCode == IssueUserGroupRelationContextCode.ObserverGroup).Select(x => x.Id).FirstOrDefaultAsync();

        return observerGroupRelationContextId;
    }
    public async Task<Guid> GetIssueAssigneeRelationContextId()
    {
        var assigneeRelationContextId = await _context.IssueRelationContext.Where(x => x.SystemCode == IssuePersonRelationContextCode.Assignee).Select(x => x.Id).FirstOrDefaultAsync();

        return assigneeRelationContextId;
    }
    public async Task<Guid> GetIssueObserverRelationContextId()
    {
        var observerRelationContextId = await _context.IssueRelationContext.Where(x => x.SystemCode == IssuePersonRelationContextCode.Observer).Select(x => x.Id).FirstOrDefaultAsync();

        return observerRelationContextId;
    }

    /// <summary>
    /// The caller supplies the assignee and observer contexts, while the observer-group id is
    /// fetched here. myIssues is negated before it reaches the access specification, so myIssues =
    /// true passes false. The data-source filter is always applied with false.
    /// </summary>
    private async Task<IQueryable<IssueEF>> CreateBaseQueryForGetAll(DataQuery dataQuery, List<AttributeDefinitionEF> attributes, IssueRelationContextEF assigneeRelationContext, IssueRelationContextEF observerRelationContext, Guid? userId = null, bool myIssues = false, List<IssueDataAccessLevel>? accessLevels = null, List<Guid>? userGroupIds = null)
    {
        IQueryable<IssueEF> query;

        var observerGroupRelationContextId = await GetIssueObserverGroupRelationContextId();
        
        query = GetEntityRepository();
        // Template issues are excluded before any access or user filter, so no path through this
        // builder returns them.
        query = query.AsNoTracking().Where(x => x.IsTemplate == false);

        List<Guid> userSubordinates = null;
        DataFilterBuilder<IssueEF> builder;

        if (accessLevels != null && userId.HasValue)
        {
            // Each flag counts as enabled only when the stored value is exactly "1". A missing key
            // falls back to "0" and leaves the flag off.
            var useNewIssueUserAccessLevelString = await new ConfigurationDAORepository(_context, mapper).GetValueByKey(ConfigurationKey.UseNewIssueUserAccessLevel, "0");
            var useNewIssueUserAccessLevel = useNewIssueUserAccessLevelString == "1";

            var useNewIssueCategoryUserAccessLevelString = await new ConfigurationDAORepository(_context, mapper).GetValueByKey(ConfigurationKey.UseNewIssueCategoryUserAccessLevel, "0");
            var useNewIssueCategoryUserAccessLevel = useNewIssueCategoryUserAccessLevelString == "1";

            var parmissionFilter = new IssueAccessibleSpecification(accessLevels, assigneeRelationContext.Id, observerRelationContext.Id, observerGroupRelationContextId, !myIssues, userGroupIds, useNewIssueUserAccessLevel, useNewIssueCategoryUserAccessLevel);

            // Cuvat se id svih menadzera cija bi added bochiny mogla hendlati issueti dodjeljeni bilo kojem personu !
            if (accessLevels.Any(x => x.SubordinateAccessLevel?.IsEmpty() == false))
            {
                // Managers are the distinct UserIds across all access levels. Three levels for two
                // users give two ids in one subordinate lookup.
                var managerIds = accessLevels.DistinctBy(x => x.UserId).Select(x => x.UserId).ToList();

                parmissionFilter.ManagerSubordinates = await new OrganizationPersonDAORepository(_context, mapper).GetAllManagerSubordinateDictionary(managerIds);
                // The current user's own subordinates are taken from the same lookup that the
                // specification uses, so the horizon filter below sees the same set.
                userSubordinates = parmissionFilter.ManagerSubordinates[userId.Value];
            }

            query = query.Where(parmissionFilter.ToExpression());
        }

        // Get subordinates from DB in case there are no accessLevels (happens in cases like Portal).
        if (userId.HasValue && userSubordinates?.Any() != true)
        {
            var pairs = await new OrganizationPersonDAORepository(_context, mapper).GetAllManagerSubordinateDictionary(new List<Guid> { userId.Value });
            userSubordinates = pairs[userId.Value];
        }

        // The user's own id is removed from the list, so the horizon filter receives only other
        // people as subordinates.
        if (userId.HasValue == true && userSubordinates?.Any() == true)
        {
            userSubordinates.Remove(userId.Value);
        }

        query = ApplyWith(query, dataQuery);
        query = ApplyCustomFilters(query, dataQuery.GetDataFilters(), userId, userGroupIds);

        // Only a GetIssueListQuery can narrow results to one author. Every other query type gives
        // null here and skips that filter.
        var issueAuthorId = dataQuery is GetIssueListQuery ? (dataQuery as GetIssueListQuery)?.IssueAuthorId : null;
        if (issueAuthorId.HasValue == true)
        {
            query = query.Where(x => x.AuthorId == issueAuthorId);
        }


        // The builder collects handlers for attribute, issue-asset and horizon fields. The
        // data-source filter, sort and horizon steps below register on it before BuildAndApply
        // runs it against the request.
        builder = new DataFilterBuilder<IssueEF>()
            .AddAttributesFilterAndSortHandlers(attributes, _context)
            .AddIssueAssetAttributesFilterHandlers()
            .AddHorizonAttribiutesFilterHandlers();

        ApplyDataSourceRequestFilter(builder, dataQuery, false);
        ApplyDataSourceRequestSort(builder);
        ApplyHorizonFilter(builder, userId: userId, userGroupIds: userGroupIds, userSubordinates: userSubordinates);


        builder.BuildAndApply(dataQuery.DataSourceRequest);

        return query;
    }

    /// <summary>
    /// Same pipeline as CreateBaseQueryForGetAll, with two differences. userIsAgent is passed
    /// unchanged to the access specification, where the other builder passes !myIssues. It is also
    /// forwarded to ApplyDataSourceRequestFilter, where the other builder always passes false.
    /// </summary>
    private async Task<IQueryable<IssueEF>> CreateBaseQueryForGetAllNEW(DataQuery dataQuery, List<AttributeDefinitionEF> attributes, IssueRelationContextEF assigneeRelationContext, IssueRelationContextEF observerRelationContext, Guid? userId = null, bool userIsAgent = false, List<IssueDataAccessLevel>? accessLevels = null, List<Guid>? userGroupIds = null)
    {
        IQueryable<IssueEF> query;

        var observerGroupRelationContextId = await GetIssueObserverGroupRelationContextId();

        query = GetEntityRepository();
        query = query.AsNoTracking().Where(x => x.IsTemplate == false);

        List<Guid> userSubordinates = null;
        DataFilterBuilder<IssueEF> builder;

        if (accessLevels != null && userId.HasValue)
        {
            var useNewIssueUserAccessLevelString = await new ConfigurationDAORepository(_context, mapper).GetValueByKey(ConfigurationKey.UseNewIssueUserAccessLevel, "0");
            var useNewIssueUserAccessLevel = useNewIssueUserAccessLevelString == "1";

            var useNewIssueCategoryUserAccessLevelString = await new ConfigurationDAORepository(_context, mapper).GetValueByKey(ConfigurationKey.UseNewIssueCategoryUserAccessLevel, "0");
            var useNewIssueCategoryUserAccessLevel = useNewIssueCategoryUserAccessLevelString == "1";

            var parmissionFilter = new IssueAccessibleSpecification(accessLevels, assigneeRelationContext.Id, observerRelationContext.Id, observerGroupRelationContextId, userIsAgent, userGroupIds, useNewIssueUserAccessLevel, useNewIssueCategoryUserAccessLevel);

            // Cuvat se id svih menadzera cija bi added bochiny mogla hendlati issueti dodjeljeni bilo kojem personu !
            if (accessLevels.Any(x => x.SubordinateAccessLevel?.IsEmpty() == false))
            {
                var managerIds = accessLevels.DistinctBy(x => x.UserId).Select(x => x.UserId).ToList();

                parmissionFilter.ManagerSubordinates = await new OrganizationPersonDAORepository(_context, mapper).GetAllManagerSubordinateDictionary(managerIds);
                userSubordinates = parmissionFilter.ManagerSubordinates[userId.Value];
            }

            query = query.Where(parmissionFilter.ToExpression());
        }

        // Get subordinates from DB in case there are no accessLevels (happens in cases like Portal).
        if (userId.HasValue && userSubordinates?.Any() != true)
        {
            var pairs = await new OrganizationPersonDAORepository(_context, mapper).GetAllManagerSubordinateDictionary(new List<Guid> { userId.Value });
            userSubordinates = pairs[userId.Value];
        }

        if (userId.HasValue == true && userSubordinates?.Any() == true)
        {
            userSubordinates.Remove(userId.Value);
        }

        query = ApplyWith(query, dataQuery);
        query = ApplyCustomFilters(query, dataQuery.GetDataFilters(), userId, userGroupIds);

        var issueAuthorId = dataQuery is GetIssueListQuery ? (dataQuery as GetIssueListQuery)?.IssueAuthorId : null;
        if (issueAuthorId.HasValue == true)
        {
            query = query.Where(x => x.AuthorId == issueAuthorId);
        }


        builder = new DataFilterBuilder<IssueEF>()
            .AddAttributesFilterAndSortHandlers(attributes, _context)
            .AddIssueAssetAttributesFilterHandlers()
            .AddHorizonAttribiutesFilterHandlers();

        ApplyDataSourceRequestFilter(builder, dataQuery, userIsAgent);
        ApplyDataSourceRequestSort(builder);
        ApplyHorizonFilter(builder, userId: userId, userGroupIds: userGroupIds, userSubordinates: userSubordinates);


        builder.BuildAndApply(dataQuery.DataSourceRequest);



        return query;
    }

    public async Task<DataAccessResult<Issue>> GetAllAsync(DataQuery dataQuery, Guid? userId = null, bool myIssues = false, List<IssueDataAccessLevel>? accessLevels = null)
    {
        var dataAccessResult = new DataAccessResult<Issue>();

        // Only a positive PageSize counts as a page request here. A null request or a PageSize of
        // 0 or -1 gives false, and then no total is set.
        var isPageRequest = dataQuery?.DataSourceRequest?.PageSize > 0;

        var query = await CreateBaseQueryForGetAll(dataQuery, userId, myIssues, accessLevels);


        if (isPageRequest)
        {
            // The total counts rows matching the request's filters on the base query,
            // independently of the slice that ApplyDataQuery later selects.
            dataAccessResult.SetTotalCount(await query.ApplyFilter(dataQuery.DataSourceRequest?.Filters).CountAsync());
        }

        // A new result replaces the first one, and the Paging set above is carried over into it.
        dataAccessResult = new DataAccessResult<Issue>(mapper.Map<List<Issue>>(await query.ApplyDataQuery(dataQuery).ToListAsync()), dataAccessResult.Paging);

        return dataAccessResult;
    }

    public async Task<int> CountAsync(DataQuery dataQuery, Guid? userId = null, bool myIssues = false, List<IssueDataAccessLevel>? accessLevels = null)
    {
        var totalCount = 0;

        // Unlike GetAllAsync, any non-zero PageSize counts as paging here. PageSize = -1 is a page
        // request in this method but not in GetAllAsync.
        var isPageRequest = (dataQuery?.DataSourceRequest?.PageSize ?? 0) != 0;

        var query = await CreateBaseQueryForGetAll(dataQuery, userId, myIssues, accessLevels);

        // The e-mail and date bounds apply only when the query is a GetIssuesCountQuery. Other
        // types give nulls and add no conditions.
        var authorEmail = dataQuery is GetIssuesCountQuery ? (dataQuery as GetIssuesCountQuery)?.AuthorEmail : null;
        var createdLaterThan = dataQuery is GetIssuesCountQuery ? (dataQuery as GetIssuesCountQuery)?.CreatedLaterThan : null;
        var createdEarlierThan = dataQuery is GetIssuesCountQuery ? (dataQuery as GetIssuesCountQuery)?.CreatedEarlierThan : null;

        if (!string.IsNullOrEmpty(authorEmail))
        {
            // Both sides are upper-cased, so the author e-mail comparison ignores letter case. An
            // empty or null e-mail adds no filter.
            query = query.Where(x => x.AuthorEmail.ToUpper() == authorEmail.ToUpper());
        }

        if (createdLaterThan.HasValue)
        {
            // Both date bounds are strict, so an issue created exactly at either bound is
            // excluded.
            query = query.Where(x => x.CreatedDate > createdLaterThan);
        }

        if (createdEarlierThan.HasValue)
        {
            query = query.Where(x => x.CreatedDate < createdEarlierThan);
        }

        // Without paging, the result is the number of rows that ApplyDataQuery returns after
        // materialising them.
        totalCount = (await query.ApplyDataQuery(dataQuery).ToListAsync()).Count;

        if (isPageRequest)
        {
            // For a page request, that number is replaced by a database count of the base query
            // with only the request's filters applied.
            totalCount = await query.ApplyFilter(dataQuery.DataSourceRequest?.Filters).CountAsync();
        }

        return totalCount;
    }

    /// <summary>
    /// Works on a query supplied by the caller. Only the sort handlers are registered on the
    /// builder, so no attribute filter handlers are available to the request. Only Id is selected
    /// from the database.
    /// </summary>
    public async Task<List<Guid>> GetAllIdsAsync(IQueryable<IssueEF> q, DataQuery dataQuery)
    {
        var builder = new DataFilterBuilder<IssueEF>();
        ApplyDataSourceRequestSort(builder);
        builder.BuildAndApply(dataQuery.DataSourceRequest);

        q = q.ApplyDataQuery(dataQuery);

        return await q.Select(x => x.Id).ToListAsync();
    }

    /// <summary>
    /// Gets all Issue IDs as fast as possible without any related information.
    /// </summary>
    /// <param name="dataQuery"></param>
    /// <param name="userId"></param>
    /// <param name="myIssues"></param>
    /// <param name="accessLevels"></param>
    /// <returns></returns>
    public async Task<List<Guid>> GetAllIdsAsync(DataQuery dataQuery, Guid? userId = null, bool myIssues = false, List<IssueDataAccessLevel>? accessLevels = null)
    {
        var query = await CreateBaseQueryForGetAll(dataQuery, userId, myIssues, accessLevels);

        // Date bounds are honoured only for a GetIssueIdsListQuery, with the same strict
        // comparisons as in CountAsync.
        var createdLaterThan = dataQuery is GetIssueIdsListQuery ? (dataQuery as GetIssueIdsListQuery)?.CreatedLaterThan : null;
        var createdEarlierThan = dataQuery is GetIssueIdsListQuery ? (dataQuery as GetIssueIdsListQuery)?.CreatedEarlierThan : null;

        if (createdLaterThan.HasValue)
        {
            query = query.Where(x => x.CreatedDate > createdLaterThan);
        }

        if (createdEarlierThan.HasValue)
        {
            query = query.Where(x => x.CreatedDate < createdEarlierThan);
        }

        // A fresh builder carrying only the sort handlers is used here, separate from the one
        // inside the base-query builder.
        var builder = new DataFilterBuilder<IssueEF>();
        ApplyDataSourceRequestSort(builder);
        builder.BuildAndApply(dataQuery.DataSourceRequest);

        query = query.ApplyDataQuery(dataQuery);

        // Projecting to Id keeps the SQL select to a single column, and no Issue mapping takes
        // place.
        return await query.Select(x => x.Id).ToListAsync();
    }
}
