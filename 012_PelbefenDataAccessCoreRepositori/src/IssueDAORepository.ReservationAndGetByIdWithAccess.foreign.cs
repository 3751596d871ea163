using Kendo.Mvc.UI;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Npgsql;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Specifications.Issues;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using System.Linq.Expressions;
using IssueAccessibleSpecification = Pelbefen.Domain.Specifications.Issues.IssueAccessibleSpecification;
using ReservationDto = Pelbefen.Web.DTO.HelpDesk.Issue.ReservationDto;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{

    /// <summary>
    /// The result is reported as success even when no issue matches, in which case the payload is
    /// null.
    /// </summary>
    public async Task<DataAccessResult<ReservationDto>> GetReservationByIssueId(Guid issueId)
    {
        var issue = await _context.Issue
            .Where(x => x.Id == issueId)
            .Select(x => new ReservationDto
            {
                AssetCategoryId = x.IssueCategoryId,
                AssetId = x.IssueHardware!.AssetId,
                IssueCategoryType = (IssueCategoryType)x.IssueCategory!.IssueCategoryType!,
                LocationId = x.LocationId
            })
            .FirstOrDefaultAsync();

        return DataAccessResult<ReservationDto>.Success(issue);
    }

    public async Task<DataAccessResult<Issue>> GetByIdWithAccessLevels(Guid id, List<IssueDataAccessLevel>? accessLevels, Guid? userId, bool myIssues, DataQuery? dataQuery)
    {
        var issueObserverGroupId = await GetIssueObserverGroupRelationContextId();

        var query = GetEntityRepository();
        // Includes requested by the data query go on before the access filter and the lookup by
        // id.
        query = ApplyWith(query, dataQuery);

        var assignee = await _context.IssueRelationContext.FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Assignee);
        var observer = await _context.IssueRelationContext.FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Observer);

        // Null when there is no user id, or no person matches it.
        var userGroupIds = _context.Person
            .Include(x => x.UserGroupMember)
            .FirstOrDefault(x => x.Id == userId)?
            .UserGroupMember?
            .Select(x => x.UserGroupId)
            .ToList();

        // Access filtering runs only when both access levels and a user id are given; otherwise
        // the issue is fetched by id with no access check.
        if (accessLevels != null && userId.HasValue)
        {
            // Each flag is on only when the stored value is exactly "1"; a missing key falls back
            // to "0", which turns it off.
            var useNewIssueUserAccessLevel = await new ConfigurationDAORepository(_context, mapper)
                .GetValueByKey(ConfigurationKey.UseNewIssueUserAccessLevel, "0") == "1";

            var useNewIssueCategoryUserAccessLevel = await new ConfigurationDAORepository(_context, mapper)
                .GetValueByKey(ConfigurationKey.UseNewIssueCategoryUserAccessLevel, "0") == "1";

            // The assignee and observer relation contexts must exist, since their ids are read
            // without a null check here.
            var specifications = new IssueAccessibleSpecification(accessLevels, assignee!.Id, observer!.Id, issueObserverGroupId,
                !myIssues, userGroupIds, useNewIssueUserAccessLevel, useNewIssueCategoryUserAccessLevel);

            // Manager-subordinate lookup is done only when some access level has a non-empty
            // subordinate level, which avoids the extra query otherwise.
            if (accessLevels.Any(x => x.SubordinateAccessLevel?.IsEmpty() == false))
            {
                // Each user id is taken once, so a user with several access levels is looked up
                // only one time.
                var userIds = accessLevels
                    .DistinctBy(x => x.UserId)
                    .Select(x => x.UserId)
                    .ToList();

                specifications.ManagerSubordinates = await new OrganizationPersonDAORepository(_context, mapper)
                    .GetAllManagerSubordinateDictionary(userIds);
            }

            query = query.Where(specifications.ToExpression());
        }

        return await GetByIdFromQuery(query, id, dataQuery);
    }
}
