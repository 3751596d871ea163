namespace Pelbefen.DataAccess.Core.Repositories;

using System.Security.Principal;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Queries;
using System.Linq.Expressions;
public partial class IssueWorkLogDAORepository : CRUDDAORepository<IssueWorkLog, IssueWorkLogEF>
{
    /// <summary>
    /// Retrieves work log entries for a specific entity (typically an Issue).
    /// Combines polymorphic entity filtering with data access control.
    /// </summary>
    /// <param name="dataQuery">Query containing entity ID and filters.</param>
    /// <param name="accessLevels">Access levels used for row-level data access control.</param>
    /// <returns>Grid data result with work log entries.</returns>
    public async Task<DataAccessResult<IssueWorkLogGridInlineDto>> GetWorkLogsForEntityAsync(
        GetIssueWorkLogGridInlineListQuery dataQuery,
        List<WorkLogDataAccessLevel> accessLevels)
    {
        // Build base queryable
        IQueryable<IssueWorkLogEF> query = this.DbSet.AsQueryable();

        // Apply entity-specific filtering (crucial for works with multiple entity types)
        if (dataQuery.EntityId.HasValue)
        {
            query = query.Where(q => q.EntityId == dataQuery.EntityId.Value);
        }
        else if (dataQuery.Filter?.Fields != null)
        {
            // Check for entityId filter
            foreach (var item in dataQuery.Filter.Fields)
            {
                // Only consulted when EntityId is absent from the query; each matching EntityId
                // field adds another Where, so two different ids in the filter return no rows.
                if (item.Name == nameof(IssueWorkLog.EntityId) && item.Value != null)
                {
                    if (item.Value is Guid entityGuid)
                    {
                        query = query.Where(q => q.EntityId == entityGuid);
                    }
                    else if (item.Value is string guidString && Guid.TryParse(guidString, out var parsedGuid))
                    {
                        query = query.Where(q => q.EntityId == parsedGuid);
                    }
                }
            }
        }

        // With no current employee the access-control step is skipped and only the entity and user
        // filters restrict the rows.
        string? employeeId = await this.App.GetCurrentEmployeeIdAsync();

        // Apply data access control if user is authenticated
        if (!string.IsNullOrWhiteSpace(employeeId))
        {
            // Access control runs before the projection and user filters are layered on, so every
            // later count and page is limited to rows the caller may see.
            query = await new DataAccessCoreQuery(this.App)
                .ApplyAccessControl(employeeId, accessLevels, query, typeof(Pelbefen.Domain.Entities.HelpDesk.IssueWorkLog));
        }

        // Build expression tree for efficient projection
        var preMapping = PredicateBuilder.New<IssueWorkLogEF>();
        string[]? lambda = dataQuery?.Fields;

        // Restricts the query by the requested DTO fields; a null Fields array is passed through
        // unchanged.
        preMapping = preMapping.And(q =>
        q.SelectProperties<IssueWorkLogEF, IssueWorkLogGridInlineDto>(
            lambda,
            this.App.StringComparison));

        // Create filter builder for applying user filters
        var filterBuilder = DataFilterBuilder<IssueWorkLogEF>
            .Create()
            .ForQuery(query.Where(preMapping))
            .WithSorting(dataQuery?.Sorting)
            .WithFilters(dataQuery?.Filter);

        // Create result code resolver for standardized results
        DataAccessResultCodeResolver resultCodeResolver = DataAccessResultCodeResolverEF
            .Create(this.App.Context);

        // Build result with default not-found code
        var result = new DataAccessResult<IssueWorkLogGridInlineDto>()
            .With(DataAccessCoreCode.DataNotFound);

        // Execute projection based on request type
        if (dataQuery != null && dataQuery.GetCount)
        {
            // Return only count for metadata queries
            result.Succeeded(await filterBuilder.GetCountAsync());
        }
        else
        {
            // Project to DTO with employee names
            var projectedData = await filterBuilder.BuildAndProjectAsync(async (q) =>
            {
                // Left join via DefaultIfEmpty keeps entries whose EmployeeId matches no employee;
                // emp is then null and the name parts collapse to an empty string after TrimEnd.
                var dbQuery = from wl in q
                              from emp in Context.Employees.Where(e => wl.EmployeeId == e.Id).DefaultIfEmpty()
                              select new IssueWorkLogGridInlineDto()
                              {
                                  [nameof(IssueWorkLogGridInlineDto.Id)] = wl.Id,
                                  [nameof(IssueWorkLogGridInlineDto.IssueId)] = wl.EntityId,
                                  [nameof(IssueWorkLogGridInlineDto.EmployeeId)] = wl.EmployeeId,
                                  [nameof(IssueWorkLogGridInlineDto.StartTime)] = wl.StartTime,
                                  [nameof(IssueWorkLogGridInlineDto.EndTime)] = wl.EndTime,
                                  [nameof(IssueWorkLogGridInlineDto.LoggedTime)] = wl.LoggedTime,
                                  [nameof(IssueWorkLogGridInlineDto.BillableTime)] = wl.BillableTime,
                                  [nameof(IssueWorkLogGridInlineDto.Note)] = wl.Note,
                                  [nameof(IssueWorkLogGridInlineDto.CreatedBy)] = wl.CreatedBy,
                                  [nameof(IssueWorkLogGridInlineDto.CreatedOn)] = wl.CreatedOn,
                                  [nameof(IssueWorkLogGridInlineDto.EmployeeName)] =
                                      wl.CreatedBy != null
                                          ? wl.CreatedBy
                                          : ((emp.FirstName == null ? "" : emp.FirstName + " ") +
                                             (emp.LastName == null ? "" : emp.LastName)).TrimEnd()
                              };

                return await dbQuery.ToListAsync();
            }, x => x.Id);

            // A null projection counts as an error, so a failed build yields an empty list and a
            // total of 0 rather than partial rows.
            var hasErrors = projectedData?.Any(x => x.EntityHasError()) ?? true;
            result.Result = hasErrors ? [] : projectedData?.Select(x => x.Entity).ToList();
            result.Total = hasErrors ? 0 : projectedData?.Total ?? 0;

            // Set success code if data found
            if (projectedData?.Any() ?? false)
            {
                // The result keeps the DataNotFound code unless at least one row was projected,
                // even when the count path or an empty page succeeded.
                result.With(resultCodeResolver.GetSuccessCode());
            }
        }

        // Set cache headers for efficient grid pagination
        if (result.Result != default)
        {
            // Caching is decided from the number of rows on this page, not the overall Total.
            dataQuery?.SetCacheIfItemCountIsSufficient((uint)(result.Result?.Count ?? 0));
        }

        return result;
    }

    /// <summary>
    /// Creates a new work log entry.
    /// </summary>
    /// <param name="workLog">Work log entity to create.</param>
    /// <param name="identity">User identity information.</param>
    /// <returns>Data access result with created work log entry.</returns>
    public async Task<DataAccessResult<IssueWorkLogDto>> CreateWorkLogAsync(IssueWorkLog workLog, IIdentity? identity)
    {
        // Rejects null, empty or whitespace class names before anything is written, since entries
        // are keyed by EntityId across several entity types.
        if (string.IsNullOrWhiteSpace(workLog.EntityClassName))
        {
            throw new InvalidOperationException("EntityClassName must be set before creating a work log.");
        }

        return await this.CreateAsync(workLog, identity);
    }
    }
