using AutoMapper;
using LinqKit;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System.Collections.Concurrent;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        /// <summary>
        /// Fills response and resolution timing on each grid row in place; rows with no open
        /// matching target get zeros and are not marked expired.
        /// </summary>
        public async Task AppendSLA(List<IssueGridInlineDto> entities, User claimsUser, List<string> visibleColumns) 
        {
            // Tenant and system admins get both timing steps even when none of the timing columns
            // are visible.
            var withSLA = claimsUser != null && ((UserRole)claimsUser.UserRoleId == UserRole.TenantAdmin || (UserRole)claimsUser.UserRoleId == UserRole.SysAdmin);
            
            //Resolution Step
            if (withSLA || visibleColumns.Contains(RESOLUTION_TIME_ATTRIBUTE_NAME) || visibleColumns.Contains(RESOLUTION_TIME_MINUTES) || visibleColumns.Contains(EXPIRED_IN_RESOLUTION) || visibleColumns.Contains(EXPIRED_IN_SLA) || visibleColumns.Contains(RESOLUTION_ELAPSED_TIME) || visibleColumns.Contains(RESOLUTION_ELAPSED_TIME_PERCENTAGE))
            {
                // This sequence is not materialized; it is translated into an IN list inside the
                // query below.
                var issueIds = entities.Select(x => x.Id);
                // Status 2 targets are left out and SLAAction 1 selects resolution targets; the
                // projection runs in the database, so the divide and cap are translated to SQL.
                var sla = await _context.IssueSLA.Where(x => issueIds.Contains(x.IssueId) && x.SLAStatus != 2 && x.SLADefinition.SLAAction == 1).Select(x => new
                {
                    x.IssueId,
                    Progress = (x.ElapsedTimeInSeconds / (double)x.DurationInSeconds) * 100,
                    ProgressLimited = Math.Min((x.ElapsedTimeInSeconds / (double)x.DurationInSeconds) * 100, 100),
                    SLAStatus = (IssueSLAStatus)x.SLAStatus,
                    x.StopDate,
                    RemainingTime = TimeSpan.FromSeconds((long)(x.DurationInSeconds - x.ElapsedTimeInSeconds)).ToString(@"dd\.hh\:mm"),
                    x.ElapsedTimeInSeconds,
                    x.DurationInSeconds
                }).ToListAsync();
                entities.ForEach(x =>
                {
                    // An issue with more than one open resolution target takes only the first row
                    // returned, and no ordering is applied.
                    var s = sla.Where(s => s.IssueId == x.Id).FirstOrDefault();
                    x.IssueStatusStep.ResolutionElapsedTimePercentage = s?.ProgressLimited ?? 0;
                    // Seconds are converted to minutes for the grid; an issue with no target gets
                    // 0 minutes.
                    x.IssueStatusStep.ResolutionElapsedTime = this.SecondsToMinutes(s?.ElapsedTimeInSeconds ?? 0);
                    x.IssueStatusStep.ResolutionTime = this.SecondsToMinutes(s?.DurationInSeconds ?? 0);
                    // Expiry comes from the capped percentage, so a target at exactly its duration
                    // already counts as expired.
                    x.IssueStatusStep.ExpiredInResolution = x.IssueStatusStep.ResolutionElapsedTimePercentage >= 100;

                });
            }
            
            //Response Step
            if (withSLA || visibleColumns.Contains("ResponseTime") || visibleColumns.Contains(RESPONSE_TIME_MINUTES) || visibleColumns.Contains(EXPIRED_IN_RESPONSE) || visibleColumns.Contains(EXPIRED_IN_SLA) || visibleColumns.Contains(RESPONSE_ELAPSED_TIME) || visibleColumns.Contains(RESPONSE_ELAPSED_TIME_PERCENTAGE))
            {
                var issueIds = entities.Select(x => x.Id);
                // Same query as the resolution step, but SLAAction 0 selects response targets.
                var sla = await _context.IssueSLA.Where(x => issueIds.Contains(x.IssueId) && x.SLAStatus != 2 && x.SLADefinition.SLAAction == 0).Select(x => new
                {
                    x.IssueId,
                    Progress = (x.ElapsedTimeInSeconds / (double)x.DurationInSeconds) * 100,
                    ProgressLimited = Math.Min((x.ElapsedTimeInSeconds / (double)x.DurationInSeconds) * 100, 100),
                    SLAStatus = (IssueSLAStatus)x.SLAStatus,
                    x.StopDate,
                    RemainingTime = TimeSpan.FromSeconds((long)(x.DurationInSeconds - x.ElapsedTimeInSeconds)).ToString(@"dd\.hh\:mm"),
                    x.ElapsedTimeInSeconds,
                    x.DurationInSeconds
                }).ToListAsync();
                entities.ForEach(x =>
                {
                    var s = sla.Where(s => s.IssueId == x.Id).FirstOrDefault();
                    x.IssueStatusStep.ResponseElapsedTimePercentage = s?.ProgressLimited ?? 0;
                    x.IssueStatusStep.ResponseElapsedTime = this.SecondsToMinutes(s?.ElapsedTimeInSeconds ?? 0);
                    x.IssueStatusStep.ResponseTime = this.SecondsToMinutes(s?.DurationInSeconds ?? 0);
                    // A target at 100 percent or more of its duration is flagged as expired in
                    // response.
                    x.IssueStatusStep.ExpiredInResponse = x.IssueStatusStep.ResponseElapsedTimePercentage >= 100;
                });
            }
        }
    }
}
