/*
 * Reports issues that were closed within a day range and belong to the given categories. A filter
 * on closed date and category is built first, and then each matching issue is projected into a
 * report item in a single database query. Subqueries pull the SLA stop date, the assignee's name,
 * the newest comment and the remaining SLA times. The list comes back ordered by creation date.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        /// <summary>
        /// An empty categoryIds list matches no category, so the report comes back empty.
        /// </summary>
        public async Task<List<ELRENOEnovaReportItem>> GetElrenoEnovaReportAsync(
            DateTime dateFrom,
            DateTime dateTo,
            List<Guid> categoryIds)
        {
            // The time part of dateTo is dropped and the bound moves to the next midnight, so the
            // whole last day counts. For example, a dateTo of the 5th at 15:30 gives a bound of
            // midnight at the start of the 6th.
            var dateToExclusive = dateTo.Date.AddDays(1);

            // dateFrom is also cut to its start of day. Issues with no closed date or no category
            // are left out.
            var query = _context.Issue
                .Where(x =>
                    x.ClosedDate != null &&
                    x.ClosedDate >= dateFrom.Date &&
                    x.ClosedDate < dateToExclusive &&
                    x.IssueCategoryId != null &&
                    categoryIds.Contains(x.IssueCategoryId.Value));

            // ReceiptDate is the stop date of the business-hours SLA. LastComment orders comments
            // by creation time and takes the last, which is the newest. Remaining times skip
            // paused SLAs: response time comes from the business-hours SLA and resolution time
            // from the wall-clock SLA. An issue with no matching row gets null.
            return await query.Select(x => new ELRENOEnovaReportItem
            {
                Number = x.Number,
                CreatedDate = x.CreatedDate,

                ReceiptDate = x.IssueSLA
                    .Where(s => s.SLADefinition.SLAAction == SLAActions.EvaluateTimeUsingBusinessHours)
                    .Select(s => (DateTime?)s.StopDate)
                    .FirstOrDefault(),

                ClosedDate = x.ClosedDate,
                StatusSystemCode = x.IssueStatusId != null
                    ? x.IssueStatus.SystemStatusCode
                    : null,
                PriorityName = x.IssuePriorityId != null
                    ? x.IssuePriority.Name.Entries.First(y => y.LanguageCode == LanguageCodes.EN).Text
                    : "",

                OrganizationaStructureId = x.ReporterOrganizationalStructureId,

                AssigneePerson = x.IssueRelationIssue
                    .Where(x => x.PersonId != null && x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee)
                    .Select(r => r.Person.FirstName + " " + r.Person.LastName)
                    .FirstOrDefault(),

                LastComment = x.IssueComment
                    .OrderBy(x => x.CreatedDate)
                    .Select(x => x.ContentPlainText)
                    .LastOrDefault(),

                RemainingTimeResponse = x.IssueSLA
                    .Where(x => x.SLAStatus != SLAStatus.Paused && x.SLADefinition.SLAAction == SLAActions.EvaluateTimeUsingBusinessHours)
                    .Select(x => (TimeSpan?)x.RemainingTime)
                    .FirstOrDefault(),

                RemainingTimeResolution = x.IssueSLA
                    .Where(x => x.SLAStatus != SLAStatus.Paused && x.SLADefinition.SLAAction == SLAActions.EvaluateTimeWallClock)
                    .Select(x => (TimeSpan?)x.RemainingTime)
                    .FirstOrDefault()

            }).OrderBy(x => x.CreatedDate).ToListAsync();
        }
    }
}
