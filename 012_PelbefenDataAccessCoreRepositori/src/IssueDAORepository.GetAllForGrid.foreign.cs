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
    /// Gets all Issue IDs and some information which is usually needed to display on the Issue Grid.
    /// </summary>
    /// <param name="dataQuery"></param>
    /// <param name="userIdentityId"></param>
    /// <param name="userId"></param>
    /// <param name="myIssues"></param>
    /// <param name="accessLevels"></param>
    /// <returns></returns>
    [Obsolete("Use GetAllForGridAsyncNEW")]
    public async Task<DataAccessResult<IssueGridInlineDto>> GetAllForGridAsync(DataQuery dataQuery, Guid? userIdentityId = null, Guid? userId = null, bool myIssues = false, List<IssueDataAccessLevel>? accessLevels = null)
    {
        var dataAccessResult = new DataAccessResult<IssueGridInlineDto>();

        // Same paging rule as GetAllAsync: a positive PageSize triggers the total count.
        var isPageRequest = dataQuery?.DataSourceRequest?.PageSize > 0;

        var query = await CreateBaseQueryForGetAllNEW(dataQuery, userId, myIssues, accessLevels);




        if (isPageRequest)
        {
            dataAccessResult.TotalCount = await query.ApplyFilter(dataQuery.DataSourceRequest?.Filters).CountAsync();
        }

        // Projects only the grid columns and the three collections, so full issue entities are not
        // loaded.
        var queryResult = await query.ApplyDataQuery(dataQuery).Select(x => new
        {
            x.Id,
            x.Locked,
            x.Name,
            x.Number,
            x.UpdatedDate,
            x.CreatedDate,
            x.Email,
            x.AuthorEmail,
            x.IssueCategoryId,
            IssueCategoryName = x.IssueCategory.Name,
            x.AuthorId,
            AuthorFirstName = x.Author.FirstName,
            AuthorLastName = x.Author.LastName,
            x.DueDate,
            x.OrganizationId,
            x.IssueAssets,
            x.IssuePersons,
            x.IssueAssignments
        }).ToListAsync();

        // Mapping runs in memory on the projected rows. For example, first name "Ana" and last
        // name "Kos" give AuthorName "Ana Kos"; a missing name part leaves a stray space.
        dataAccessResult.Entities = queryResult.Select(x => new IssueGridInlineDto
        {
            Id = x.Id,
            Locked = x.Locked,
            IsUnread = false, // Becomes true when the issue is loaded in IE form for first time
            Name = x.Name,
            Number = x.Number,
            UpdatedDate = x.UpdatedDate,
            CreatedDate = x.CreatedDate,
            Email = x.Email,
            AuthorEmail = x.AuthorEmail,
            IssueCategoryId = x.IssueCategoryId,
            IssueCategoryName = x.IssueCategoryName,
            AuthorId = x.AuthorId,
            AuthorName = x.AuthorFirstName + " " + x.AuthorLastName,
            DueDate = x.DueDate,
            OrganizationId = x.OrganizationId,
            IssueAssets = x.IssueAssets.Select(x => x.AssetId).ToList(),
            IssuePersons = x.IssuePersons.Where(y => y.PersonId != null && y.PersonId != Guid.Empty).Select(x => x.PersonId).ToList(),
            IssueAssignmentPersons = x.IssueAssignments.Where(y => y.PersonId != null && y.PersonId != Guid.Empty).Select(x => x.PersonId).ToList(),
            RespondOnDate = x.CreatedDate /* It's not expired by default */
        }).ToList();

        return dataAccessResult;
    }
}
