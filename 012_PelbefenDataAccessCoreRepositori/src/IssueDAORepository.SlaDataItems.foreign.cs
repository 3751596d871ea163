using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AssetManagement;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using System.Data;
using System.Linq.Dynamic.Core;
using System.Text.Json;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Pelbefen.Domain.Entities.HelpDdesk.Issue, Pelbefen.DataAccess.Entities.Models.IssueEF>
    {
        /// <summary>
        /// Narrows the filtered tickets to the user's own queue and to the permitted organisations,
        /// then builds the SLA rows.
        /// </summary>
        public async Task<List<ServiceDeskReportSLADataItem>> GetSLADataItemsAsync(DataQuery dataQuery, Guid? userId, bool myIssues, List<IssueDataAccessLevel> accessLevels, int aggregate, int? subAggregate)
        {
            var query = await this.GetFilteredModelsQueryable(dataQuery);

            if (myIssues)
            {
                // A personal queue needs a user; without one the call returns an empty list before
                // any query runs.
                if (!userId.HasValue)
                    return new List<ServiceDeskReportSLADataItem>();

                query = query.Where(issue => issue.Executors.Any(executor => executor.ExecutorId == userId.Value));
            }

            // A null or empty access list applies no organisation filter, so every organisation
            // passes. Tickets without a PPOId are dropped only when the list has entries.
            if (accessLevels != null && accessLevels.Any())
            {
                var orgIds = accessLevels.Select(x => x.ModelId).ToList();
                query = query.Where(issue => issue.PPOId.HasValue && orgIds.Contains(issue.PPOId.Value));
            }

            return await this.GetSLADataItemsFromQueryable(query, aggregate, subAggregate);
        }

        /// <summary>
        /// Returns at most one row per ticket, with Entered set to 1, so callers sum the rows per
        /// day and submitter. Rows come back ordered by submitter id.
        /// </summary>
        public async Task<List<ServiceDeskReportSLADataItem>> GetSLADataItemsFromQueryable(IQueryable<IssueEF> query, int aggregate, int? subAggregate)
        {
            // Normalize unassigned submitters
            query = query.Select(q => new IssueEF
            {
                Id = q.Id,
                CreationDate = q.CreationDate,
                Status = q.Status,
                StatusDate = q.StatusDate,
                Urgency = q.Urgency,
                UrgencyDate = q.UrgencyDate,
                Submitter = q.Submitter == null
                    ? new UserEF { SecondName = UserEF.Unassigned } // single fallback UserEF
                    : q.Submitter
            });

            const int dueDateYearStart = 2024;

            // Strongly-typed temporary row to receive SQL results
            var baseData = await query.GroupBy(x => new
            {
                x.CreationDate.Year,
                x.CreationDate.Month,
                x.CreationDate.Day,
                SubmitterId = x.Submitter.Id,
                SubmitterSecondName = x.Submitter.SecondName,
                IssueId = x.Id,
                x.Status,
                x.StatusDate,
                x.Urgency,
                x.UrgencyDate
            })
            .Select(g => new BaseRow
            {
                BaseDate = new DateTime(g.Key.Year, g.Key.Month, g.Key.Day),
                SubmitterId = g.Key.SubmitterId,
                SubmitterSecondName = g.Key.SubmitterSecondName,
                IssueId = g.Key.IssueId,
                Result = null,
                Status = g.Key.Status,
                StatusDate = g.Key.StatusDate,
                Urgency = g.Key.Urgency,
                UrgencyDate = g.Key.UrgencyDate,
            })
            .OrderBy(row => row.SubmitterId)
            .ToListAsync();

            var result = new List<ServiceDeskReportSLADataItem>();

            foreach (var row in baseData)
            {
                // A ticket with no urgency date is measured from the first of January of
                // dueDateYearStart. For example, urgency 3 gives a due date of 4 January of that
                // year.
                var urgencyDate = row.UrgencyDate ?? new DateTime(dueDateYearStart, 1, 1);
                // The numeric value of the urgency is taken as a number of days added to its start
                // date.
                var dueDate = urgencyDate.AddDays((int)row.Urgency);

                ServiceDeskReportSLADataItem? item = null;

                // Only tickets that finished by their deadline count as on time. A closed or
                // completed ticket whose status date falls after the due date matches neither
                // branch and is left out of the result.
                if ((row.Status == Status.Closed || row.Status == Status.Completed) && dueDate >= row.StatusDate)
                {
                    item = new ServiceDeskReportSLADataItem
                    {
                        Date = row.BaseDate,
                        PersonId = row.SubmitterId.ToString(),
                        SubmitterSecondName = row.SubmitterSecondName,
                        Entered = 1,
                        Completed = (row.Status == Status.Closed || row.Status == Status.Completed) ? 1 : 0,
                        SLAAbove90 = 1,
                        SLABelow90 = 0
                    };
                }
                else if (row.Status != Status.Closed && row.Status != Status.Completed && dueDate < DateTime.Now)
                {
                    item = new ServiceDeskReportSLADataItem
                    {
                        Date = row.BaseDate,
                        PersonId = row.SubmitterId.ToString(),
                        SubmitterSecondName = row.SubmitterSecondName,
                        Entered = 1,
                        Completed = (row.Status == Status.Closed || row.Status == Status.Completed) ? 1 : 0,
                        SLAAbove90 = 0,
                        SLABelow90 = 1
                    };
                }

                if (item != null)
                    result.Add(item);
            }

            return result;
        }
    }
}
