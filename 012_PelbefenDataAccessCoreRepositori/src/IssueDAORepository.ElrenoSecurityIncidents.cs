/*
 * Adds one asynchronous report query to the partial Issue repository. It builds an Entity
 * Framework Core query over the issue set and can narrow it further by reporter units. The
 * database then projects each match into a flat report row, and the rows come back sorted by
 * creation time. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        /// <summary>
        /// Fetches ELRENO security incidents for the report.
        /// Filters: attribute "IssueSecurityIncident" = true, CreatedDate.Date in [from.Date, to.Date],
        /// category in the given categories and, if given, reporter org in the given units.
        /// Includes attribute values, status, assignee group and last comment.
        /// </summary>
        public async Task<List<ELRENOSecurityIncidentItem>> GetELRENOSecurityIncidentsAsync(
            DateTime dateFrom, DateTime dateTo, List<Guid> categoryIds, List<Guid> ouIds)
        {
            // Only calendar days are compared, so both bounds cover whole days: with dateTo at
            // noon, an issue created that evening still matches. An empty category list matches
            // nothing, because the Contains test can then never succeed.
            var query = _context.Issue
                .Where(x => x.AttributeValues.Any(av =>
                    av.Definition.Name == "IssueSecurityIncident" &&
                    av.BitValue.HasValue &&
                    av.BitValue.Value) &&
                    x.CreatedDate.Value.Date >= dateFrom.Date &&
                    x.CreatedDate.Value.Date <= dateTo.Date &&
                    x.IssueCategoryId.HasValue &&
                    categoryIds.Contains(x.IssueCategoryId.Value));

            // A null or empty unit list means no unit filter at all, unlike categories. When the
            // filter applies, issues with no reporter unit are dropped.
            if (ouIds != null && ouIds.Count > 0)
            {
                // Reassigning the query adds this Where as an extra AND condition, and nothing
                // runs until ToListAsync.
                query = query.Where(x =>
                    x.ReporterOrganizationalStructureId.HasValue &&
                    ouIds.Contains(x.ReporterOrganizationalStructureId.Value));
            }

            // Each attribute column takes the string value of the first attribute with that
            // definition name, or null when the issue has none. AssigneeGroup is an empty string
            // when there is no group, and otherwise falls back from DisplayName to Name.
            // LastComment is the text of the most recently created comment, or null when there are
            // none.
            return await query
                .Select(x => new ELRENOSecurityIncidentItem
                {
                    Number = x.Number,
                    Description = x.DescriptionPlainText,
                    ReporterOrganizationalStructureId = x.ReporterOrganizationalStructureId,
                    ReporterLocation = x.ReporterLocation,
                    CreatedDate = x.CreatedDate,
                    ClosedDate = x.ClosedDate,
                    StatusSystemCode = x.IssueStatusId.HasValue
                        ? x.IssueStatus.SystemStatusCode
                        : (Guid?)null,
                    AssigneeGroup = x.AssigneeGroupId.HasValue
                        ? (x.AssigneeGroup.DisplayName ?? x.AssigneeGroup.Name)
                        : "",
                    IncidentCategory = x.AttributeValues
                        .Where(av => av.Definition.Name == "IssueSecurityIncidentCategory")
                        .Select(av => av.StringValue)
                        .FirstOrDefault(),
                    P = x.AttributeValues
                        .Where(av => av.Definition.Name == "IssueConfidentialityBreach")
                        .Select(av => av.StringValue)
                        .FirstOrDefault(),
                    I = x.AttributeValues
                        .Where(av => av.Definition.Name == "IssueIntegrityBreach")
                        .Select(av => av.StringValue)
                        .FirstOrDefault(),
                    D = x.AttributeValues
                        .Where(av => av.Definition.Name == "IssueAvailabilityViolation")
                        .Select(av => av.StringValue)
                        .FirstOrDefault(),
                    Weight = x.AttributeValues
                        .Where(av => av.Definition.Name == "IssueSecurityIncidentSeverity")
                        .Select(av => av.StringValue)
                        .FirstOrDefault(),
                    LastComment = x.IssueComment
                        .OrderBy(x => x.CreatedDate)
                        .Select(x => x.ContentPlainText)
                        .LastOrDefault()
                })
                .OrderBy(x => x.CreatedDate)
                .ToListAsync();
        }
    }
}
