using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class IssueDAORepository
{
    /// <summary>
    /// Reservations (issues not removed) holding one of the requested assets or configuration
    /// items at a time that overlaps the requested window: the whole day of Date for an all-day
    /// request, StartDate to EndDate otherwise. An all-day reservation holds its whole day.
    /// </summary>
    public async Task<DataAccessResult<ReservationDto>> GetReservationConflictAsync(GetReservationConflictListQuery request)
    {
        DateTime? from = request.AllDay ? request.Date?.Date : request.StartDate;
        DateTime? to = request.AllDay ? request.Date?.Date.AddDays(1) : request.EndDate;
        var assetIds = request.Assets ?? new List<Guid>();
        var configurationItemIds = request.ConfigurationItems ?? new List<Guid>();

        if (from == null || to == null || (assetIds.Count == 0 && configurationItemIds.Count == 0))
            return new DataAccessResult<ReservationDto>(new List<ReservationDto>());

        var fromValue = from.Value;
        var toValue = to.Value;

        var reservations = await _context.Issue
            .AsNoTracking()
            .Where(x => x.RemovedDate == null)
            .Where(x => x.IssueRelationIssue.Any(r => (r.AssetId != null && assetIds.Contains(r.AssetId.Value))
                || (r.ConfigurationItemId != null && configurationItemIds.Contains(r.ConfigurationItemId.Value))))
            .Where(x => (x.IssueAllDayReservation && x.IssueReservationDate != null
                            && x.IssueReservationDate.Value.Date < toValue && x.IssueReservationDate.Value.Date.AddDays(1) > fromValue)
                     || (!x.IssueAllDayReservation && x.IssueReservationFrom != null && x.IssueReservationTo != null
                            && x.IssueReservationFrom < toValue && x.IssueReservationTo > fromValue))
            .Select(x => new ReservationDto
            {
                Id = x.Id,
                Title = x.Number + " " + x.Subject,
                StartDate = x.IssueAllDayReservation ? x.IssueReservationDate : x.IssueReservationFrom,
                EndDate = x.IssueAllDayReservation ? x.IssueReservationDate : x.IssueReservationTo,
                Color = x.IssueStatus != null ? x.IssueStatus.Color : null,
                StatusCode = x.IssueStatus != null ? x.IssueStatus.SystemStatusCode : null
            })
            .ToListAsync();

        var result = new DataAccessResult<ReservationDto>(reservations);
        result.SetTotalCount(reservations.Count);
        return result;
    }

    /// <summary>
    /// Ids of the categories of the issues the user may see (for a non-agent only the user's own
    /// issues), each once.
    /// </summary>
    public async Task<List<Guid>> GetIssueCategoriesForUserAsync(List<IssueDataAccessLevel>? accessLevels, Guid? userId, bool isAgent)
    {
        var query = await CreateBaseQueryForGetAll(new DataQuery(), userId, !isAgent, accessLevels);
        return await query
            .Where(x => x.IssueCategoryId != null)
            .Select(x => x.IssueCategoryId!.Value)
            .Distinct()
            .ToListAsync();
    }

    /// <summary>
    /// The reservations (issues with a reservation time) the user may see that overlap the
    /// calendar window (either end may be open), optionally only those holding one of the
    /// filtered assets, with their reserved assets. An all-day reservation is taken by its date
    /// where it has one, and by its From/To range otherwise.
    /// </summary>
    public async Task<DataAccessResult<ReservationDto>> GetAllReservationAsync(DataQuery dataQuery, Guid? userIdentityId, Guid? userId, bool myIssues, List<IssueDataAccessLevel>? accessLevels, DateTime? startDate, DateTime? endDate, List<Guid>? assetFilter)
    {
        var query = (await CreateBaseQueryForGetAll(dataQuery, userId, myIssues, accessLevels))
            .Where(x => (x.IssueAllDayReservation && x.IssueReservationDate != null)
                     || (x.IssueReservationFrom != null && x.IssueReservationTo != null));

        if (startDate.HasValue)
        {
            var from = startDate.Value;
            query = query.Where(x => x.IssueAllDayReservation && x.IssueReservationDate != null ? x.IssueReservationDate.Value.Date.AddDays(1) > from : x.IssueReservationTo > from);
        }
        if (endDate.HasValue)
        {
            var to = endDate.Value;
            query = query.Where(x => x.IssueAllDayReservation && x.IssueReservationDate != null ? x.IssueReservationDate.Value.Date < to : x.IssueReservationFrom < to);
        }
        if (assetFilter != null && assetFilter.Count > 0)
        {
            query = query.Where(x => x.IssueRelationIssue.Any(r => r.AssetId != null && assetFilter.Contains(r.AssetId.Value)));
        }

        var reservations = await query
            .Select(x => new ReservationDto
            {
                Id = x.Id,
                Title = x.Number + " " + x.Subject,
                Color = x.IssueStatus != null ? x.IssueStatus.Color : null,
                StartDate = x.IssueAllDayReservation && x.IssueReservationDate != null ? x.IssueReservationDate : x.IssueReservationFrom,
                EndDate = x.IssueAllDayReservation && x.IssueReservationDate != null ? x.IssueReservationDate : x.IssueReservationTo,
                StatusCode = x.IssueStatus != null ? x.IssueStatus.SystemStatusCode : null,
                ReservedAssets = x.IssueRelationIssue
                    .Where(r => r.AssetId != null)
                    .Select(r => new ReservedAssetDto { AssetId = r.AssetId!.Value, Name = r.Asset.Name, Color = r.Asset.Color })
                    .ToList()
            })
            .ToListAsync();

        var result = new DataAccessResult<ReservationDto>(reservations);
        result.SetTotalCount(reservations.Count);
        return result;
    }

    /// <summary>
    /// The mailbox and message id to answer the issue's mail thread with: those of the latest
    /// comment that came by mail, else the issue's own; null when the issue has no mail at all.
    /// </summary>
    public async Task<(Guid? mailboxId, string? messageId)?> GetSendEmailsData(Guid issueId)
    {
        var issue = await _context.Issue.AsNoTracking()
            .Where(x => x.Id == issueId)
            .Select(x => new { x.MailBoxConfigurationId, x.EmailId })
            .FirstOrDefaultAsync();
        if (issue == null)
            return null;

        var lastMailComment = await _context.IssueComments.AsNoTracking()
            .Where(x => x.IssueId == issueId && x.EmailId != null && x.EmailId != "")
            .OrderByDescending(x => x.CreatedDate)
            .Select(x => new { x.MailBoxConfigurationId, x.EmailId })
            .FirstOrDefaultAsync();

        if (lastMailComment == null && issue.MailBoxConfigurationId == null && string.IsNullOrEmpty(issue.EmailId))
            return null;

        return (lastMailComment?.MailBoxConfigurationId ?? issue.MailBoxConfigurationId,
                lastMailComment?.EmailId ?? issue.EmailId);
    }
}
