/*
 * Reads work-time rows for help-desk issues and builds reservation conflict lists, using Entity
 * Framework queries and returning a DataAccessResult. GetIssueWorkTimeModel resolves the issue's
 * current module ids and projects the matching work-time rows into IssueWorkTimeDataDto.
 * GetReservationConflictList collects id strings from the reserving user's work times and the
 * reserved tool's issue links. It then loads the matching issues and work times, collapses each
 * issue to one time span and keeps the spans that overlap the requested reservation. Both methods
 * catch exceptions into the result rather than rethrowing them.
 */
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.HelpDesk;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.Reports.ReportData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Security.Cryptography;
using System.Text;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Domain.Entities;
using Pelbefen.DataAccess.Core.Helpers;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        #region Public Methods

        /// <summary>
        /// Returns every work-time row that belongs to the request issue's current modules, or an
        /// error message when the issue is missing or has no module.
        /// </summary>
        public async Task<DataAccessResult<IssueWorkTimeDataDto>> GetIssueWorkTimeModel(WorkTimeApproveListQuery request)
        {
            var dataAccessResult = new DataAccessResult<IssueWorkTimeDataDto>();
            try
            {
                // A null issue has no id to report, so the not-found message is filled with
                // Guid.Empty instead. The finally block still runs after this return.
                if (request.Issue == null) return dataAccessResult.AddMessage(ExceptionHandling.IssueNotFound.Replace("{Id}", Guid.Empty.ToString()), Pelbefen.Shared.Enums.ApplicationErrorType.EmptyRequestData);

                using var context = this._dbContextProvider.Context(false);

                // The query comes from GetIssueCurrentModule and runs on the same context. Only
                // the module Id values are loaded, and they become the filter for the work-time
                // query below.
                var moduleRequestIds = await this.GetIssueCurrentModule(context, request.Issue?.Id)
                    .Select(x => x.Id).ToArrayAsync();
                // An empty id array would make the later Contains filter match nothing, so this
                // returns an explicit error instead of an empty list.
                if(moduleRequestIds.Length == 0) return dataAccessResult.AddMessage(ExceptionHandling.IssueWithoutModuleErrorMessage.Replace("{Id}", request.Issue.Id.ToString()), Pelbefen.Shared.Enums.ApplicationErrorType.EmptyResponseData);

                // Rows are matched on IssueModelId against the current modules' Id
                // values.
                var issueWorkTime = await context.Context.IssueWorkTimeEFs.Where(x => moduleRequestIds.Contains(x.IssueModelId))
                    .Select(x => new IssueWorkTimeDataDto
                    {
                        Id = x.Id,
                        IssueModelId = x.IssueModelId,
                        WorkTimeApproveHasBeenMade = x.IssueModel.WorkTimeApproveHasBeenMade,
                        ApprovalWorkStatusType = x.IssueModel.ApprovalWorkStatusType,
                        // Specific assignees
                        Relation = x.Relation,
                        AssigneeId = x.AssigneeTypeId.GetValueOrDefault(),
                        AssigneeTypeName = x.AssigneeType!.Name,
                        OrganizationTypeName = x.OrganizationType!.Name,
                        OrganizationId = x.OrganizationTypeId.GetValueOrDefault(),
                        // Rates
                        DriveRate = x.DriveRate,
                        WorkRate = x.WorkRate,
                        OtherRate = x.OtherRate,
                        TotalRate = x.TotalRate,
                        TripRate = x.TripRate,
                        // Waiting
                        WaitingStartDate = x.WaitingStartDate,
                        WaitingEndingDate = x.WaitingEndingDate,
                        WaitingDurationInHours = x.WaitingDurationInHours,
                        WaitingDurationInMinutes = x.WaitingDurationInMinutes,
                        // Work
                        WorkStartDate = x.WorkStartDate,
                        WorkEndingDate = x.WorkEndingDate,
                        WorkDurationInHours = x.WorkDurationInHours,
                        WorkDurationInMinutes = x.WorkDurationInMinutes,
                        // Other
                        OtherStartDate = x.OtherStartDate,
                        OtherEndingDate = x.OtherEndingDate,
                        OtherDurationInHours = x.OtherDurationInHours,
                        OtherDurationInMinutes = x.OtherDurationInMinutes,
                        // Total
                        TotalStartDate = x.TotalStartDate,
                        TotalEndingDate = x.TotalEndingDate,
                        TotalDurationInMinutes = x.TotalDurationInMinutes,
                        // Static rates
                        StaticWorkRate = x.StaticWorkRate,
                        StaticTotalRate = x.StaticTotalRate,
                        StaticDriveRate = x.StaticDriveRate,
                        StaticOtherRate = x.StaticOtherRate
                    }).AsNoTracking().ToListAsync();

                // Zero matching rows still produce a successful result with an empty list.
                dataAccessResult.SetDto(issueWorkTime);
            }
            catch (Exception ex) { dataAccessResult.AddException(ex); }
            finally { if (CanLog && dataAccessResult.HasError) _logger.LogError(dataAccessResult.GetMessages(), request); }
            return dataAccessResult;
        }

        #endregion

        /// <summary>
        /// Builds a list whose first entry is the request reservation itself, followed by one
        /// synthetic entry per conflicting issue. All entries share a hash in VersionId.
        /// </summary>
        public async Task<DataAccessResult<ReservationDto>> GetReservationConflictList(GetReservationConflictListQuery request)
        {
            var dataAccessResult = new DataAccessResult<ReservationDto>();
            try
            {
                if (request.Reservation == null) return dataAccessResult.AddMessage(ExceptionHandling.EmptyRequestData, Pelbefen.Shared.Enums.ApplicationErrorType.EmptyRequestData);

                using var context = this._dbContextProvider.Context();
                
                // The values taken here are the user's WorkDate values converted to strings. They
                // are compared as text against issue and module ids further down.
                var userIssueIds = (await context.Context.WorkTimeEFs.AsNoTracking().Where(x => x.UserId == request.Reservation.UserId)
                    .Select(x=>x.WorkDate).ToListAsync()).Select(x=>x.ToString()).ToList();
                // Issue-model ids of every link for the requested tool, also turned into strings
                // so both sources fit one string set.
                var toolIssueIds = (await context.Context.ToolIssuedToIssueEFs.AsNoTracking().Where(x => x.ToolId == request.Reservation.ToolId)
                    .Select(x=>x.IssueModelId).ToListAsync()).Select(x=>x.ToString()).ToList();
                // The HashSet removes duplicates when the user and tool sources share a value.
                var conflictingIssueIds = userIssueIds.Concat(toolIssueIds).ToHashSet();

                // If IssueId does not parse as a Guid, isIssueId is false and no issue is excluded
                // below. If it does parse, the reservation's own issue is left out so it cannot
                // conflict with itself.
                var isIssueId = Guid.TryParse(request.Reservation.IssueId, out var issueidGuid);

                // Issues are matched by comparing the string form of their Id with the combined id
                // set.
                var issueRequestEntities = await context.Context.IssueEFs.AsNoTracking()
                    .Where(issue => !isIssueId || issue.Id != issueidGuid)
                    .Where(issue => conflictingIssueIds.Contains(issue.Id.ToString() ?? ""))
                    .ToListAsync();

                // Work-time rows are kept when their module's IssueModuleId, as a string, is in
                // the same id set. This yields the issue-level key used for the span merge below.
                var issueWorkTime = await _dbContextProvider.Context(false)
                    .Context.IssueWorkTimeEFs.Where(x => conflictingIssueIds.Contains(x.IssueModel.IssueModuleId.ToString()))
                    .Select(x => new IssueWorkTimeDataDto
                    {
                        Id = x.Id,
                        IssueModelId = x.IssueModelId,
                        WorkTimeApproveHasBeenMade = x.IssueModel.WorkTimeApproveHasBeenMade,
                        ApprovalWorkStatusType = x.IssueModel.ApprovalWorkStatusType,
                        // Specific assignees
                        Relation = x.Relation,
                        AssigneeId = x.AssigneeTypeId.GetValueOrDefault(),
                        AssigneeTypeName = x.AssigneeType!.Name,
                        OrganizationTypeName = x.OrganizationType!.Name,
                        OrganizationId = x.OrganizationTypeId.GetValueOrDefault(),
                        // Rates
                        DriveRate = x.DriveRate,
                        WorkRate = x.WorkRate,
                        OtherRate = x.OtherRate,
                        TotalRate = x.TotalRate,
                        TripRate = x.TripRate,
                        // Waiting
                        WaitingStartDate = x.WaitingStartDate,
                        WaitingEndingDate = x.WaitingEndingDate,
                        WaitingDurationInHours = x.WaitingDurationInHours,
                        WaitingDurationInMinutes = x.WaitingDurationInMinutes,
                        // Work
                        WorkStartDate = x.WorkStartDate,
                        WorkEndingDate = x.WorkEndingDate,
                        WorkDurationInHours = x.WorkDurationInHours,
                        WorkDurationInMinutes = x.WorkDurationInMinutes,
                        // Other
                        OtherStartDate = x.OtherStartDate,
                        OtherEndingDate = x.OtherEndingDate,
                        OtherDurationInHours = x.OtherDurationInHours,
                        OtherDurationInMinutes = x.OtherDurationInMinutes,
                        // Total
                        TotalStartDate = x.TotalStartDate,
                        TotalEndingDate = x.TotalEndingDate,
                        TotalDurationInMinutes = x.TotalDurationInMinutes,
                        // Static rates
                        StaticWorkRate = x.StaticWorkRate,
                        StaticTotalRate = x.StaticTotalRate,
                        StaticDriveRate = x.StaticDriveRate,
                        StaticOtherRate = x.StaticOtherRate
                    }).AsNoTracking().ToListAsync();

                // Collapses each module's rows into one span from the earliest WorkStartDate to
                // the latest WorkEndingDate. For example, rows 09:00–10:00 and 13:00–15:00 give
                // 09:00–15:00.
                var userIdIssues = issueWorkTime.GroupBy(iwe => iwe.IssueModelId, (key, g) => new { IssueModelId = key, Start = g.Min(iwe => iwe.WorkStartDate), End = g.Max(iwe => iwe.WorkEndingDate) });

                // This list can repeat an id when one module has several rows. That does not
                // change the Contains filter that follows.
                var issueModelIds = issueWorkTime.Select(iwt => iwt.IssueModelId).ToList();
                // Only the id pair is loaded. It maps each module id back to its issue id in the
                // grouping below.
                var issueModules = await context.Context.IssueModuleEFs
                    .AsNoTracking().Where(im => issueModelIds.Contains(im.Id))
                    .Select(im => new {im.Id, im.IssueModuleId}).ToArrayAsync();

                // Re-keys the spans from module id to issue id. Single throws when a module id has
                // no matching IssueModuleEF row. Spans of modules that resolve to the same issue id
                // are merged. That exception lands in the catch block, so no conflicts
                // are returned.
                var issueIdByModule = userIdIssues.GroupBy(
     k => issueModules.Where(nn => nn.Id == k.IssueModelId).Select(nn => nn.IssueModuleId).Single())
     .ToDictionary(g => g.Key, g => new { Start = g.Min(v => v.Start), End = g.Max(v => v.End) });

                // Keeps loaded issues that have a merged span, then tests for overlap with
                // inclusive bounds. A span 09:00–11:00 conflicts with a reservation 11:00–12:00
                // because 11:00 >= 11:00 holds. A reservation 11:30–12:00 does not conflict,
                // because 11:00 >= 11:30 fails.
                var eeee = issueRequestEntities.Where(i => issueIdByModule.Any(entry => entry.Key == i.Id))
                    .Where(iee => issueIdByModule[iee.Id].Start <= request.Reservation.End && issueIdByModule[iee.Id].End >= request.Reservation.Start).ToList();

                // The request reservation goes first, so callers get it back alongside its
                // conflicts.
                var reservationes = new List<ReservationDto>{ request.Reservation };
                // Conflict entries carry the merged span as Start/End and the issue's scheduled
                // times as OrginalStart/OrginalEnd. User, assignee and tool fields are blank.
                reservationes.AddRange(eeee.Select(a => new ReservationDto
                {
                    Id = null,
                    ConnectToId = null,
                    Reason = $"An issue among the next is already exist: {issueIdByModule[a.Id].Start} - {issueIdByModule[a.Id].End}",
                    Start = issueIdByModule[a.Id].Start,
                    End = issueIdByModule[a.Id].End,
                    IssueId = a.Id.ToString(),
                    OrginalStart = a.ScheduleStartTime,
                    OrginalEnd = a.ScheduleEndTime,
                    AssigneeId = Guid.Empty,
                    UserId = Guid.Empty,
                    ToolIds = [],
                    OrginalToolIds = [],
                }));

                string hash;
                using (var sha1 = SHA1.Create())
                {
                    // The hash input is the JSON of the whole list, taken before any VersionId is
                    // assigned below. Whatever VersionId the request reservation already carries
                    // is therefore part of the input.
                    var hashBytes = sha1.ComputeHash(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reservationes)));
                    // Hex output with dashes removed and lowercased, 40 characters for SHA-1. The
                    // same list content always yields the same string.
                    hash = BitConverter.ToString(hashBytes).Replace("-", string.Empty).ToLowerInvariant();
                }

                // Every entry gets the same hash, so the returned set can be compared as one
                // version.
                foreach(var material in reservationes)
                {
                    material.VersionId = hash;
                }

                dataAccessResult.SetDtos(reservationes);
            }
            catch (Exception ex)
            {
                dataAccessResult.AddException(ex);
                // Unlike GetIssueWorkTimeModel, this method logs only on exceptions. The early
                // return for a null reservation is not logged.
                this._logger.LogError(this.GetType(), "CheckForConflicts", ex, request);
            }
            return dataAccessResult;
        }
    }
}
