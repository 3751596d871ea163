using AutoMapper;
using AutoMapper.QueryableExtensions;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System.Data.Common;
using System.Linq;
using System.Security.Cryptography;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {

        /// <summary>
        /// Gets a paged list of reservation issues.
        /// </summary>
        /// <param name="userId">Optional user id for user-assigned issues</param>
        /// <param name="stratDate">Optional start date of reservation filter range</param>
        /// <param name="endDate">Optional end date of reservation filter range</param>
        /// <param name="assetFilter">Optional asset filter</param>
        /// <param name="dataQuery">Pagination, sorting, and filtering options</param>
        /// <param name="myIssues">Flag indicating if the user wants to specifically filter to reservations they are assigned to</param>
        public async Task<DataAccessResult<ReservationDto>> GetReservationsAsync(
            Guid? userId,
            DateTime? stratDate,
            DateTime? endDate,
            List<Guid>? assetFilter,
            DataQuery dataQuery,
            bool myIssues,
            List<IssueDataAccessLevel> accessLevels,
            CancellationToken cancellationToken = default)
        {
            DataAccessResult<ReservationDto> result = new();

            // 1. Fetch General Attribute Definitions
            var attributesDef = await (from a in _context.AttributeDefinitions
                                       where a.Entity == EntityNameConstants.Issue
                                       select a).AsNoTracking().ToListAsync(cancellationToken: cancellationToken);

            // This list is always passed as null to BuildReservationQuery.
            List<AttributeDefinitionEF> reservationFilterAttributes = null;

            // 2. Fetch the reservation relation context
            var reservationContext = await GetReservationRelationContext(cancellationToken);

            // 3. Build the main IssueEF query with the assignment, asset and access level filters
            var mainIssues = await BuildReservationQuery(
                attributesDef,
                reservationFilterAttributes,
                reservationContext,
                stratDate,
                endDate,
                userId,
                assetFilter,
                myIssues,
                accessLevels);

            // 4. Process (Sort / Filter / Page) in the Database
            var resultIssuesQuery = mainIssues.AsNoTracking().GetLookup(mainIssues, dataQuery);

            result.Data = await resultIssuesQuery.ProjectTo<ReservationDto>(_mapper.ConfigurationProvider).ToListAsync(cancellationToken);

            // The count runs over the query that dataQuery has already shaped, so any paging it
            // applies is part of this count as well.
            result.Total = await resultIssuesQuery.CountAsync(cancellationToken);

            return result;
        }

        /// <summary>
        /// Builds the base query of issues filtered by assignment, assets and access levels
        /// </summary>
        /// <param name="attributesDef">The attributes definition list</param>
        /// <param name="searchFilterAttributes">The filter attributes</param>
        /// <param name="contextData">The reservation context</param>
        /// <param name="startDate">The start date of the filter range</param>
        /// <param name="endDate">The end date of the filter range</param>
        /// <param name="userId">The user id</param>
        /// <param name="assetFilter">The asset filter</param>
        /// <param name="myIssues">Whether to filter to issues assigned to the user</param>
        /// <param name="accessLevels">The access levels of the user</param>
        /// <returns>The built query</returns>
        private async Task<IQueryable<IssueEF>> BuildReservationQuery(
            List<AttributeDefinitionEF> attributesDef,
            List<AttributeDefinitionEF> searchFilterAttributes,
            IssueRelationContextEF contextData,
            DateTime? startDate,
            DateTime? endDate,
            Guid? userId,
            List<Guid> assetFilter,
            bool? myIssues,
            List<IssueDataAccessLevel> accessLevels)
        {
            var query = _context.Issues.AsQueryable();

            var hasAssetFilter = assetFilter?.Any() == true;

            // Asset and assignment filters combine with AND. With myIssues and a non-empty
            // assetFilter, an issue must have the user as a resource and also be linked to one of
            // the chosen assets. An empty or null assetFilter adds no asset limit.
            if(myIssues == true && hasAssetFilter)
            {
                // Resources are compared with userId. When userId is null, no resource matches, so
                // myIssues then returns no issues.
                query = query.Where(i => i.IssueResources.Where(r => r.Resource.Id == userId).Any() && i.RelatedAssets.Where(r => assetFilter.Contains(r.Asset)).Any());
            }
            else if(myIssues == true)
            {
                query = query.Where(i => i.IssueResources.Where(r => r.Resource.Id == userId).Any());
            }
            else if(hasAssetFilter)
            {
                query = query.Where(i => i.RelatedAssets.Where(r => assetFilter.Contains(r.Asset)).Any());
            }

            var reservationAccessLevels = accessLevels.Select(x => x);

            var combinedAccessLevelsPredicate = PredicateBuilder.New<IssueEF>(false);

            // Each access level row is ANDed inside itself and ORed with the other rows, so an
            // issue is kept when any one row matches. The accumulator starts as false, so an empty
            // access level list matches no issue at all.
            foreach(var item in reservationAccessLevels)
            {
                // Build the expression for this specific row
                var rowPredicate = PredicateBuilder.New<IssueEF>(true);

                // Apply filters
                if(item.EmployeePermissions?.Any() == true &&
                    !item.EmployeePermissions.Any(x => x.PermissionType == PermissionType.None) &&
                    Enum.TryParse<IssueFilters>(item.EmployeeFilterKey, true, out var parseedEnv) &&
                    item.EmployeeFilterValues?.Any() == true)
                {
                    switch(parseedEnv)
                    {
                        case IssueFilters.WorkOrder:
                            rowPredicate = rowPredicate.And(i => i.WorkOrdersToIssues.Any(w => item.EmployeeFilterValues.Contains(w.WorkOrder)));
                            break;

                        case IssueFilters.Site:
                            rowPredicate = rowPredicate.And(i => i.IssueSites.Any(s => item.EmployeeFilterValues.Contains(s.Site)));
                            break;

                        case IssueFilters.Depratment:
                            rowPredicate = rowPredicate.And(i => i.Department != null && item.EmployeeFilterValues.Contains(i.Department.Id));
                            break;

                        case IssueFilters.Project:
                            rowPredicate = rowPredicate.And(i => i.Project != null && item.EmployeeFilterValues.Contains(i.Project.Id));
                            break;

                        case IssueFilters.User:
                            // This clause does not look at the issue. It checks the caller's id
                            // against the row's values, so it keeps or drops every issue of the
                            // row at once. It reads userId.Value, so userId must not be null when
                            // this row applies.
                            rowPredicate = rowPredicate.And(i => item.EmployeeFilterValues.Contains(userId.Value));
                            break;
                    }
                }

                if(item.EmployeePermissions != null)
                {
                    // Each permission adds one more AND clause, so a row with several permissions
                    // requires all of them. A row with an empty permission list keeps its true
                    // seed and matches every issue that passed the earlier filters.
                    foreach(var permission in item.EmployeePermissions)
                    {
                        // Apply the permissions of the row
                        if(permission.PermissionType == PermissionType.Admin && item.EmployeeFilterKey != AccessLevelEnvPresetConstants.User)
                            rowPredicate = rowPredicate.And(issue => true);
                        else
                            rowPredicate = rowPredicate.And(issue => issue.TransactionPermissions.Where(p => p.EmployeeId == userId && p.PermissionType == permission.PermissionType).Any());
                    }
                }

                // Extend our accumulator to include this row
                combinedAccessLevelsPredicate = combinedAccessLevelsPredicate.Or(rowPredicate);
            }

            // Applied after the assignment and asset filters, so the access levels can only narrow
            // what those filters already kept.
            query = query.Where(combinedAccessLevelsPredicate);

            return query;
        }

        private async Task<IssueRelationContextEF> GetReservationRelationContext(
            CancellationToken cancellationToken = default)
        {
            // The same connection string is passed back when the connection is opened and set up
            // with the public schema name.
            var publicDataSource = _context.Database.GetDbConnection().ConnectionString;

            var connection = await(_context.Database.GetDbConnection() as DbConnection).OpenAndConfigureAsync(publicDataSource, DBContextConstants.PUBLIC_SchemaName, cancellationToken);

            // Left joins keep every row of the temporary table even when its Activity or Resource
            // id matches no row. The missing side comes out as null.
            var res = await (from t in connection.CreateTemporaryTableQuery<IssueRelationContextEF>()
                             join a in connection.GetTable<Activity>() on t.Activity equals a.Id into subactivity
                             join e in connection.GetTable<Employee>() on t.Resource equals e.Id into subresource

                             from a in subactivity.DefaultIfEmpty()
                             from r in subresource.DefaultIfEmpty()

                             select new
                             {
                                 Type = t.Type,
                                 
                                 Activity = a == null ? null : new ActivityEF()
                                 {
                                    Id = a.Id,
                                    Name = a.Name
                                 },
                                 Resource = r == null ? null : new EmployeeEF()
                                 {
                                    Id = r.Id,
                                    FirstName = r.FirstName,
                                    LastName = r.LastName
                                 }
                             }).AsNoTracking().ToListAsync();

            // The three sets are built from the same rows. A row without a resource becomes an
            // employee with Guid.Empty and empty names, and a row without an activity becomes an
            // activity with Guid.Empty and an empty name.
            return new()
            {
                ResourceData = res.Select(x => new IssueResourceEF
                {
                    ResourceId = x.Resource == null ? null : x.Resource.Id,
                    IssueType = x.Type
                }).ToHashSet(),

                Resources = res.Select(x => new EmployeeEF
                {
                    Id = x.Resource == null ? Guid.Empty : x.Resource.Id,
                    FirstName = x.Resource == null ? string.Empty : x.Resource.FirstName,
                    LastName = x.Resource == null ? string.Empty : x.Resource.LastName
                }).ToHashSet(),

                Activities = res.Select(x => new ActivityEF
                {
                     Id = x.Activity == null ? Guid.Empty : x.Activity.Id,
                     Name = x.Activity == null ? string.Empty : x.Activity.Name
                }).ToHashSet()
            };
        }
        /// <summary>
        /// Returns related issues for the supplied issue.
        /// </summary>
        /// <param name="issueId">The issue id.</param>
        public async Task<DataAccessResult<IssueRelatedIssueDto>> GetRelatedIssuesAsync(
            Guid issueId,
            CancellationToken cancellationToken = default)
        {
            DataAccessResult<IssueRelatedIssueDto> output = new();

            var issueInfo = await (from i in _context.Issues
                                   where i.Id == issueId
                                   select new
                                   {
                                       i.ParentRelation,
                                       i.ChildRelation,
                                       i.AssemblyRelation,
                                       i.ComponentRelation,
                                       i.SiblingRelation
                                   }).FirstOrDefaultAsync(cancellationToken);


            if(issueInfo is not null)
            {
                // The parent relation is kept only where its Issue is null. The other four
                // relations use a left join against Issues, and keep only rows whose Issue id
                // matches no existing issue.
                var issueParentRelation = await (from r in issueInfo.ParentRelation
                                                 where r.Issue == null
                                                 select new
                                                 {
                                                     UID = _mapper.Map<Issue>(r)
                                                 }).FirstOrDefaultAsync(cancellationToken);

                var issueChildRelation = await (from r in issueInfo.ChildRelation
                                                join i in _context.Issues on r.Issue equals i.Id into issue
                                                from subi in issue.DefaultIfEmpty()
                                                where subi == null
                                                select new
                                                {
                                                    UID = _mapper.Map<Issue>(r)
                                                }).FirstOrDefaultAsync(cancellationToken);

                var issueSiblingsRelation = await (from r in issueInfo.SiblingRelation
                                                   join i in _context.Issues on r.Issue equals i.Id into issue
                                                   from subi in issue.DefaultIfEmpty()
                                                   where subi == null
                                                   select new
                                                   {
                                                       UID = _mapper.Map<Issue>(r)
                                                   }).FirstOrDefaultAsync(cancellationToken);

                var issueAssemblyRelation = await (from r in issueInfo.AssemblyRelation
                                                   join i in _context.Issues on r.Issue equals i.Id into issue
                                                   from subi in issue.DefaultIfEmpty()
                                                   where subi == null
                                                   select new
                                                   {
                                                       UID = _mapper.Map<Issue>(r)
                                                   }).FirstOrDefaultAsync(cancellationToken);

                var issueComponentRelation = await (from r in issueInfo.ComponentRelation
                                                    join i in _context.Issues on r.Issue equals i.Id into issue
                                                    from subi in issue.DefaultIfEmpty()
                                                    where subi == null
                                                    select new
                                                    {
                                                        UID = _mapper.Map<Issue>(r)
                                                    }).FirstOrDefaultAsync(cancellationToken);
                // Each relation kind gives at most its first matching row, mapped to Issue. A kind
                // with no match stays null in the result.
                output.Data = new()
                {
                    Parent = issueParentRelation == null ? null : issueParentRelation.UID,
                    Child = issueChildRelation == null ? null : issueChildRelation.UID,
                    Sibling = issueSiblingsRelation == null ? null : issueSiblingsRelation.UID,
                    Assembly = issueAssemblyRelation == null ? null : issueAssemblyRelation.UID,
                    Component = issueComponentRelation == null ? null : issueComponentRelation.UID
                };
                // Total stays 0 even when Data holds relations, so callers should not read it as a
                // count here.
                output.Total = 0;
            }
            else
            {
                // An unknown issueId gives an empty DTO with every relation null instead of a null
                // result.
                output.Data = new();
                output.Total = 0;
            }

            return output;
        }
        }
        }
