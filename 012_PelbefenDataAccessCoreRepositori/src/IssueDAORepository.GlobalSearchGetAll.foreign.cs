using System.Linq.Expressions;
using AutoMapper;
using Kendo.Mvc;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{
    #region Methods

    /// <summary>
    ///     Retrieves a lightweight list of issues matching a global search string,
    ///     limited to 20 results. Searches across number, subject, description, comments,
    ///     external key, reporter names, organizations and e-mail addresses, and attribute values.
    /// </summary>
    /// <param name="dataQuery">Must be a <see cref="GetIssueGlobalSearchInlineListQuery" />.</param>
    public override async Task<DataAccessResult<IssueGlobalSearchInlineDto>> GetAllAsync(IBaseDataQuery<Issue> dataQuery,
        Guid? userId, bool myIssues, List<AreaAccessLevelDto>? accessLevels)
    {
        var queryable = await CreateBaseQueryForGetAll(dataQuery, userId, myIssues, accessLevels);

        // Split queries keep the related data loaded per issue from multiplying the number of
        // rows.
        queryable = queryable.AsSplitQuery();

        // A default sort on Id gives the 20-row limit a stable, repeatable order. If Sorts is null
        // it is created here. This line assumes DataSourceRequest is not null.
        if (dataQuery.DataSourceRequest?.Sorts is null || !dataQuery.DataSourceRequest.Sorts.Any())
        {
            dataQuery.DataSourceRequest!.Sorts ??= [];
            dataQuery.DataSourceRequest.Sorts.Add(new SortDescriptor
            {
                Member = nameof(IssueEF.Id),
                SortDirection = ListSortDirection.Ascending
            });
        }

        var onlyOpenIssues = dataQuery is GetIssueGlobalSearchInlineListQuery omsilq && omsilq.OnlyOpenIssues;
        var createdLaterThan = dataQuery is GetIssueGlobalSearchInlineListQuery omsilq2 ? omsilq2.CreatedLaterThan : null;

        // Apply filers manually.
        if (onlyOpenIssues)
            queryable = queryable.Where(x => x.ClosedDate == null);
        if (createdLaterThan.HasValue)
            queryable = queryable.Where(x => x.CreatedDate >= createdLaterThan.Value);

        if (dataQuery is GetIssueGlobalSearchInlineListQuery issueGlobalSearchInlineListQuery &&
            issueGlobalSearchInlineListQuery.GlobalSearch is not null)
        {
            // The search string and every searched column are upper-cased, so matching ignores
            // case whatever collation the database uses. For example, "abc" finds "ABC-12".
            var globalSearchString = issueGlobalSearchInlineListQuery.GlobalSearch.ToUpper();

            // Pre-resolve person filter via explicit async query.
            var matchingPersonIds = await _context.Person
                .Where(x => (x.FirstName + " " + x.LastName).ToUpper().Contains(globalSearchString))
                .Select(x => x.Id)
                .ToListAsync();
            // This selects OrganizationPerson.Id and not a person ID. The result is then compared
            // with ReporterId in the same way as the other two lists.
            var matchingOrganizationIds = await _context.OrganizationPerson
                .Where(x => x.Organization.Name.ToUpper().Contains(globalSearchString))
                .Select(x => x.Id)
                .ToListAsync();
            // Only contact relations that have a PersonId count as a match, because the value is
            // read with PersonId!.Value. Relations without a person are left out.
            var matchingContactIds = await _context.ContactRelation
                .Where(x => x.PersonId.HasValue && x.Contact.EmailAddress.ToUpper().Contains(globalSearchString))
                .Select(x => x.PersonId!.Value)
                .ToListAsync();

            // The three lists may overlap. Duplicate IDs are kept, but they do not change the
            // result of the Contains test.
            var personFilter = matchingPersonIds.Concat(matchingOrganizationIds).Concat(matchingContactIds).ToList();

            // Reporter matches come from the three ID lists built above and are passed in as a
            // list, so this filter and the issue fields are combined in one query. The comment
            // check is a correlated subquery, so there is no need to load or join the comments
            // first.
            queryable = queryable.Where(y =>
                y.Number.ToUpper().Contains(globalSearchString) ||
                y.Subject.ToUpper().Contains(globalSearchString) ||
                y.DescriptionPlainText.ToUpper().Contains(globalSearchString) ||
                y.AttributeValues.Any(a => a.StringValue.ToUpper().Contains(globalSearchString)) ||
                personFilter.Contains(y.ReporterId.Value) ||
                _context.IssueComments.Any(x => x.IssueId == y.Id && x.Content.ToUpper().Contains(globalSearchString)) ||
                y.ExternalKey.ToUpper().Contains(globalSearchString));
        }

        // Some views don't require the filters but they are passed by default from Kendo.
        // We clear them to avoid unnecessary server processing.
        dataQuery.DataSourceRequest!.Filters = null;

        // Take(20) runs after ApplyDataQuery, so any paging in the request happens before the cap.
        var result = await queryable
            .ApplyDataQuery(dataQuery)
            .AsNoTracking()
            .Select(x => new IssueGlobalSearchInlineDto
            {
                Id = x.Id,
                Number = x.Number,
                Subject = x.Subject,
                CreatedDate = x.CreatedDate,
                IssueStatusName = x.IssueStatusId.HasValue
                    ? x.IssueStatus!.Name.Translations!.Entries.First(y => y.LanguageCode == _context.UserLanguage)
                          .Text
                    : "",
                IssueStatusColor = x.IssueStatusId.HasValue ? x.IssueStatus!.Color : "",
                IssueStatusId = x.IssueStatusId
            })
            .Take(20)
            .ToListAsync();

        // The total count is the number of rows returned, at most 20. It is not the full number of
        // matches.
        var paginatedResult = new DataAccessResult<IssueGlobalSearchInlineDto>(result);
        paginatedResult.SetTotalCount(result.Count);

        return paginatedResult;
    #endregion
    }
}
